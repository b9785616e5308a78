using UnityEngine;

/// <summary>
/// Spawns prefb once when four players are inside the trigger and enough of them taunt. It never
/// rearms.
/// </summary>
public class Dirty : MonoBehaviour {

    public GameObject prefb;                  // Declaring prefab variable
    public Vector3 spawnPosition;             // Declaring spawnpoint

    private bool drejer;                      // Makes sure that there is only everspawned once
    private GameObject[] players;
    private int intruders;
    public int maxIntruders = 3;

    // Executes initial commands e.g. Find players
    void Start() {
        // Only objects tagged Player at startup are checked for taunting.
        players = GameObject.FindGameObjectsWithTag("Player");
    }

    void OnTriggerEnter(Collider intruder) {
        if (!drejer && intruder.transform.tag == "Player") {
            intruders++;

        }
    }

    void Update() {
        if (!drejer && intruders >= 4) {
            int ready = 0;
            foreach (GameObject player in players) {
                if (player.GetComponent<DashAndBlock>().IsTaunting()) {
                    ready++;
                }
            }

            if (ready >= maxIntruders) {
                GoDoDreje();
            }
        }
    }

    // Function to undo when leaving ring.
    void OnTriggerExit(Collider extruder) {
        if (!drejer && extruder.transform.tag == "Player") {
            intruders--;
        }
    }

    // Function that spawns the prefab roughly 4 elements are there
    public void GoDoDreje() {
        if (!drejer) {
            // spawnPosition is a world position, not relative to this zone.
            Instantiate(prefb, spawnPosition, Quaternion.identity);
            drejer = true;

        }
    }
    void OnDrawGizmos() {
        Gizmos.color = Color.yellow;
        Gizmos.DrawCube(spawnPosition, new Vector3(1f, 1f, 1f));
        Gizmos.DrawLine(transform.position, spawnPosition);

    }
}
