/*
 * Unity component whose Start and Update hooks have empty bodies.
 */
using UnityEngine;

public class AI : MonoBehaviour {
    void Start() {
    }

    void Update() {
    }
}
