/*
 * Sets the volume of every AudioSource on objects under seven tags from a shared three-value
 * array: index 0 scales all groups, index 2 the five effect tags and index 1 music and ambient.
 * Start loads the array from Global and collects the tagged objects once. EditValues swaps in new
 * values; ApplyValues pushes the volumes and writes the array back to Global.
 */
using UnityEngine;

public class AudioManipulator : MonoBehaviour {

	GameObject[] Action;
	GameObject[] Round;
	GameObject[] Char;
	GameObject[] Movement;
	GameObject[] Idle;

	GameObject[] Music;
	GameObject[] Ambient;
	float[] values = new float[] {.9f, .6f, .75f};
	
	public float[] Getvalues { get { return values; } }

	// Use this for initialization
	void Start () {
		values = Global.audioValues;

		Action = GameObject.FindGameObjectsWithTag("Action-A");
		Round = GameObject.FindGameObjectsWithTag("Round-A");
		Char = GameObject.FindGameObjectsWithTag("Char-A");
		Movement = GameObject.FindGameObjectsWithTag("Movement-A");
		Idle = GameObject.FindGameObjectsWithTag("Idle-A");

		Music = GameObject.FindGameObjectsWithTag("Music-A");
		Ambient = GameObject.FindGameObjectsWithTag("Ambient-A");

		ApplyValues();
	}
	public void EditValues(float[] newValues)
	{
		values = newValues;
		ApplyValues();
	}
	public void ApplyValues(){

		EditSound(Action, (values[2] * values[0]));
		EditSound(Round, (values[2] * values[0]));
		EditSound(Char, (values[2] * values[0]));
		EditSound(Movement, (values[2] * values[0]));
		EditSound(Idle, (values[2] * values[0]));

		EditSound(Music, (values[1] * values[0]));
		// Ambient plays below music: with the defaults, .6 × .9 = .54, so ambient gets .14.
		EditSound(Ambient, (values[1] * values[0]) > 0 ? (values[1] * values[0]) - 0.4f : 0f );

		Global.audioValues = values;
	}

	void EditSound(GameObject[] Audios, float value){

		foreach(GameObject a in Audios)
			a.GetComponent<AudioSource>().volume = value;
	}
}
