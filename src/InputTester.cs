/*
 * Each frame, sets the speed of animation state "01" from the right trigger and logs the trigger
 * value.
 */
using UnityEngine;
using InControl;

public class InputTester : MonoBehaviour 
{
	Animation myAni;
	void Start()
	{
		myAni = GetComponent<Animation>();
	}

	void Update()
	{
		float value = InputManager.ActiveDevice.RightTrigger;
		myAni["01"].speed  = value;
		Debug.Log ("value: " + value);
	}
}
