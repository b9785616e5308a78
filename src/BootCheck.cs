/*
 * Unity component holding an Inspector-assignable GameObject field; its Start and Update methods
 * are empty.
 */
using UnityEngine;

public class BootCheck : MonoBehaviour {

	public GameObject ToInstance;

    void Start() {
	}
	
    void Update() {
	
	}
}
