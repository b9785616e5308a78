using UnityEngine;

/// <summary>
/// Keeps its object on myPos in x and y, at its own depth.
/// </summary>
public class ShieldPosScript : MonoBehaviour {

	public Transform myPos;

	void LateUpdate () {
		if (myPos != null) {
			transform.position = new Vector3(myPos.position.x, myPos.position.y, transform.position.z);
		}
	}
}
