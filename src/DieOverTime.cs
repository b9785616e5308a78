using UnityEngine;

/// <summary>
/// Destroys its object time seconds after it appears; the spawner may set time right after
/// Instantiate, before Start reads it.
/// </summary>
public class DieOverTime : MonoBehaviour {

	public float time = 1f;

	void Start () {
		Destroy(gameObject, time);
	}
}
