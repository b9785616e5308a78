/*
 * Drives the end-of-match results screen. Start copies the Global score table into PlayerScore
 * records and text meshes, sets avatar materials and team colours, then re-sorts playerScores by
 * one stat at a time to seat players on the podium and hand out the crown, best-K/D, most-deaths,
 * most-blocks and most-jumps emblems; hasEmblem carries across the sorts, so no player gets more
 * than one. Update polls the active InControl device and, once FadeIn has finished, turns the
 * first X, circle or Y press into a FadeOut followed by a scene load.
 */
using UnityEngine;
using InControl;
using System;

public class FinalScorePickup : MonoBehaviour {

	/// <summary>
	/// Scene references grouped for the inspector; players is indexed by player slot,
	/// playerPositions by podium place with first place at 0.
	/// </summary>
	[Serializable]
	public class Animated {
		public Animation fade;

		public Transform crown = null;
		public Transform bestKD = null;
		public Transform mostBlocks = null;
		public Transform mostDeaths = null;
		public Transform mostJumps = null;
		public GameObject[] players = new GameObject[4];
		public Transform[] playerPositions = new Transform[4];
		public Transform[] crownPositions = new Transform[4];
	};

	public Material[] avatars;
	public GameObject[] playerObjects;
	public TextMesh[] player1;
	public TextMesh[] player2;
	public TextMesh[] player3;
	public TextMesh[] player4;

	private bool exitting = false;

	private bool playAgain = false;

	private bool selectNewMap = false;

	private MusicFade musFad;

	public Animated animated = new Animated();

	private bool controllerDCd = false;

	private int whatUserAreWeLookingAt = 0;

	/// <summary>
	/// Row is the player, column the stat: 0 kills, 1 deaths, 2 blocks, 3 points, as read into
	/// PlayerScore below.
	/// </summary>
	private int[,] player_data = new int[4,4];

	public PlayerScore[] playerScores = new PlayerScore[4];

	/// <summary>
	/// Per-controller button flags in four slots; only slot 0 is filled by UpdateControls, and
	/// ButtonPressed treats any true slot as a press.
	/// </summary>
	private bool[] aActive = new bool[4];
	private bool[] crossActive = new bool[4];
	private bool[] circleActive = new bool[4];
	private bool[] yActive = new bool[4];
	private bool[] startButton = new bool[4];
	private float[] stickX = new float[4];
	private float[] stickY = new float[4];
	private int[] dPadX = new int[4];
	private int[] dPadY = new int[4];

	/// <summary>
	/// A value type, so the sorts move whole copies and the code writes fields through
	/// playerScores[i] rather than through a local copy.
	/// </summary>
	public struct PlayerScore{
		public bool isPlaying;
		public int points;
		public float ratio;
		public int kills;
		public int blocks;
		public int deaths;
		public GameObject playerRef;
		public Transform emblemPos;
		public bool hasEmblem;
		public uint jumps;
		public string UID;
	};

