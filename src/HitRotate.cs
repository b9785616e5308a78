using UnityEngine;

/// <summary>
/// Turns a hit effect about z so it points along the dash that caused it.
/// </summary>
public class HitRotate : MonoBehaviour {

	public void RotateDir (Vector3 from) {
		Vector3 dir = transform.position - from;
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
		transform.rotation = Quaternion.Euler(0, 0, angle);
	}
}
