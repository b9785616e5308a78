/*
 * Logs the object's rotation quaternion to the console every frame.
 */
using UnityEngine;

public class DebugMyRotation : MonoBehaviour
{
	void Update()
	{
		Debug.Log(transform.rotation);
	}


}
