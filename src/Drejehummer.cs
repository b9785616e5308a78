using UnityEngine;
using System.Collections;

/// <summary>
/// Plays the Hummerpartikler effect for 30 seconds when four players stand inside and block, then
/// rearms.
/// </summary>
public class Drejehummer : MonoBehaviour {
    private ParticleSystem hummer;
    private bool drejer;
    private GameObject[] players;
    private int intruders;


    // Executes initial commands e.g. Find particlesystem
    void Start() {
        hummer = GameObject.Find("Hummerpartikler").GetComponent<ParticleSystem>();
        players = GameObject.FindGameObjectsWithTag("Player");
    }

    void OnTriggerEnter(Collider intruder) {
        if (intruder.transform.tag =="Player") {
            intruders++;
            
            }
    }

    void Update() {
        if (!drejer && intruders >= 4) {
            int ready = 0;
            // A non-blocker resets ready, so with four players every one must block.
            foreach (GameObject player in players) {
                if (player.GetComponent<DashAndBlock>().isBlocking()) {
                    ready++;
                } else {
                    ready = 0;
                }
            }

            if(ready >= 4) {
                GoDoDreje();
            }
        }
    }
    // Function to undo when leaving ring.
    void OnTriggerExit (Collider extruder) {
        if (extruder.transform.tag == "Player") {
            intruders--;
        }
    }
        // Function that runs the particle system and sets a stay

    public void GoDoDreje() {
        if (!drejer) {
            hummer.Play();
            drejer = true;
            StartCoroutine(Hummerwait());
            
        }
    }
    // Function that stops the particle and resets the state.
    IEnumerator Hummerwait() {
            // This is the effect length in seconds. Clearing drejer afterwards lets it fire again.
            yield return new WaitForSeconds(30);
            hummer.Stop();
            drejer = false;
        }

}