	void Start () {
		musFad = GameObject.Find ("Music").GetComponent<MusicFade>();
		int podiumSlot = 0;

		for (int d = 0; d < 4; d+=1) {
			player_data[0, d] = Global.playerScores[0,d];
		}

		for (int d = 0; d < 4; d+=1) {
			player_data[1, d] = Global.playerScores[1,d];
		}
		for (int d = 0; d < 4; d+=1) {
			player_data[2, d] = Global.playerScores[2,d];
		}
		for (int d = 0; d < 4; d+=1) {
			player_data[3, d] = Global.playerScores[3,d];
		}

		for (int i = 0; i < 4; i++) {
			playerScores [i] = new PlayerScore ();
			if (Global.playerScores [i, 1] != 0) {
				// Ratio is kills over deaths, e.g. 6 and 3 give 2.0; with zero deaths the kill
				// count itself is used, so 5 kills and 0 deaths give 5.
				playerScores [i].ratio = (float)Global.playerScores [i, 0] / Global.playerScores [i, 1];
			} else {
				playerScores [i].ratio = Global.playerScores [i, 0];
			}
			playerScores [i].playerRef = animated.players [i];
			playerScores [i].kills = player_data [i, 0];
			playerScores [i].deaths = player_data [i, 1];
			playerScores [i].blocks = player_data [i, 2];
			playerScores [i].points = player_data [i, 3];
			playerScores [i].emblemPos = playerScores [i].playerRef.transform.FindChild ("Pos");
			playerScores [i].jumps = Global.playerJumps [i];
			playerScores [i].isPlaying = Global.playingPlayers [i];
			playerScores [i].UID = Global.playerUIDs [i];

			// Each playerN array holds one player's four stat texts, indexed by stat; here i acts
			// as the stat index, so player1[2] shows player 0's blocks.
			player1[i].text = player_data[0, i].ToString();
			player2[i].text = player_data[1, i].ToString();
			player3[i].text = player_data[2, i].ToString();
			player4[i].text = player_data[3, i].ToString();


			transform.FindChild ("P" + (i + 1)).GetComponent<Renderer> ().material = AvatarToMaterial (Global.avatars [i]);

			// In team modes team 0 is shown red and any other team blue; the inner loop covers all
			// four players on every pass of i.
			if (Global.playingGametype == WinState.GameType.TDM || Global.playingGametype == WinState.GameType.Soccer) {
				for (int d = 0; d < 4; d++) {
					if (Global.playerTeams [d] == 0) {
						playerObjects [d].transform.FindChild ("Red").GetComponent<Renderer> ().enabled = true;
						playerObjects [d].transform.FindChild ("Player").GetComponent<TextMesh> ().color = Color.red;
					} else {
						playerObjects [d].transform.FindChild ("Blue").GetComponent<Renderer> ().enabled = true;
						playerObjects [d].transform.FindChild ("Player").GetComponent<TextMesh> ().color = new Color (0, 0.5f, 1, 1);
					}
				}
			}
			// Players not in the match are hidden and sort last below.
			if(!Global.playingPlayers[i]){
				animated.players[i].SetActive(false);
			}
		}

		// sorting by the points in the forst slot
		Array.Sort (playerScores, delegate(PlayerScore x, PlayerScore y) { 
			// Non-playing players compare lower, so after Reverse playing players come first with
			// the highest points at 0 and absent ones at the end. Array.Sort is not stable, so
			// equal points can come out in either order.
			return x.isPlaying != y.isPlaying ? x.isPlaying.CompareTo(y.isPlaying) : x.points.CompareTo(y.points); });

		// inverting the sort, so we have the first element equal to the highest score
		Array.Reverse (playerScores);
		// Only playing players are moved, filling podium places in order; e.g. scores 10, 7 and an
		// absent player put the 10 at place 0, the 7 at place 1 and leave the absent one in place.
		podiumSlot = 0;
		for(int i=0;i<4;i+=1){
			if(playerScores[i].isPlaying){
				playerScores[i].playerRef.transform.position = animated.playerPositions[podiumSlot].position;
				podiumSlot+=1;
			}
		}
		// The crown goes to the top scorer; no emblem has been given yet, so only isPlaying can
		// block it.
		if (playerScores [0].hasEmblem == false && playerScores[0].isPlaying) {
			animated.crown.position = playerScores [0].emblemPos.position;
			playerScores [0].hasEmblem = true;
		}
		// sorting by the ratios of the players
		Array.Sort (playerScores, delegate(PlayerScore x, PlayerScore y) { 
			return x.isPlaying != y.isPlaying ? x.isPlaying.CompareTo(y.isPlaying) : x.ratio.CompareTo(y.ratio); });

		// inverting the sort, so we have the first element equal to the highest ration
		Array.Reverse (playerScores);

		if (playerScores [0].hasEmblem == false) {
			// Best K/D needs at least one kill, and the leader's kill count must differ from the
			// runner-up's; e.g. 6/3 and 4/2 both give 2.0, but 6 and 4 differ, so whichever sorted
			// first gets it.
			if (playerScores [0].kills > 0 && playerScores [1].kills != playerScores[0].kills && playerScores[0].isPlaying) {
				animated.bestKD.position = playerScores [0].emblemPos.position;
				playerScores [0].hasEmblem = true;
			}
		}

		// sort by deaths
		Array.Sort (playerScores, delegate(PlayerScore x, PlayerScore y) { 
			return x.isPlaying != y.isPlaying ? x.isPlaying.CompareTo(y.isPlaying) : x.deaths.CompareTo(y.deaths); });

		// inverting the sort, so we have the first element equal to the most deaths
		Array.Reverse (playerScores);

		if (playerScores [0].hasEmblem == false) {
			// On a deaths tie a copy of the emblem goes to second place, and to third if it ties
			// too and holds none, then the original moves to first; if second already holds an
			// emblem, nobody gets this one. No isPlaying test here, but absent players sort last.
			if (playerScores [0].deaths == playerScores [1].deaths) {
				if (playerScores [1].hasEmblem == false) {
					Instantiate (animated.mostDeaths.gameObject, playerScores [1].emblemPos.position, Quaternion.identity);
					playerScores [1].hasEmblem = true;

					if (playerScores [1].deaths == playerScores [2].deaths && playerScores [2].hasEmblem == false) {
						Instantiate (animated.mostDeaths.gameObject, playerScores [2].emblemPos.position, Quaternion.identity);
						playerScores [2].hasEmblem = true;
					}

					animated.mostDeaths.position = playerScores [0].emblemPos.position;
					playerScores [0].hasEmblem = true;
				}
			} else {
				animated.mostDeaths.position = playerScores [0].emblemPos.position;
				playerScores [0].hasEmblem = true;
			}
		}

		// sort by blocks
		Array.Sort (playerScores, delegate(PlayerScore x, PlayerScore y) { 
			return x.isPlaying != y.isPlaying ? x.isPlaying.CompareTo(y.isPlaying) : x.blocks.CompareTo(y.blocks); });

		// inverting the sort, so we have the first element equal to the most blocks
		Array.Reverse (playerScores);

		// Set blocks Emblem
		if (playerScores [0].hasEmblem == false) {
			// Same tie handling as deaths, but only when the leader has at least one block.
			if (playerScores [0].blocks > 0) {
				if (playerScores [0].blocks == playerScores [1].blocks) {
					if (playerScores [1].hasEmblem == false) {
						Instantiate (animated.mostBlocks.gameObject, playerScores [1].emblemPos.position, Quaternion.identity);
						playerScores [1].hasEmblem = true;
						if (playerScores [1].blocks == playerScores [2].blocks && playerScores [2].hasEmblem == false) {
							Instantiate (animated.mostBlocks.gameObject, playerScores [2].emblemPos.position, Quaternion.identity);
							playerScores [2].hasEmblem = true;
						}
						animated.mostBlocks.position = playerScores [0].emblemPos.position;
						playerScores [0].hasEmblem = true;
					}
				} else {
					animated.mostBlocks.position = playerScores [0].emblemPos.position;
					playerScores [0].hasEmblem = true;
				}
			}
		}

		// sort by jumps
		Array.Sort (playerScores, delegate(PlayerScore x, PlayerScore y) { 
			return x.isPlaying != y.isPlaying ? x.isPlaying.CompareTo(y.isPlaying) : x.jumps.CompareTo(y.jumps); });

		// inverting the sort, so we have the first element equal to the most jumps
		Array.Reverse (playerScores);

		// Set Jumps Emblem
		if (playerScores [0].hasEmblem == false) {
			if (playerScores [0].jumps > 0 && playerScores[0].isPlaying) {
				// Jump ties share the emblem with second place only, if it holds none; a third
				// tied player gets none.
				if (playerScores [0].jumps == playerScores [1].jumps) {
					if (playerScores [1].hasEmblem == false) {
						Instantiate (animated.mostJumps.gameObject, playerScores [1].emblemPos.position, Quaternion.identity);
						playerScores [1].hasEmblem = true;
					}
					animated.mostJumps.position = playerScores [0].emblemPos.position;
					playerScores [0].hasEmblem = true;
				} else {
					animated.mostJumps.position = playerScores [0].emblemPos.position;
					playerScores [0].hasEmblem = true;
				}
			}
		}

	}

