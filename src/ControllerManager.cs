/*
 * Numbers each entry of Player from 1 upward and passes that number to its movement and dash/block
 * components on start. AssignPlayerAvatars later handles one player slot: it either sets that
 * player's avatar and records it in the WinState object, or disables the player and removes it
 * from WinState. Update calls ControllerConnection only while ControllerOnCheck is true.
 */
using UnityEngine;
using System.Collections;

public class ControllerManager : MonoBehaviour {
    //Defines varibales
    public bool ControllerOnCheck = false;
    /// <summary>
    /// Start reads a component from every slot, so each slot must hold an object with
    /// CharacterMoveScript2D and DashAndBlock, or Start throws.
    /// </summary>
    public GameObject[] Player = new GameObject[4];

    //Code that runs on start
    void Start() {
        for (int i = 0; i < (Player.Length); i++) {
            // Numbers are 1-based, so slot 0 becomes player 1 and slot 3 becomes player 4.
            Player[i].GetComponent<CharacterMoveScript2D>().assignedPLayer = i + 1;
            Player[i].GetComponent<DashAndBlock>().assignedPLayer = i + 1;
            // AssignPlayer runs after assignedPLayer is set, so it sees the new number.
            Player[i].GetComponent<DashAndBlock>().AssignPlayer();
        }
    }

    //This is the run loop
    void Update() {
        //This is to check if theres any issues
        if (ControllerOnCheck)
            ControllerConnection();


    }

    public void AssignPlayerAvatars(int avatarIndex, int playerIndex, bool connected) {
        for (int i = 0; i < (Player.Length); i++) {
            // Only the slot equal to playerIndex is changed; an index outside the array changes
            // nothing.
            if (i == playerIndex) {
                if (connected) {
                    // A connected player with an avatarIndex outside 0 to 3 keeps its current
                    // avatar and WinState is not touched.
                    if (avatarIndex == 0) {
                        Player[i].GetComponent<AvatarManager>().AvatarType = AvatarManager.avatarType.Bunny;
                        Player[i].GetComponent<AvatarManager>().RefreshAvatars();
						GameObject.Find("WinState").GetComponent<WinState> ().playerAvatars [i] = 0;
						GameObject.Find("WinState").GetComponent<WinState> ().SetPlayers((avatarIndex));
                    } else if (avatarIndex == 1) {
                        Player[i].GetComponent<AvatarManager>().AvatarType = AvatarManager.avatarType.Husky;
                        Player[i].GetComponent<AvatarManager>().RefreshAvatars();
						GameObject.Find("WinState").GetComponent<WinState> ().playerAvatars [i] = 1;
						GameObject.Find("WinState").GetComponent<WinState> ().SetPlayers((avatarIndex));
                    } else if (avatarIndex == 2) {
                        Player[i].GetComponent<AvatarManager>().AvatarType = AvatarManager.avatarType.Panda;
                        Player[i].GetComponent<AvatarManager>().RefreshAvatars();
						GameObject.Find("WinState").GetComponent<WinState> ().playerAvatars [i] = 2;
						GameObject.Find("WinState").GetComponent<WinState> ().SetPlayers((avatarIndex));

                    } else if (avatarIndex == 3) {
                        Player[i].GetComponent<AvatarManager>().AvatarType = AvatarManager.avatarType.Ram;
                        Player[i].GetComponent<AvatarManager>().RefreshAvatars();
						GameObject.Find("WinState").GetComponent<WinState> ().playerAvatars [i] = 3;
						GameObject.Find("WinState").GetComponent<WinState> ().SetPlayers((avatarIndex));
                    }
                } else {
                    Player[i].GetComponent<DashAndBlock>().DisablePlayer();
					GameObject.Find ("WinState").GetComponent<WinState> ().RemovePlayer (Player[i]);
                }
                // The loop stops once the matching slot is handled.
                break;
            }
        }
    }

    
    public void ControllerConnection() {
    }

    IEnumerator KillVibration(int playerID, float duration) {
        yield return new WaitForSeconds(duration);
    }

}
