using UnityEngine;

/// <summary>
/// Swaps its renderer between the ready and the unready material each time Toggle is called;
/// it starts ready.
/// </summary>
public class ToggleTexture : MonoBehaviour {

	public Material readyMaterial;
	public Material unreadyMaterial;

	private bool ready = true;

	public void Toggle () {
		ready = !ready;
		GetComponent<Renderer>().material = ready ? readyMaterial : unreadyMaterial;
	}
}