	/// <summary>
	/// True if any slot in the array is set; an empty array gives false.
	/// </summary>
	private bool ButtonPressed(bool[] whatButton){
		for(int i = 0;i < whatButton.Length;i+=1){
			if(whatButton[i] == true){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Reads only the currently active device into slot 0. A held D-pad direction overrides the
	/// stick with ±1 on its axis, so pressing Up while the stick reads -0.4 yields 1.
	/// </summary>
	private void UpdateControls(){
		
		if (InputManager.ActiveDevice.Action1 ) {
			aActive [0] = true;
		} else {
			aActive [0] = false;
		}

		if (InputManager.ActiveDevice.Action4 ) {
			yActive [0] = true;
		} else {
			yActive [0] = false;
		}

		if (InputManager.ActiveDevice.Action3 ) {
			crossActive [0] = true;
		} else {
			crossActive [0] = false;
		}
		if (InputManager.ActiveDevice.Action2 ) {
			circleActive [0] = true;
		} else {
			circleActive [0] = false;
		}
		if (InputManager.ActiveDevice.Command ) {
			startButton[0] = true;
		} else {
			startButton[0] = false;
		}

		stickX [0] = InputManager.ActiveDevice.LeftStickX;
		stickY [0] = InputManager.ActiveDevice.LeftStickY;
		if (InputManager.ActiveDevice.DPadUp) {
			stickY [0] = 1;
		} else if (InputManager.ActiveDevice.DPadDown) {
			stickY [0] = -1;
		} else if (InputManager.ActiveDevice.LeftStickY == 0) {
			stickY [0] = 0;
		}

		if (InputManager.ActiveDevice.DPadLeft) {
			stickX [0] = -1;
		} else if (InputManager.ActiveDevice.DPadRight) {
			stickX [0] = 1;
		} else if (InputManager.ActiveDevice.LeftStickX == 0) {
			stickX [0] = 0;
		}
	}

	/// <summary>
	/// Cross, circle and Y are cleared every frame before reading, and slot 0 is then rewritten, so
	/// a flag is set only while its button is held.
	/// </summary>
	void Update () {
		for (int i = 0; i < 4; i++) {
			crossActive[i] = false;
			circleActive[i] = false;
			yActive[i] = false;


			stickX[i] = 0;
			stickY[i] = 0;
			dPadX[i] = 0;
			dPadY[i] = 0;
		}

		UpdateControls();

		// Input is ignored while FadeIn plays.
		if (!animated.fade.IsPlaying ("FadeIn")) {
			if (!controllerDCd) {
				// exitting makes the first choice final; if X and circle are held in the same
				// frame, X wins because it is checked first and sets exitting.
				if (ButtonPressed (crossActive) && !exitting) {
					exitting = true;
					playAgain = true;
					musFad.FadeOutMusic ();
					selectNewMap = false;
					animated.fade.Play ("FadeOut");
				}
				if (ButtonPressed (circleActive) && !exitting) {
					Global.playerAmountPlaying = 0;
					exitting = true;
					musFad.FadeOutMusic ();
					playAgain = false;
					selectNewMap = false;
					animated.fade.Play ("FadeOut");
				}
				if (ButtonPressed (yActive) && !exitting) {
					exitting = true;
					// Stores the device that pressed Y in Global before leaving.
					Global.playerThatPressedSelectNewMap = InputManager.ActiveDevice;
					musFad.FadeOutMusic ();
					playAgain = false;
					selectNewMap = true;
					animated.fade.Play ("FadeOut");
				}
			} else {
				// While the controller-disconnected state is set only A is read; it moves the
				// ControllerDC object to a fixed position and clears the state.
				if (ButtonPressed (aActive)) {
					GameObject dcObj = GameObject.Find ("ControllerDC");
					dcObj.transform.position = new Vector3 (0, -9, 1.74f);
					controllerDCd = false;
				}
			}

			// Loading waits for FadeOut to finish: X reloads Global.playingMap, Y sets
			// Global.playNewMap and loads scene 0, and circle resets Global and loads scene 0.
			if (exitting && !animated.fade.IsPlaying ("FadeOut")) {
				if (playAgain) {
					Application.LoadLevel (Global.playingMap);
				} else if (selectNewMap) {
					Global.playNewMap = true;
					Application.LoadLevel (0);
				} else {
					Global.Reset ();
					Application.LoadLevel (0);
				}
			}
		}
	}		
	/// <summary>
	/// Maps the four avatar types to avatars 0–3 in order; any other value falls back to entry 0.
	/// </summary>
	public Material AvatarToMaterial(AvatarManager.avatarType avatar){
		switch (avatar) {
		case AvatarManager.avatarType.Bat:
			return avatars [0];
		case AvatarManager.avatarType.Lion:
			return avatars [1];
		case AvatarManager.avatarType.NewPanda:
			return avatars [2];
		case AvatarManager.avatarType.Squid:
			return avatars [3];
		default:
			return avatars [0];
		}
	}
}
