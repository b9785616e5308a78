/*
 * Runs a single match from scene start to the results scene. Start reads the mode, teams, avatars
 * and custom modifiers from Global, lays out the score UI attached to the camera, places and
 * freezes every player, then starts either the tutorial panel or a 1.2 second wait. Either path
 * leads to a four-step countdown that unfreezes the players. Public scoring methods update
 * per-player and per-team arrays, and each frame Update reads those arrays to decide round and
 * match results and raises OnWinMatch. The WIN and Winning flags control that flow: a round result
 * schedules a respawn four seconds later, while a match result copies stats into
 * Global.playerScores and loads scene 5. A detached controller pauses time and shows a message
 * until a button press resets Global and returns to scene 0.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using InControl;
using System;
using PriveTro;

public class WinState : MonoBehaviour
{
    /// <summary>
    /// Both events below are static, so a subscriber stays attached across scene loads until it
    /// removes itself, and it hears whichever WinState raises them.
    /// </summary>
    public delegate void WinEvents();
    /// <summary>
    /// Raised from Update in three cases: when a TDM team has been emptied, when a HeadHunter
    /// player reaches ScoreToWinHeadHunter, or when a Soccer team's tally reaches ScoreToWin.
    /// </summary>
    public static event WinEvents OnWinMatch;
    /// <summary>
    /// Raised only at the end of the parameterless ReSpawnAll, which runs after each round. The
    /// start-of-match ReSpawnAll(true) does not raise it.
    /// </summary>
    public static event WinEvents OnPlayersRespawn;
    /*
    Script that keeps track of each player's score and wins for the current game mode.

    Count Down on level start.

    Tutorial UI shows which players have decided to play.
    */

    public int ScoreToWinHeadHunter = 10;
    /// <summary>
    /// Seconds NextHeadHunterHill waits before spawning a hill. The same wait applies to the first
    /// hill after Start and to each hill scheduled after a score.
    /// </summary>
    public float HeadHunterHillSpawnTime = 20;
    /// <summary>
    /// If a single Score_HeadHunter call has Points at or above this value, the match ends at once,
    /// whatever ScoreToWinHeadHunter is.
    /// </summary>
    public int MaximumCrystals = 20;
    private int instantWinner;
    private bool instantHeadHunterWin;
    /// <summary>
    /// Holds the latest hill from NextHeadHunterHill. Score_HeadHunter reads its position for the
    /// score effect and then destroys it, so a hill must exist before any HeadHunter score arrives.
    /// </summary>
    public GameObject currentHeadHunterHill;

    /// <summary>
    /// The first six members have explicit values 0 to 5. Soccer, FFA and CTF take 6, 7 and 8
    /// implicitly, so inserting a member above them would shift any serialized value stored for
    /// those three.
    /// </summary>
    [System.Serializable()]
    public enum GameType
    {
        Deathmatch = 0,
        TDM = 1,
        KOTH = 2,
        HeadHunter = 3,
        Tutorial = 4,
        Juggernaut = 5,
        Soccer,
        FFA,
        CTF,
    }

    /// <summary>
    /// Prefabs assigned in the inspector. KOTH resets and HeadHunter spawns both instantiate Hill.
    /// </summary>
    [System.Serializable()]
    public class Objectives
    {
        public GameObject Hill;
        public GameObject Crystal;
    }

    /// <summary>
    /// Set per scene in the inspector and copied to Global.playingGametype in Start. Almost every
    /// branch in this class depends on it.
    /// </summary>
    public GameType gameType;
    /// <summary>
    /// Score labels. A win resets them to P1, P2 and so on, and OnGUI blanks them while the respawn
    /// countdown is on screen.
    /// </summary>
    public TextMesh[] Ps;

    /// <summary>
    /// Indexed by player slot 0 to 3. Many loops in this class use a fixed count of four, so the
    /// list needs four entries even when fewer people play.
    /// </summary>
    public List<GameObject> playersInScene = new List<GameObject>();
    /// <summary>
    /// Start copies this into every player's KOTHTimeNeeded and KOTHTimeRemaining.
    /// </summary>
    public float KOTHTimeToWin = 5.0f;
    public Objectives objectives = new Objectives();
    /// <summary>
    /// Win target for Deathmatch and KOTH player points, TDM rounds and Soccer goals. When custom
    /// modifiers are on, Start replaces it with the value from Global.gameMods.
    /// </summary>
    public int ScoreToWin = 10;

    /// <summary>
    /// Points per slot, indexed from 0. Score and Score_HeadHunter take 1-based player numbers and
    /// subtract one before indexing, so player 1 writes index 0.
    /// </summary>
    public int[] playerWins = new int[4];
    /// <summary>
    /// RemovePlayer(int) increments this with a 0-based slot index. It becomes the second column of
    /// the results table.
    /// </summary>
    public int[] playerDeaths = new int[4];

    /// <summary>
    /// BlockedPlayer and PlayerDeath index these arrays from 0. Score(int,int) credits kills with a
    /// 1-based number minus one. WinMatchWait copies both arrays into Global.playerScores.
    /// </summary>
    private int[] playerBlocks = new int[4];
    private int[] playerKills = new int[4];

    /// <summary>
    /// Rounds won by team 0 and team 1 in TDM. When Update finds a team emptied, it increments the
    /// other team's entry.
    /// </summary>
    private int[] teamWins = new int[2];
    /// <summary>
    /// The meaning depends on the mode. In TDM it counts living players per team: Score(int,int)
    /// lowers it and Update rebuilds it after each round. In Soccer it is the goal tally per team,
    /// read by Update and by WinMatchWait as the score.
    /// </summary>
    private int[] aliveTeams = new int[2];

    /// <summary>
    /// Filled in call order by SetPlayers, one entry per call, with countUp as the write position.
    /// </summary>
    [System.NonSerialized]
    public int[] playerAvatars = new int[5];

    public Texture2D[] TeamColours = new Texture2D[4];
    /// <summary>
    /// OnGUI draws this centred at 256 by 212 pixels while the game is paused and neither error
    /// flag is set.
    /// </summary>
    public Texture2D pauseMenu;

    /// <summary>
    /// Count of living players. Start sets it to playersInScene.Count, the RemovePlayer overloads
    /// lower it, and the parameterless ReSpawnAll resets it to Global.playerAmountPlaying.
    /// </summary>
    private int playerAmount = 4;
    /// <summary>
    /// A deadline measured against Time.timeSinceLevelLoad. Every reset sets it to the current time
    /// plus gameTimerTime. In Tutorial mode, Update kills everyone once it passes. For the modes
    /// OnGUI does not exclude, OnGUI shows a countdown during its last five seconds.
    /// </summary>
    private float gameTimer = 30;
    public float gameTimerTime = 30.0f;
    /// <summary>
    /// Four prefabs that CountDownOne, CountDownTwo, CountDownThree and CountDownFIGHT spawn in
    /// that order, so all four slots must be filled.
    /// </summary>
    public GameObject[] CountDownEffect = new GameObject[4];
    public GameObject SpawnEffect;
    public GameObject HHScoreEffect;

    /// <summary>
    /// StartCaptureKOTH writes this only when no capture is active.
    /// </summary>
    private int playerCurrentlyCapturing = 1;
    public bool paused = false;
    /// <summary>
    /// Marks that a round has been decided. Update's mode checks or KOTH scoring set it, the winner
    /// block in Update acts on it, and WinWait and both ReSpawnAll overloads clear it.
    /// </summary>
    private bool WIN = false;
    /// <summary>
    /// Set while a round or match result is being handled, and Update skips win detection while it
    /// is true. After a match win it stays set, because WinMatchWait loads a new scene instead of
    /// respawning.
    /// </summary>
    private bool Winning = false;
    /// <summary>
    /// Next slot that SetPlayers writes. Nothing in this class resets it, so every call moves on to
    /// the next slot.
    /// </summary>
    private int countUp;
    /// <summary>
    /// Index 2 plays on every parameterless respawn and every single-player respawn, so the array
    /// needs at least three clips.
    /// </summary>
    public AudioSource[] countDownSounds;
    /// <summary>
    /// OnGUI uses indices 0 to 4: index 0 shows in the final second and index 4 shows with four to
    /// five seconds left.
    /// </summary>
    public Texture2D[] TimerNumbers;
    /// <summary>
    /// Makes CountDownStart start the countdown chain only once for this component.
    /// </summary>
    private bool countDowning = false;
    private bool capturingHill = false;
    public Material[] charIcons;
    public GameObject goalEffect;
    public GameObject winRoundEffect;
    public GameObject winGameEffect;
    /// <summary>
    /// Counts tutorial joins from AddToTut. Start sets it to 4 when the tutorial is skipped. Once
    /// the panel closes, Update sets it to 101, which fails the under-100 test so the close step
    /// cannot run again.
    /// </summary>
    public byte tutshow;
    /// <summary>
    /// Static, so its value outlives the scene. TutWait clears it, and Update's Tutorial timer does
    /// nothing until it is false.
    /// </summary>
    public static bool tutIsShowing = true;
    /// <summary>
    /// Makes the Deathmatch beam pulse in Score fire at most once per scene.
    /// </summary>
    private bool dMHalfway = false;
    private GameObject[] playerScoreGraphics = new GameObject[4];
    private TextMesh[] playerScore = new TextMesh[4];
    private GameObject[] teamScore = new GameObject[2];
    private TextMesh[] teamScoreTxt = new TextMesh[2];
    public Border[] goals = new Border[2];
    /// <summary>
    /// One flag per player marking a join during the tutorial screen. AddToTut sets the flags from
    /// 1-based numbers.
    /// </summary>
    private bool[] pTut = new bool[4];
    private Renderer[] tutPs = new Renderer[4];

    /// <summary>
    /// Added to the depth of each countdown effect and raised by 0.2 on every Spawn, so the four
    /// effects land at z -16, -16.2, -16.4 and -16.6.
    /// </summary>
    private float countDownChange = 0;
    /// <summary>
    /// Set when a device detaches or OnUserChanged runs. While it is set, Pause does nothing and
    /// Update waits for Action1 to reset Global and load scene 0.
    /// </summary>
    private bool error = false;
    /// <summary>
    /// Cleared by AttemptToRemoveDCMessage once dcControllers is empty. Like error, it stops Pause
    /// from toggling.
    /// </summary>
    private bool dcError = false;
    /// <summary>
    /// Controller ids still waiting to reconnect. AttemptToRemoveDCMessage removes them one at a
    /// time and hides the message when the list is empty.
    /// </summary>
    private List<int> dcControllers = new List<int>();

    //***********************************************
    //  GET METHODS
    //***********************************************
    #region
    public bool Error
    {
        get { return error; }
    }

    public bool DcError
    {
        get { return dcError; }
    }
    #endregion

    //***********************************************
    //  GENERAL ROUTINES
    //***********************************************
    #region GENERAL ROUTINES

    public void Pause()
    {
        // Pause flips between paused and running instead of setting a state. Setting
        // Time.timeScale to 0 also stalls WaitForSeconds coroutines, so pending respawn, hill and
        // results waits freeze while paused.
        if (!error && !dcError)
        {
            // Flip boolean
            paused = !paused;

            // Stop actions from all game objects
            if (paused)
                Time.timeScale = 0;
            // Resume time
            else
                Time.timeScale = 1;
        }
    }

    /// <summary>
    /// The order of steps matters. UI references are found before the mode branches use them,
    /// players are placed and frozen before controllers are bound, and modifiers are applied before
    /// the later countdown can unfreeze anyone.
    /// </summary>
    void Start()
    {
        // Set up the device detach event so we can figure when to
        // display a message to the user stating they need to reattach their controller.
        InputManager.OnDeviceDetached += InputManager_OnDeviceDetached;

        // Copies the inspector mode into the shared Global state.
        Global.playingGametype = gameType;

        // Resetting the array.
        aliveTeams = new int[2];

        // Getting the Graphics for the Score Graphics ( GAME UI, CAMERA NOT THE OPTION MENU )
        teamScore[0] = Camera.main.transform.FindChild("RedTeamUI").gameObject;
        // Transform.FindChild returns null for a missing name, so each named child must exist
        // under the main camera or the chained .gameObject or FindChild call throws.
        teamScore[1] = Camera.main.transform.FindChild("BlueTeamUI").gameObject;
        teamScoreTxt[0] = teamScore[0].transform.FindChild("1Player").FindChild("points").gameObject.GetComponent<TextMesh>();
        teamScoreTxt[1] = teamScore[1].transform.FindChild("1Player").FindChild("points").gameObject.GetComponent<TextMesh>();

        // Slot i of playerScoreGraphics matches player slot i. Later loops walk all four slots, so
        // the children P1UI to P4UI must all exist.
        playerScoreGraphics[0] = Camera.main.transform.FindChild("P1UI").gameObject;
        playerScoreGraphics[1] = Camera.main.transform.FindChild("P2UI").gameObject;
        playerScoreGraphics[2] = Camera.main.transform.FindChild("P3UI").gameObject;
        playerScoreGraphics[3] = Camera.main.transform.FindChild("P4UI").gameObject;

        // Rotating the map if the game has flipped.
        if (Global.editedGameMods)
        {
            // Rotating GameMap 180 degrees about z turns the whole level upside down on screen.
            if (Global.gameMods.flipped)
            {
                GameObject.Find("GameMap").transform.Rotate(0, 0, 180);
            }
        }

        // These flags record whether each team's first icon slot has been filled, so the first
        // slot found on a team goes into 1Player/P1t.
        bool teamOneGraphicSet = false;
        bool teamTwoGraphicSet = false;

        //Change the character colour and show the right characters in the scoreboards PVP
        if (gameType == GameType.TDM || gameType == GameType.Soccer)
        {
            // Walks all four slots without checking Global.playingPlayers. Slots that are not
            // playing still get a team colour and can still fill a panel slot.
            for (int i = 0; i < 4; i++)
            {
                string pName = string.Empty;

                try
                {
                    // The panel label is "Player" plus the 1-based slot, so slot 0 shows Player1.
                    pName = "Player" + (i + 1);
                }
                catch (System.Exception)
                {
                }

                if (pName == null)
                    pName = "Not Signed In";

                // Team modes hide the individual score panels and use the team panels instead.
                playerScoreGraphics[i].gameObject.SetActive(false);

                // Copies the slot's team, 0 or 1, into its DashAndBlock. The same value later
                // indexes aliveTeams, teamWins and the team spawn choice.
                playersInScene[i].GetComponent<DashAndBlock>().team = Global.playerTeams[i];

                // Only TDM counts living players. Soccer uses aliveTeams as a goal tally, so it
                // has to start at zero there.
                if (Global.playingPlayers[i] && gameType != GameType.Soccer)
                    aliveTeams[Global.playerTeams[i]] += 1;

                if (Global.playerTeams[i] == 0)
                {
                    // Team 0 is tinted red and team 1 a light blue of (0, 0.5, 1).
                    playersInScene[i].GetComponent<DashAndBlock>().hover.ChangeColor(Color.red);
                    // FIRST PLAYER ON THE TEAM
                    if (!teamOneGraphicSet)
                    {
                        teamOneGraphicSet = true;

                        // teamScoreTxt[0].transform.parent is the 1Player object, so this line and
                        // the next both write to 1Player/P1t.
                        teamScoreTxt[0].transform.parent.FindChild("P1t").GetComponent<Renderer>().material = charIcons[(int)Global.avatars[i]];
                        teamScore[0].transform.FindChild("1Player").FindChild("P1t").FindChild("Name").GetComponent<TextMesh>().text = pName;
                    }

                    //SECOND PLAYER
                    if (Global.playerAmountTeams[0] < 2)
                        teamScoreTxt[0].transform.parent.parent.FindChild("P2t").gameObject.SetActive(false);
                    else
                    {
                        // teamScoreTxt[0].transform.parent.parent is RedTeamUI, the same object as
                        // teamScore[0]. P2t is written for every team-0 slot, including the first,
                        // so after the loop it shows the last team-0 slot in index order.
                        teamScoreTxt[0].transform.parent.parent.FindChild("P2t").GetComponent<Renderer>().material = charIcons[(int)Global.avatars[i]];
                        teamScore[0].transform.FindChild("P2t").FindChild("Name").GetComponent<TextMesh>().text = pName;
                    }
                }

                else
                {
                    // Blue-team slots follow the same two-slot panel logic as team 0, using
                    // teamScore[1] and teamScoreTxt[1].
                    playersInScene[i].GetComponent<DashAndBlock>().hover.ChangeColor(new Color(0, 0.5f, 1, 1));
                    if (!teamTwoGraphicSet)
                    {
                        teamTwoGraphicSet = true;

                        teamScoreTxt[1].transform.parent.FindChild("P1t").GetComponent<Renderer>().material = charIcons[(int)Global.avatars[i]];
                        teamScore[1].transform.FindChild("1Player").FindChild("P1t").FindChild("Name").GetComponent<TextMesh>().text = pName;
                    }

                    if (Global.playerAmountTeams[1] < 2)
                        teamScoreTxt[1].transform.parent.parent.FindChild("P2t").gameObject.SetActive(false);
                    else
                    {

                        teamScoreTxt[1].transform.parent.parent.FindChild("P2t").GetComponent<Renderer>().material = charIcons[(int)Global.avatars[i]];
                        teamScore[1].transform.FindChild("P2t").FindChild("Name").GetComponent<TextMesh>().text = pName;
                    }
                }
            }
        }
        else if (gameType == GameType.Tutorial)
        {
            // The Tutorial hides every score panel, team and individual alike.
            teamScore[0].SetActive(false);
            teamScore[1].SetActive(false);

            playerScoreGraphics[0].SetActive(false);
            playerScoreGraphics[1].SetActive(false);
            playerScoreGraphics[2].SetActive(false);
            playerScoreGraphics[3].SetActive(false);
        }
        //Change characters that are playing and the colour
        else
        {
            // Modes without teams hide both team panels and keep one individual panel per playing
            // slot.
            teamScore[0].SetActive(false);
            teamScore[1].SetActive(false);

            for (int i = 0; i < 4; i++)
            {
                // The panel of a slot that is not playing is hidden, but Score can still write to
                // its TextMesh because the loop near the end of Start fills playerScore for all
                // four slots.
                if (!Global.playingPlayers[i])
                    playerScoreGraphics[i].gameObject.SetActive(false);
            }

            // Textures in the Score Player Graphics few to grab the playersInScene Avtar amt.
            for (int i = 0; i < 4; i++)
                StartCoroutine(WaitForPCAvatars());
        }

        //This is the score system
        //Set the place for the scoreboard
        Global.playerScores = new int[4, 4];
        // New stat storage for this match. WinMatchWait later replaces Global.playerScores with
        // the real table.
        Global.playerJumps = new uint[4];
        playerAmount = playersInScene.Count;
        //Instantly resets the player positions.
        ReSpawnAll(true);
        // Players are placed first and then frozen. CountDownFIGHT unfreezes them when the
        // countdown finishes.
        DisableAllPlayers();

        // Head Hunter
        if (gameType == GameType.HeadHunter)
        {
            // The first HeadHunter hill appears HeadHunterHillSpawnTime seconds after Start.
            // Score_HeadHunter schedules every later hill.
            StartCoroutine(NextHeadHunterHill());
        }

        if (gameType == GameType.KOTH)
        {
            for (int i = 0; i < 4; i++)
            {
                // Both the needed time and the remaining time start at KOTHTimeToWin. The
                // parameterless ReSpawnAll restores them between rounds through ResetKOTHTime.
                playersInScene[i].GetComponent<DashAndBlock>().KOTHTimeNeeded = KOTHTimeToWin;
                playersInScene[i].GetComponent<DashAndBlock>().KOTHTimeRemaining = KOTHTimeToWin;
            }
        }

        // if the player isn't playing, then don't use any of that playerData.
        List<GameObject> deactivateController = new List<GameObject>();

        // Each device is matched to the slot given by its playerIndex. A playing slot gets its
        // avatar and the device at that same index in Global.inputDevices. Any other slot is
        // disabled and queued for RemovePlayer. Exceptions inside one pass are swallowed, so one
        // bad device does not stop the rest from binding.
        foreach (InputDevice device in Global.inputDevices)
        {
            try
            {
                if (Global.playingPlayers[device.playerIndex])
                {
                    //Change Avatars
                    playersInScene[device.playerIndex].GetComponent<AvatarManager>().ChangeAvatar(Global.avatars[device.playerIndex]);

                    //Bind controllers
                    playersInScene[device.playerIndex].GetComponent<DashAndBlock>().AssignPlayer(Global.inputDevices[device.playerIndex]);
                }   
                else
                {
                    playersInScene[device.playerIndex].GetComponent<DashAndBlock>().DisablePlayer();
                    deactivateController.Add(playersInScene[device.playerIndex]);
                }
            }
            catch { }
        }
        // A player slot with no pad at all is not playing either.
        for (int i = 0; i < playersInScene.Count; i++)
        {
            // The Contains check stops a slot already disabled in the device loop from being
            // disabled and counted a second time.
            if (!Global.playingPlayers[i] && !deactivateController.Contains(playersInScene[i]))
            {
                playersInScene[i].GetComponent<DashAndBlock>().DisablePlayer();
                deactivateController.Add(playersInScene[i]);
            }
        }

        //Remove the players that don't exist.
        RemovePlayer(deactivateController);

        // Custom game modifiers.
        if (Global.editedGameMods)
        {
            // Each modifier multiplies the value already on the player. For example, a jumpHeight
            // of 1.5 turns a base height of 2 into 3, and a value of 1 leaves a stat unchanged.
            foreach (GameObject player in playersInScene)
            {
                // Jump Height
                player.GetComponent<CharacterMotor>().jumping.baseHeight *= Global.gameMods.jumpHeight;
                player.GetComponent<CharacterMotor>().jumping.extraHeight *= Global.gameMods.jumpHeight;

                // Dash Length & Cooldown
                player.GetComponent<DashAndBlock>().DashValues.DashDuration *= Global.gameMods.dashLength;
                // The stun after a dash is scaled by the dashCD modifier. The dash's own duration
                // uses dashLength.
                player.GetComponent<DashAndBlock>().DashValues.DashStunDuration *= Global.gameMods.dashCD;

                // Block Bash
                player.GetComponent<DashAndBlock>().BlockValues.BlockDuration *= Global.gameMods.blockBash;

                // Gravity
                player.GetComponent<CharacterMotor>().movement.gravity *= Global.gameMods.gravity;
            }

            // Score to Win
            switch (gameType)
            {
                // Tutorial and Juggernaut keep the inspector value and only log. FFA and CTF have
                // no case and also keep it.
                case GameType.Deathmatch:
                    ScoreToWin = Global.gameMods.DMScoreTW;
                    break;

                case GameType.TDM:
                    ScoreToWin = Global.gameMods.TDMScoreTW;
                    break;

                case GameType.KOTH:
                    ScoreToWin = Global.gameMods.KOTHScoreTW;
                    break;

                case GameType.HeadHunter:
                    // HeadHunter has its own target field, so ScoreToWin keeps its inspector value
                    // in that mode.
                    ScoreToWinHeadHunter = Global.gameMods.CHScoreTW;
                    break;

                case GameType.Tutorial:
                    Debug.Log("Not Finished");
                    break;

                case GameType.Juggernaut:
                    Debug.Log("Not Finished");
                    break;

                case GameType.Soccer:
                    ScoreToWin = Global.gameMods.SOCScoreTW;
                    break;
            }
        }

        // Every slot gets its icon and points label, even slots that are not playing, because
        // Score indexes playerScore by slot. Global.selectedChars must hold a valid charIcons
        // index for each of the four slots.
        for (int i = 0; i < 4; i++)
        {
            //Bind character graphics.
            playerScoreGraphics[i].transform.FindChild("Graphic").GetComponent<Renderer>().material = charIcons[Global.selectedChars[i]];

            // Obtain score
            playerScore[i] = playerScoreGraphics[i].transform.FindChild("Points").gameObject.GetComponent<TextMesh>();

        }

        // With the tutorial on, the countdown waits until Update has seen enough AddToTut calls.
        // Without it, tutshow is set to 4 and TutWait starts the countdown after 1.2 seconds.
        if (Global.showTut)
        {
            ShowTut();
        }
        else
        {
            tutshow = 4;
            StartCoroutine(TutWait());
        }

    }


    void OnDestroy()
    {
        // Removes the handler from InputManager's static event. Without this, the event would keep
        // calling this destroyed component in later scenes.
        InputManager.OnDeviceDetached -= InputManager_OnDeviceDetached;
    }

    // Called when an input device is disconnected.
    private void InputManager_OnDeviceDetached(InputDevice obj)
    {
        // Scenes 0 and 5 are skipped. Those are the indices this class loads after an error reset
        // and after a match, so a detach there shows nothing.
        if (Application.loadedLevel != 0 && Application.loadedLevel != 5)
        {
            try
            {
                // GameObject.Find returns null when UserChange is absent. The exception that
                // follows is caught, which also skips the pause and the error flag.
                GameObject dc = GameObject.Find("UserChange");

                // The message is shown by moving it to a fixed position. AttemptToRemoveDCMessage
                // hides ControllerDC the same way, by moving it to y 59.
                dc.transform.position = new Vector3(-3.6f, -5, -10.8f);

                // Pause must run before error is set, because Pause ignores every call once error
                // is true.
                if (!paused)
                    Pause();

                error = true;
            }
            catch
            {

            }
        }
    }


    IEnumerator WaitForPCAvatars()
    {
        // Runs 0.1 seconds after Start, after ChangeAvatar has been called for each playing slot.
        // It then writes each slot's avatar name into that panel's Player label, walking all four
        // slots.
        yield return new WaitForSeconds(0.1f);

        for (int i = 0; i < 4; i++)
        {
            playerScoreGraphics[i].transform.FindChild("Player").GetComponent<TextMesh>().text = AvatarToString(playersInScene[i].GetComponent<AvatarManager>().AvatarType);
        }
    }

    /// <summary>
    /// Converts an avatar to the name shown on the score panel. Several labels differ from the enum
    /// member, for example Bat shows as Lazarus and Lion as Kibo. Any value not listed shows
    /// Undefined.
    /// </summary>
    string AvatarToString(AvatarManager.avatarType avatar)
    {
        switch (avatar)
        {
            case AvatarManager.avatarType.Original:
                return "Original";

            case AvatarManager.avatarType.Bunny:
                return "Bunny";

            case AvatarManager.avatarType.Husky:
                return "Husky";

            case AvatarManager.avatarType.Panda:
                return "Panda";

            case AvatarManager.avatarType.Ram:
                return "Ram";

            case AvatarManager.avatarType.Bat:
                return "Lazarus";

            case AvatarManager.avatarType.Lion:
                return "Kibo";

            case AvatarManager.avatarType.NewPanda:
                return "Xian Yu";

            case AvatarManager.avatarType.Squid:
                return "Ceto";

            default:
                return "Undefined";
        }
    }

    //Alert For Change Controllers
    void OnUserChanged(int i, bool b)
    {
        Debug.Log("From C#: what is this? = " + i);
        Debug.Log("From C#: What does this signify? = " + b);

        // Same message-and-pause sequence as the detach handler, but without the scene filter or
        // the try block around it.
        GameObject dc = GameObject.Find("UserChange");

        dc.transform.position = new Vector3(-3.6f, -5, -10.8f);

        if (!paused)
            Pause();

        error = true;
    }

    // Attempts to remove the Display Error log for the given controller
    // Could be removed internally, or externally.
    public void AttemptToRemoveDCMessage(int whosTrying)
    {
        // If this CONTAINS the controller requesting removal,
        // remove them from the list they are using to track
        // which controller caused an error.
        if (dcControllers.Contains(whosTrying))
        {
            // Only an id already in the list is removed. When the last one goes, the message moves
            // off-screen and the game unpauses.
            dcControllers.Remove(whosTrying);

            // If no, all controllers are functional, move off-screen.
            if (dcControllers.Count <= 0)
            {
                GameObject dc = GameObject.Find("ControllerDC");

                dc.transform.position = new Vector3(-3.6f, 59, -12);

                dcError = false;

                // dcError is cleared first so that Pause is allowed to toggle. Because Pause flips
                // the state, this unpauses only if the game was paused when the message appeared.
                Pause();
            }
        }

        // Manual Activte
        // -----------------
        if (whosTrying == -1)
        {
            // Update passes -1 when Action1 is pressed during a dcError. The message hides only if
            // no real controller ids remain in the list.
            dcControllers.Remove(whosTrying);

            // If no, all controllers are functional, move off-screen.
            if (dcControllers.Count <= 0)
            {
                GameObject dc = GameObject.Find("ControllerDC");

                dc.transform.position = new Vector3(-3.6f, 59, -12);

                dcError = false;

                Pause();
            }
        }
    }

    public void CountDownStart()
    {
        if (!countDowning)
        {
            // Starts the chain CountDownOne, CountDownTwo, CountDownThree, CountDownFIGHT, which
            // takes about 3.6 seconds in total (0.5 + 1 + 1 + 1.1) before players are enabled.
            StartCoroutine(CountDownOne(CountDownEffect[0]));
            countDowning = true;
        }
    }

    /// <summary>
    /// Plays the tutorial panel and darkener animations and hides all four per-player join markers,
    /// which AddToTut then reveals one at a time.
    /// </summary>
    private void ShowTut()
    {
        tutIsShowing = true;
        GameObject tut = GameObject.Find("Tutorial");
        GameObject fadeIn = Camera.main.transform.FindChild("FadeIn").gameObject;
        fadeIn.GetComponent<Animation>().CrossFade("TutDarkenerOpen");
        tut.GetComponent<Animation>().Play("Tut");

        for (int i = 0; i < 4; i++)
        {
            tutPs[i] = tut.transform.FindChild("Pl" + (i + 1)).GetComponent<Renderer>();
            tutPs[i].enabled = false;
        }
    }

    public void AddToTut(int player)
    {
        // player is 1-based, so AddToTut(1) marks slot 0. Each call raises tutshow, even when the
        // same player is added twice.
        pTut[player - 1] = true;
        tutPs[player - 1].enabled = true;
        tutshow++;
    }
    #endregion

    /// <summary>
    /// Runs in this order each frame: tutorial close check, Tutorial-mode timed kills, win
    /// detection (skipped while Winning), winner handling, then controller error input. Detection
    /// and winner handling can both run in the same frame, so a round decided here is handled at
    /// once.
    /// </summary>
    void Update()
    {
        if (Global.showTut)
        {
            // Closes the panel once the join count reaches Global.playerAmountPlaying. For
            // example, with three playing, the third AddToTut makes tutshow 3 and this fires.
            // Setting tutshow to 101 then stops it from running again.
            if (tutshow >= Global.playerAmountPlaying && tutshow < 100)
            {
                GameObject.Find("Tutorial").GetComponent<Animation>().Play("TutBack");
                GameObject fadeIn = Camera.main.transform.FindChild("FadeIn").gameObject;
                fadeIn.GetComponent<Animation>().CrossFade("TutDarkernerClose");
                tutshow = 101;
                StartCoroutine(TutWait());
            }
        }

        // Only is it is the tutorial
        if (gameType == GameType.Tutorial)
        {
            // In Tutorial mode, once the deadline passes after the panel has closed, every active
            // player is killed and the deadline moves gameTimerTime seconds further on.
            if (Time.timeSinceLevelLoad >= gameTimer && !tutIsShowing)
            {
                foreach (GameObject pl in playersInScene)
                {
                    if (pl.activeInHierarchy)
                        pl.GetComponent<DashAndBlock>().Kill();
                }
                gameTimer = Time.timeSinceLevelLoad + gameTimerTime;
            }
        }

        // If someone is winning
        if (!Winning)
        {
            int wipedTeam;

            // StateCheck is asked whether a team in aliveTeams has hit 0; wipedTeam is the
            // emptied team, so the other team gets the round.
            if (gameType == GameType.TDM && PriveTro.Search.StateCheck(aliveTeams, 0, out wipedTeam))
            {
                // If wipedTeam is 0, team 1 takes the round. Any other value gives team 0 the
                // round.
                if (wipedTeam == 0)
                {
                    teamWins[1] += 1;
                    // The score text plays its particle flash, and both it and its first child
                    // TextMesh are set to the new round total.
                    teamScoreTxt[1].GetComponent<ParticleSystem>().Play();
                    teamScoreTxt[1].text = teamWins[1].ToString();
                    teamScoreTxt[1].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = teamWins[1].ToString();
                }
                else
                {
                    teamWins[0] += 1;
                    teamScoreTxt[0].GetComponent<ParticleSystem>().Play();
                    teamScoreTxt[0].text = teamWins[0].ToString();
                    teamScoreTxt[0].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = teamWins[0].ToString();
                }

                // The alive counts are rebuilt from Global rather than from who is still standing,
                // so the next round starts at full strength before anyone respawns.
                aliveTeams = new int[2];

                // Reset alive players.
                if (gameType == GameType.TDM)
                    for (int i = 0; i < 4; i++)
                    {
                        playersInScene[i].GetComponent<DashAndBlock>().team = Global.playerTeams[i];

                        if (Global.playingPlayers[i])
                            aliveTeams[Global.playerTeams[i]] += 1;
                    }

                // If you're up against a timer, add the time!
                gameTimer = Time.timeSinceLevelLoad + gameTimerTime;

                // Broadcast winning game events
                if (OnWinMatch != null)
                    OnWinMatch();

                WIN = true;
            }

            if (gameType == GameType.KOTH)
            {

            }

            // Check points are good. (I know, ugly)
            if (gameType == GameType.HeadHunter)
            {
                for (int i = 0; i < playerWins.Length - 1; i++)
                {

                    if (playerWins[i] >= ScoreToWinHeadHunter)
                    {
                        // Broadcast winning game events
                        if (OnWinMatch != null)
                            OnWinMatch();

                        WIN = true;
                    }
                }
            }

            // Check goals are good.
            if (gameType == GameType.Soccer)
            {
                // In Soccer aliveTeams holds goals, so a tally at ScoreToWin raises OnWinMatch
                // here. Score(int,int) sets Winning when a team reaches that target, which
                // normally stops this check on the next frames.
                foreach (int team in aliveTeams)
                {
                    if (team >= ScoreToWin)
                    {
                        // Broadcast winning game events
                        if (OnWinMatch != null)
                            OnWinMatch();

                        WIN = true;
                    }
                }
            }
        }

        // If we have a winner.
        if (WIN && !Winning)
        {
            //Check if a team or a player has won.
            if (gameType == GameType.TDM)
            {
                bool teamWon = false;

                // Team 0 is checked first. The first team at or above ScoreToWin ends the match,
                // and break stops a second match ending in the same pass.
                for (int i = 0; i < 2; i++)
                {
                    //If one team has reached the max points.
                    if (teamWins[i] >= ScoreToWin)
                    {
                        gameTimer = Time.timeSinceLevelLoad + gameTimerTime;

                        Winning = true;

                        Instantiate(winGameEffect, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0.5f), Quaternion.identity);
                        teamWon = true;

                        MusicFade music = GameObject.FindGameObjectWithTag("Music-A").GetComponent<MusicFade>();
                        music.FadeOutMusic();

                        // WinMatchWait loads the results scene five seconds later. Win stores the
                        // team index i in Global.winningPlayer, so in TDM that value is a team,
                        // not a player slot.
                        StartCoroutine(WinMatchWait(i));
                        Win(i);

                        break;
                    }
                }

                // No team reached the target, so only a round effect plays at the camera's x and
                // y, at z 0.5.
                if (!teamWon)
                    Instantiate(winRoundEffect, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0.5f), Quaternion.identity);
            }

            //reset player name for points;
            for (int i = 0; i < Ps.Length; i++)
                Ps[i].text = "P" + (i + 1);



            // Sets the latch so detection is skipped until WinWait's ReSpawnAll clears it.
            Winning = true;

            // Respawn the people after 4 seconds. (So they can watch the celebration)
            if (gameType == GameType.TDM && !PriveTro.Search.StateCheck(teamWins, ScoreToWin))
                StartCoroutine(WinWait());

            // In TDM, whether the four-second respawn is scheduled depends on the StateCheck
            // result over teamWins and ScoreToWin on the line above. Every other mode always
            // schedules it here.
            if (gameType != GameType.TDM)
                StartCoroutine(WinWait());
        }

        //Handling controllers Dcing and reset
        #region
        // If a controller got DCed, check if we can stop displaying the message.
        if (dcError)
        {
            // Action1 on whichever device is active counts as dismissing the disconnect message.
            if (InputManager.ActiveDevice.Action1)
                AttemptToRemoveDCMessage(-1);
        }
        // If it is only an error with one person, check if their device is ready.
        else if (error)
        {
            if (InputManager.ActiveDevice.Action1)
            {
                // Error recovery returns to scene 0. Global is reset, and time is restored
                // directly because Pause ignores this call while error is still set.
                Global.Reset();
                Time.timeScale = 1;
                ResetVibration();
                Pause();
                LoadLevel(0);
            }

        }
        #endregion
    }

    //For displaying the timer before player respawn in time survival.
    void OnGUI()
    {
        // The respawn countdown appears only in modes this test does not exclude: Tutorial,
        // Juggernaut, Soccer, FFA and CTF. It also appears only while the deadline is between 0
        // and 5 seconds away.
        if (gameType != GameType.HeadHunter && gameType != GameType.KOTH && gameTimer - Time.timeSinceLevelLoad <= 5 && gameTimer - Time.timeSinceLevelLoad > 0 && gameType != GameType.Deathmatch && gameType != GameType.TDM)
        {
            int t = 0;
            // Seconds left become a texture index. For example, 4.3 seconds left fails the 1, 2, 3
            // and 4 tests and gives 4, while 0.6 seconds gives 0.
            if (gameTimer - Time.timeSinceLevelLoad <= 1)
                t = 0;
            else if (gameTimer - Time.timeSinceLevelLoad <= 2)
                t = 1;
            else if (gameTimer - Time.timeSinceLevelLoad <= 3)
                t = 2;
            else if (gameTimer - Time.timeSinceLevelLoad <= 4)
                t = 3;
            else if (gameTimer - Time.timeSinceLevelLoad <= 5)
                t = 4;

            for (int i = 0; i < playersInScene.Count; i++)
            {
                if (playersInScene[i].activeInHierarchy)
                {
                    // WorldToScreenPoint measures y from the bottom, but GUI rects measure from
                    // the top, hence Screen.height minus y. The 30 by 30 number is centred on the
                    // player's x and sits 50 pixels above the player's screen point.
                    Vector3 donutSpot = Camera.main.WorldToScreenPoint(playersInScene[i].transform.position);

                    // Get the position and draw the timer for every player.
                    GUI.DrawTexture(new Rect((donutSpot.x - 15f), Screen.height - (donutSpot.y + 50), 30, 30), TimerNumbers[t]);
                }
            }

            //reset player name for points;
            foreach (TextMesh t2 in Ps)
                t2.text = string.Empty;
        }

        // Subtracting half the texture size (128 and 106) from half the screen size centres the
        // 256 by 212 pause image.
        if (paused && !error && !dcError)
            GUI.DrawTexture(new Rect((Screen.width * 0.5f) - 128, (Screen.height * 0.5f) - 106, 256, 212), pauseMenu);
    }

    //For time survival
    public void RemovePlayer()
    {
        // Lowers only the living count and records nothing else.
        playerAmount--;
    }

    //Player positions and IDs
    public void RemovePlayer(int dyingPlayerIndex)
    {
        // In HeadHunter, KOTH and Deathmatch the decrement is undone straight away and the player
        // respawns two seconds later, so playerAmount stays the same. Other modes keep the lower
        // count until the parameterless ReSpawnAll resets it.
        playerAmount--;
        playerDeaths[dyingPlayerIndex] += 1;

        // CONTINUOS Games
        if (gameType == GameType.HeadHunter || gameType == GameType.KOTH || gameType == GameType.Deathmatch)
        {
            playerAmount++;
            StartCoroutine(IndividualDeathTimer(dyingPlayerIndex));
        }
    }

    //For Death Routine.
    public void RemovePlayer(GameObject remove)
    {
        // Lowers the count, then throws if the object is not in playersInScene. The list itself is
        // never changed.
        playerAmount--;

        if (!playersInScene.Contains(remove))
            throw new System.Exception("The requested GameObject does not exist within the given List.");
    }

    //For list (though it works for a list of 4, it is somewhat broken >< )
    public void RemovePlayer(List<GameObject> removes)
    {
        // Lowers playerAmount once per entry. For example, Start with four slots and two disabled
        // leaves it at 2. An entry missing from playersInScene throws after its own decrement, so
        // later entries are not counted.
        for (int i = 0; i < removes.Count; i++)
        {
            playerAmount--;

            if (!playersInScene.Contains(removes[i]))
                throw new System.Exception("The requested GameObject does not exist within the given List.");
        }
    }

    // Instantly reset everyone (if won)
    void ReSpawnAll()
    {
        // If King of the Hill, Reset the Hill.
        if (gameType == GameType.KOTH)
        {
            // KOTH gets a fresh hill from the prefab on every round reset, and every player's hold
            // time is restored.
            GameObject nextHill = (GameObject)Instantiate(objectives.Hill);
            nextHill.transform.GetComponentInChildren<KOTHScript>().Respawn();

            foreach (GameObject player in playersInScene)
            {
                player.GetComponent<DashAndBlock>().ResetKOTHTime();
            }
        }


        // The respawn sound plays before any player is moved.
        countDownSounds[2].Play();

        // No respawn for team games...
        if (gameType != GameType.TDM && gameType != GameType.Soccer)
        {
            // Modes without teams place players on random SpawnPoint objects, and spCheck marks a
            // point as taken once someone is placed there. Each slot keeps drawing until it hits
            // an unmarked point. A slot that is not playing leaves on its first unmarked draw
            // without taking the point.
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

            // Create empty List To choose spawnpoint from.
            bool[] spCheck = new bool[spawnPoints.Length];

            for (int i = 0; i < spCheck.Length; i++)
            {
                spCheck[i] = false;
            }

            for (int i = 0; i < playersInScene.Count; i++)
            {
                int tries = 0;

                while (true)
                {
                    int rN = UnityEngine.Random.Range(0, spawnPoints.Length);

                    if (!spCheck[rN])
                    {
                        if (Global.playingPlayers[i])
                        {
                            playersInScene[i].transform.position = spawnPoints[rN].transform.position;
                            Instantiate(SpawnEffect, playersInScene[i].transform.position, Quaternion.identity);
                            playersInScene[i].GetComponent<DashAndBlock>().ReSpawn();
                            tries += 1;
                            spCheck[rN] = true;
                            break;
                        }
                        else
                            break;
                    }


                    if (tries >= spawnPoints.Length)
                        break;
                }
            }
        }

        else
        {
            // Team modes place team 0 on objects tagged Spawn/Red and team 1 on Spawn/Blue. Each
            // team has its own array of taken markers, and the draw loop works the same as the one
            // for modes without teams.
            GameObject[] teamSpawns = GameObject.FindGameObjectsWithTag("Spawn/Red");
            bool[] spCheck = new bool[teamSpawns.Length];

            for (int i = 0; i < spCheck.Length; i++)
            {
                spCheck[i] = false;
            }

            // Respawn Red
            for (int i = 0; i < playersInScene.Count; i++)
            {
                if (playersInScene[i].GetComponent<DashAndBlock>().team == 0)
                {
                    int tries = 0;

                    while (true)
                    {
                        int rN = UnityEngine.Random.Range(0, teamSpawns.Length);

                        if (!spCheck[rN])
                        {
                            if (Global.playingPlayers[i])
                            {
                                playersInScene[i].transform.position = teamSpawns[rN].transform.position;
                                Instantiate(SpawnEffect, playersInScene[i].transform.position, Quaternion.identity);
                                playersInScene[i].GetComponent<DashAndBlock>().ReSpawn();
                                tries += 1;
                                spCheck[rN] = true;
                                break;
                            }
                            else
                                break;
                        }

                        if (tries >= teamSpawns.Length)
                            break;
                    }
                }
            }

            // Reset for Respawns.
            teamSpawns = GameObject.FindGameObjectsWithTag("Spawn/Blue");
            spCheck = new bool[teamSpawns.Length];

            for (int i = 0; i < spCheck.Length; i++)
            {
                spCheck[i] = false;
            }

            // Respawn Blue
            for (int i = 0; i < playersInScene.Count; i++)
            {
                if (playersInScene[i].GetComponent<DashAndBlock>().team == 1)
                {
                    int tries = 0;
                    while (true)
                    {
                        int rN = UnityEngine.Random.Range(0, teamSpawns.Length);

                        if (!spCheck[rN])
                        {
                            if (Global.playingPlayers[i])
                            {
                                playersInScene[i].transform.position = teamSpawns[rN].transform.position;
                                Instantiate(SpawnEffect, playersInScene[i].transform.position, Quaternion.identity);
                                playersInScene[i].GetComponent<DashAndBlock>().ReSpawn();
                                tries += 1;
                                spCheck[rN] = true;
                                break;
                            }
                            else
                                break;
                        }


                        if (tries >= teamSpawns.Length)
                            break;
                    }
                }
            }
        }

        // Clearing both flags here reopens win detection in Update for the next round.
        WIN = false;
        Winning = false;
        // The living count is reset from Global instead of counting the players actually placed.
        playerAmount = Global.playerAmountPlaying;

        // Broadcast respawning events
        if (OnPlayersRespawn != null)
            OnPlayersRespawn();

    }

    // Instantly reset everyone. (On start)
    void ReSpawnAll(bool firstTime)
    {
        // If King of the Hill, Reset the Hill.
        if (gameType == GameType.KOTH)
        {
            // Same hill and KOTH time reset as the parameterless overload. Unlike that overload,
            // this one plays no sound, leaves playerAmount as it is and raises no
            // OnPlayersRespawn.
            GameObject nextHill = (GameObject)Instantiate(objectives.Hill);
            nextHill.transform.GetComponentInChildren<KOTHScript>().Respawn();

            foreach (GameObject player in playersInScene)
            {
                player.GetComponent<DashAndBlock>().ResetKOTHTime();
            }
        }

        // No respawn for team games...
        if (gameType != GameType.TDM && gameType != GameType.Soccer)
        {
            GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");

            // Create empty List To choose spawnpoint from.
            bool[] spCheck = new bool[spawnPoints.Length];

            for (int i = 0; i < spCheck.Length; i++)
            {
                spCheck[i] = false;
            }

            for (int i = 0; i < playersInScene.Count; i++)
            {
                int tries = 0;

                while (true)
                {
                    int rN = UnityEngine.Random.Range(0, spawnPoints.Length);

                    if (!spCheck[rN])
                    {
                        if (Global.playingPlayers[i])
                        {
                            playersInScene[i].transform.position = spawnPoints[rN].transform.position;
                            Instantiate(SpawnEffect, playersInScene[i].transform.position, Quaternion.identity);
                            playersInScene[i].GetComponent<DashAndBlock>().ReSpawn();
                            tries += 1;
                            spCheck[rN] = true;
                            break;
                        }
                        else
                            break;
                    }


                    if (tries >= spawnPoints.Length)
                        break;
                }
            }
        }

        if (gameType == GameType.TDM || gameType == GameType.Soccer)
        {
            GameObject[] teamSpawns = GameObject.FindGameObjectsWithTag("Spawn/Red");
            bool[] spCheck = new bool[teamSpawns.Length];

            for (int i = 0; i < spCheck.Length; i++)
            {
                spCheck[i] = false;
            }

            // Respawn Red
            for (int i = 0; i < playersInScene.Count; i++)
            {
                if (playersInScene[i].GetComponent<DashAndBlock>().team == 0)
                {
                    int tries = 0;
                    // Holds the previous draw for this slot so each redraw picks a different index
                    // from the last one.
                    int lastSpawnedHere = -1;

                    while (true)
                    {
                        int rN = UnityEngine.Random.Range(0, teamSpawns.Length);
                        bool sameSpawn = false;

                        while (rN == lastSpawnedHere)
                            rN = UnityEngine.Random.Range(0, teamSpawns.Length);

                        lastSpawnedHere = rN;

                        if (!spCheck[rN])
                        {
                            if (Global.playingPlayers[i])
                            {
                                playersInScene[i].transform.position = teamSpawns[rN].transform.position;
                                Instantiate(SpawnEffect, playersInScene[i].transform.position, Quaternion.identity);
                                playersInScene[i].GetComponent<DashAndBlock>().ReSpawn();
                                tries += 1;
                                spCheck[rN] = true;
                            }
                        }
                        else
                            sameSpawn = true;

                        // A free point places a playing slot and ends the loop. A taken point sets
                        // sameSpawn and draws again as long as Global.playerAmountPlaying is above
                        // zero. A slot that is not playing and draws a free point leaves without
                        // being placed.
                        if (sameSpawn && Global.playerAmountPlaying > 0)
                            continue;


                        break; // If this all fails, what is the point of trying again?
                    }
                }
            }

            // Reset for blank spawnpoints.
            teamSpawns = GameObject.FindGameObjectsWithTag("Spawn/Blue");
            spCheck = new bool[teamSpawns.Length];

            for (int i = 0; i < spCheck.Length; i++)
            {
                spCheck[i] = false;
            }

            // Respawn Blue
            for (int i = 0; i < playersInScene.Count; i++)
            {
                if (playersInScene[i].GetComponent<DashAndBlock>().team == 1)
                {
                    int tries = 0;
                    int lastSpawnedHere = -1;
                    while (true)
                    {
                        int rN = UnityEngine.Random.Range(0, teamSpawns.Length);
                        bool sameSpawn = false;

                        while (rN == lastSpawnedHere)
                            rN = UnityEngine.Random.Range(0, teamSpawns.Length);

                        lastSpawnedHere = rN;

                        if (!spCheck[rN])
                        {
                            if (Global.playingPlayers[i])
                            {
                                playersInScene[i].transform.position = teamSpawns[rN].transform.position;
                                Instantiate(SpawnEffect, playersInScene[i].transform.position, Quaternion.identity);
                                playersInScene[i].GetComponent<DashAndBlock>().ReSpawn();
                                tries += 1;
                                spCheck[rN] = true;
                            }
                        }
                        else
                            sameSpawn = true;

                        if (sameSpawn && Global.playerAmountPlaying > 0)
                            continue;


                        break; // If this all fails, what is the point of trying again?


                    }
                }
            }
        }

        WIN = false;
        Winning = false;

    }

    // Respawn someone based off proximity from spawn points
    void RespawnOnePlayer(int playerIndex)
    {
        countDownSounds[2].Play();
        // The spawning system.
        GameObject[] spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
        // One distance per spawn point, filled through the out parameter of ClosestGameObject
        // measured against Player-tagged objects. The point with the largest value is chosen.
        float[] largestDistances = new float[spawnPoints.Length];

        // Getting Distance from players
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            Search.ClosestGameObject(spawnPoints[i].transform, "Player", out largestDistances[i]);
        }

        float farthestDistance = 0;
        int farthestSpawnIndex = 0;

        //Searching for the spawnpoint with the longest distance to all other people in the level.
        for (int i = 0; i < spawnPoints.Length; i++)
        {
            // The strict less-than keeps the first of equal distances. For example, distances 3,
            // 7, 7 choose index 1. If every value is 0 or less, index 0 is used.
            if (farthestDistance < largestDistances[i])
            {
                farthestSpawnIndex = i;
                farthestDistance = largestDistances[i];
            }
        }

        //Getting the player to that place
        playersInScene[playerIndex].transform.position = spawnPoints[farthestSpawnIndex].transform.position;
        Instantiate(SpawnEffect, playersInScene[playerIndex].transform.position, Quaternion.identity);
        playersInScene[playerIndex].GetComponent<DashAndBlock>().ReSpawn();
    }

    /// <summary>
    /// The first caller takes the capture. Later calls are ignored until PauseCaptureKOTH clears
    /// capturingHill, and that method accepts a call from any player index.
    /// </summary>
    public void StartCaptureKOTH(int playerIndex)
    {
        if (!capturingHill)
        {
            playerCurrentlyCapturing = playerIndex;
            capturingHill = true;
        }
    }

    public void PauseCaptureKOTH(int playerIndex)
    {
        capturingHill = false;

    }

    /// <summary>
    /// Repeats once per hill counted in the first search. Each pass searches the scene again after
    /// Die, and Die is always called on index 0 of the latest search.
    /// </summary>
    public void DestroyAllHills()
    {
        // Find all the hills.
        GameObject[] Hills = GameObject.FindGameObjectsWithTag("Hill");

        int length = Hills.Length;

        // Loop through and EVAPORATE.
        do
        {
            // The quaternion (-0.7, 0, 0, 0.7) is close to a -90 degree turn about x.
            // Score_HeadHunter uses the same rotation for this effect.
            Instantiate(HHScoreEffect, Hills[length - 1].transform.position, new Quaternion(-0.7f, 0, 0, 0.7f));
            Hills[0].GetComponent<KOTHScript>().Die();
            Hills = GameObject.FindGameObjectsWithTag("Hill");
            length--;
        } while (length > 0);
    }

    /// <summary>
    /// Exposes the Winning latch, which stays true from a win until the next ReSpawnAll.
    /// </summary>
    public bool IsWinning()
    {
        return Winning;
    }

    //Coroutines
    #region CO-ROUTINES

    IEnumerator TutWait()
    {
        // After 1.2 seconds it sets the first gameTimer deadline, clears tutIsShowing and starts
        // the countdown chain.
        yield return new WaitForSeconds(1.2f);

        gameTimer = Time.timeSinceLevelLoad + gameTimerTime;
        tutIsShowing = false;
        CountDownStart();
    }

    IEnumerator WinWait()
    {
        // WIN is cleared at once, but Winning stays set through the four seconds, so detection
        // stays off until ReSpawnAll clears both flags.
        WIN = false;
        yield return new WaitForSeconds(4);
        ReSpawnAll();
    }

    //For Game Model survival
    IEnumerator WinMatchWait(int WinPlayer)
    {
        // Five seconds after the win, players are frozen, the stats table is built and scene 5
        // loads.
        yield return new WaitForSeconds(5);

        DisableAllPlayers();

        // Saving Player scores for exporting to the after match screen.
        switch (gameType)
        {
            // Modes with no case here, such as Tutorial, Juggernaut, FFA and CTF, keep the zeroed
            // table made in Start.
            case GameType.Deathmatch:

                // Row (Player Index) / Column (Stat)
                // Kills / Deaths / Falls / Wins
                Global.playerScores = new int[4, 4] { { playerKills[0], playerDeaths[0], playerBlocks[0], playerWins[0] },
                { playerKills[1], playerDeaths[1], playerBlocks[1], playerWins[1] },
                { playerKills[2], playerDeaths[2], playerBlocks[2], playerWins[2] },
                { playerKills[3], playerDeaths[3], playerBlocks[3], playerWins[3] }};

                break;

            case GameType.HeadHunter:

                // Row (Player Index) / Column (Stat)
                // Kills / Deaths / Falls / Wins
                Global.playerScores = new int[4, 4] { { playerKills[0], playerDeaths[0], playerBlocks[0], playerWins[0] },
                { playerKills[1], playerDeaths[1], playerBlocks[1], playerWins[1] },
                { playerKills[2], playerDeaths[2], playerBlocks[2], playerWins[2] },
                { playerKills[3], playerDeaths[3], playerBlocks[3], playerWins[3] }};
                break;

            case GameType.KOTH:

                // Row (Player Index) / Column (Stat)
                // Kills / Deaths / Falls / Wins
                Global.playerScores = new int[4, 4] { { playerKills[0], playerDeaths[0], playerBlocks[0], playerWins[0] },
                { playerKills[1], playerDeaths[1], playerBlocks[1], playerWins[1] },
                { playerKills[2], playerDeaths[2], playerBlocks[2], playerWins[2] },
                { playerKills[3], playerDeaths[3], playerBlocks[3], playerWins[3] }};
                break;

            // The fourth column is the round total of each slot's current team, so teammates show
            // the same value.
            case GameType.TDM:

                // Row (Player Index) / Column (Stat)
                // Kills / Deaths / Falls / Wins
                Global.playerScores = new int[4, 4] { { playerKills[0], playerDeaths[0], playerBlocks[0], teamWins[playersInScene[0].GetComponent<DashAndBlock>().team] },
                { playerKills[1], playerDeaths[1], playerBlocks[1], teamWins[playersInScene[1].GetComponent<DashAndBlock>().team] },
                { playerKills[2], playerDeaths[2], playerBlocks[2], teamWins[playersInScene[2].GetComponent<DashAndBlock>().team] },
                { playerKills[3], playerDeaths[3], playerBlocks[3], teamWins[playersInScene[3].GetComponent<DashAndBlock>().team] }};
                break;

            // Soccer's fourth column reads aliveTeams, which holds each team's goals in that mode.
            case GameType.Soccer:

                // Row (Player Index) / Column (Stat)
                // Kills / Deaths / Falls / Wins
                Global.playerScores = new int[4, 4] { { playerKills[0], playerDeaths[0], playerBlocks[0], aliveTeams[playersInScene[0].GetComponent<DashAndBlock>().team] },
                { playerKills[1], playerDeaths[1], playerBlocks[1], aliveTeams[playersInScene[1].GetComponent<DashAndBlock>().team] },
                { playerKills[2], playerDeaths[2], playerBlocks[2], aliveTeams[playersInScene[2].GetComponent<DashAndBlock>().team] },
                { playerKills[3], playerDeaths[3], playerBlocks[3], aliveTeams[playersInScene[3].GetComponent<DashAndBlock>().team] }};
                break;
        }

        // Scene 5 is also one of the two scenes the detach handler ignores.
        Application.LoadLevel(5);
    }

    /// <summary>
    /// Public wrapper that Update's error path uses to return to scene 0.
    /// </summary>
    public void LoadLevel(int level)
    {
        Application.LoadLevel(level);
    }

    IEnumerator CountDownOne(GameObject efect)
    {
        yield return new WaitForSeconds(0.5f);
        gameTimer = Time.timeSinceLevelLoad + gameTimerTime;
        Spawn(efect);
       
        // Each step waits before spawning its effect and then starts the next step, so the four
        // effects appear 0.5, 1.5, 2.5 and 3.6 seconds after CountDownStart.
        StartCoroutine(CountDownTwo(CountDownEffect[1]));
    }

    IEnumerator CountDownTwo(GameObject efect)
    {
        yield return new WaitForSeconds(1);
        Spawn(efect);

        StartCoroutine(CountDownThree(CountDownEffect[2]));
    }

    IEnumerator CountDownThree(GameObject efect)
    {
        yield return new WaitForSeconds(1);
        Spawn(efect);

        StartCoroutine(CountDownFIGHT(CountDownEffect[3]));
    }

    IEnumerator CountDownFIGHT(GameObject efect)
    {
        yield return new WaitForSeconds(1.1f);
        // This last reset aligns the first deadline with EnableAllPlayers. For example, with
        // gameTimerTime 30 and players enabled at 10.3 seconds, Tutorial mode kills everyone at
        // 40.3.
        gameTimer = Time.timeSinceLevelLoad + gameTimerTime;
        Spawn(efect);

        EnableAllPlayers();
    }

    //Respawning for Time survival
    IEnumerator IndividualDeathTimer(int player)
    {
        // Two seconds pass before RespawnOnePlayer puts the player at the spawn point farthest
        // from the others.
        yield return new WaitForSeconds(2);
        RespawnOnePlayer(player);
    }

    IEnumerator NextHeadHunterHill()
    {
        // Each call spawns a single hill after the wait and stores it in currentHeadHunterHill for
        // Score_HeadHunter.
        yield return new WaitForSeconds(HeadHunterHillSpawnTime);

        // Find random hill spawn.
        GameObject[] spawns = GameObject.FindGameObjectsWithTag("HillSpawn");

        // With no HillSpawn this indexes out of range.
        int rN = UnityEngine.Random.Range(0, spawns.Length);

        Vector3 pos = spawns[rN].transform.position;
        // The depth is forced to 14, whatever the spawn marker's own z is.
        pos.z = 14;

        currentHeadHunterHill = Instantiate(objectives.Hill, pos, Quaternion.identity) as GameObject;
    }

    /// <summary>
    /// Half a second after a hill is scored, all four slots are told to leave it, so playersInScene
    /// needs four entries.
    /// </summary>
    IEnumerator ExitKoth()
    {
        yield return new WaitForSeconds(0.5f);
        playersInScene[0].GetComponent<DashAndBlock>().ExitKOTH();
        playersInScene[1].GetComponent<DashAndBlock>().ExitKOTH();
        playersInScene[2].GetComponent<DashAndBlock>().ExitKOTH();
        playersInScene[3].GetComponent<DashAndBlock>().ExitKOTH();
    }

    IEnumerator ExitKoth(int playerExiting)
    {
        yield return new WaitForSeconds(0.5f);
        playersInScene[playerExiting].GetComponent<DashAndBlock>().ExitKOTH();
    }

    #endregion

    #region PLAYER CONTROL

    public void ResetVibration()
    {
    }

    // sets the player character
    public void SetPlayers(int avatarIndex)
    {
        // Calls map in order, so the first call writes slot 0 and sets assignedPLayerTwo to 1, the
        // second writes slot 1 and sets 2.
        playerAvatars[countUp] = avatarIndex;

        playersInScene[countUp].GetComponent<DashAndBlock>().assignedPLayerTwo = countUp + 1;

        countUp += 1;
    }

    /// <summary>
    /// Acts on every entry in the list, playing or not, so each player object needs a
    /// CharacterMoveScript2D.
    /// </summary>
    public void DisableAllPlayers()
    {
        foreach (GameObject gO in playersInScene)
        {

            gO.GetComponent<CharacterMoveScript2D>().DisableAllMovement();
        }
    }

    public void EnableAllPlayers()
    {
        foreach (GameObject gO in playersInScene)
        {

            gO.GetComponent<CharacterMoveScript2D>().EnableAllMovement();
        }
    }

    // Records the winner for the after match screen.
    private void Win(int whoWon)
    {
        // whoWon is a slot index in player modes and in Soccer, but a team index in TDM.
        Global.winningPlayer = whoWon;
    }
    #endregion

    //**************************************************
    // ----   SCORING  ---- 
    // *************************************************
    #region SCORING FUNCTIONS

    /// <summary>
    /// Score for DEATH_MATCH 
    /// </summary>
    /// <param name="playerThatScored"></param>
    public void Score(int playerThatScored)
    {
        // playerThatScored is 1-based. Points stop rising at ScoreToWin, so once a slot reaches
        // it, later calls for that slot do nothing.
        if (playerWins[playerThatScored - 1] < ScoreToWin)
        {
            //addScore here
            playerWins[playerThatScored - 1] += 1;
            playerScore[playerThatScored - 1].text = playerWins[playerThatScored - 1].ToString();

            // Particle Flash
            playerScore[playerThatScored - 1].GetComponent<ParticleSystem>().Play();

            // For all games other than KOTH, so they can count to any amount.
            if (gameType != GameType.KOTH)
            {
                // If a player has the win!
                if (playerWins[playerThatScored - 1] >= ScoreToWin)
                {
                    // The match ends here. Winning blocks detection in Update, and WinMatchWait
                    // loads the results scene five seconds later. For example, with ScoreToWin 10
                    // the tenth point triggers this.
                    gameTimer = Time.timeSinceLevelLoad + gameTimerTime;

                    Winning = true;
                    Instantiate(winGameEffect, new Vector3(playersInScene[playerThatScored - 1].transform.position.x, playersInScene[playerThatScored - 1].transform.position.y, 0.5f), Quaternion.identity);
                    Camera.main.GetComponent<CameraAdjuster>().ZoomIn(playersInScene[playerThatScored - 1], 5.0f);

                    // Stop the Music playing.
                    MusicFade music = GameObject.FindGameObjectWithTag("Music-A").GetComponent<MusicFade>();
                    music.FadeOutMusic();

                    // Play the special darkening effect
                    Camera.main.transform.FindChild("FadeIn").GetComponent<Animation>().Play("TutDarkernerEnd");

                    StartCoroutine(WinMatchWait(playerThatScored - 1));
                    Win(playerThatScored - 1);
                }
            }

            // King of the hill needs to be delt with here.
            else if (gameType == GameType.KOTH)
            {
                gameTimer = Time.timeSinceLevelLoad + gameTimerTime;
                // In KOTH every point ends a round. If this point does not also end the match, WIN
                // makes Update respawn everyone through WinWait. If it does, Winning is set first,
                // so the winner block in Update is skipped.
                WIN = true;

                if (playerWins[playerThatScored - 1] >= ScoreToWin)
                {
                    Winning = true;
                    Instantiate(winGameEffect, new Vector3(playersInScene[playerThatScored - 1].transform.position.x, playersInScene[playerThatScored - 1].transform.position.y, 0.5f), Quaternion.identity);
                    Camera.main.GetComponent<CameraAdjuster>().ZoomIn(playersInScene[playerThatScored - 1], 5.0f);

                    // Stop the Music playing.
                    MusicFade music = GameObject.FindGameObjectWithTag("Music-A").GetComponent<MusicFade>();
                    music.FadeOutMusic();

                    // Play the special darkening effect
                    Camera.main.transform.FindChild("FadeIn").GetComponent<Animation>().Play("TutDarkernerEnd");

                    StartCoroutine(WinMatchWait(playerThatScored - 1));
                    Win(playerThatScored - 1);
                }
                else
                {
                    Camera.main.GetComponent<CameraAdjuster>().ZoomIn(playersInScene[playerThatScored - 1], 5.0f);
                    Instantiate(winRoundEffect, new Vector3(playersInScene[playerThatScored - 1].transform.position.x, playersInScene[playerThatScored - 1].transform.position.y, 0.5f), Quaternion.identity);
                }
            }

            if (gameType == GameType.Deathmatch)
            {
                if (Application.loadedLevel == 2)
                {
                    // Only in scene 2. When the scorer first reaches half of ScoreToWin, the map's
                    // Beam pulses once. For example, 5 of 10, or 4 of 7 because 4 is at least 3.5.
                    if (playerWins[playerThatScored - 1] >= ScoreToWin * 0.5f && !dMHalfway)
                    {
                        GameObject.Find("GameMap").transform.FindChild("Beam").GetComponent<Beam>().Pulse();
                        dMHalfway = true;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Team scoring: TDM lowers alive counts and Soccer raises goal counts. Any other mode logs
    /// aliveTeams and throws.
    /// </summary>
    public void Score(int playerThatScored, int scoringTeam)
    {
        if (gameType == GameType.TDM)
        {
            // Difference between killing and blocking.
            if (playerThatScored == 90)
            {
                // With the value 90, the scoring team's own alive count drops and no kill is
                // credited. Otherwise the other team's count drops and the 1-based
                // playerThatScored gets a kill.
                if (scoringTeam == 1)
                    aliveTeams[1] -= 1;
                else
                    aliveTeams[0] -= 1;
            }
            else
            {
                playerKills[playerThatScored - 1] += 1;

                if (scoringTeam == 1)
                    aliveTeams[0] -= 1;
                else
                    aliveTeams[1] -= 1;
            }
        }

        else if (gameType == GameType.Soccer)
        {
            // Soccer credits each goal to playerKills, so the first results column counts goals in
            // this mode. A scoringTeam other than 0 or 1 changes no tally.
            playerKills[playerThatScored - 1] += 1;
            // Team BLUE
            if (scoringTeam == 1)
            {
                aliveTeams[1] += 1;
                teamScoreTxt[1].text = aliveTeams[1].ToString();
                teamScoreTxt[1].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = aliveTeams[1].ToString();
            }
            else if (scoringTeam == 0)
            {
                aliveTeams[0] += 1;
                teamScoreTxt[0].text = aliveTeams[0].ToString();
                teamScoreTxt[0].transform.GetChild(0).gameObject.GetComponent<TextMesh>().text = aliveTeams[0].ToString();
            }

            bool teamWon = false;

            // Team 0 is checked first. Zoom, WinMatchWait and Win all use the scorer's slot, so
            // Global.winningPlayer holds a slot index here, unlike in TDM.
            for (int i = 0; i < 2; i++)
            {
                //If one team has reached the max points.
                if (aliveTeams[i] >= ScoreToWin)
                {
                    gameTimer = Time.timeSinceLevelLoad + gameTimerTime;

                    Winning = true;

                    Instantiate(winGameEffect, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0.5f), Quaternion.identity);
                    teamWon = true;

                    // Stop the Music playing.
                    MusicFade music = GameObject.FindGameObjectWithTag("Music-A").GetComponent<MusicFade>();
                    music.FadeOutMusic();

                    Camera.main.GetComponent<CameraAdjuster>().ZoomIn(playersInScene[playerThatScored - 1], 3.0f, 14, true);

                    StartCoroutine(WinMatchWait(playerThatScored - 1));
                    Win(playerThatScored - 1);

                    break;
                }
            }

            if (!teamWon)
                Instantiate(winRoundEffect, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0.5f), Quaternion.identity);
        }

        else
        {
            Debug.Log(StringHandling.ArrayToString(aliveTeams));
            throw new Exception("Wrong game mode! Please use this method ONLY in Team Deathmatch or Soccer!");
        }
    }

    /// <summary>
    /// Score for Head Hunter
    /// </summary>
    /// <param name="playerThatScored"></param>
    /// <param name="Points"></param>
    public void Score_HeadHunter(int playerThatScored, int Points)
    {
        // Needs a live currentHeadHunterHill, because the score effect is placed at its position
        // moved 5 units lower on z.
        Vector3 pos = currentHeadHunterHill.transform.position;
        pos.z -= 5;

        // Shake the camera
        Hashtable args = new Hashtable();
        // Shakes the camera by 1 unit along its local z for 1 second.
        args.Add("amount", new Vector3(0, 0, 1) * 1);
        args.Add("isLocal", true);
        args.Add("time", 1);
        iTween.ShakePosition(Camera.main.gameObject, args);

        //Instantiate the particle effect
        Instantiate(HHScoreEffect, pos, new Quaternion(-0.7f, 0, 0, 0.7f));


        //Game mode = HeadHunter
        if (gameType == GameType.HeadHunter)
        {
            // If player has won the game.
            if (Points >= MaximumCrystals)
            {
                // A single award of MaximumCrystals or more ends the match outright. For example,
                // with MaximumCrystals 20, Points of 20 wins even if ScoreToWinHeadHunter is 30.
                playerWins[playerThatScored - 1] += Points;
                playerScore[playerThatScored - 1].text = playerWins[playerThatScored - 1].ToString();

                // Particle Flash
                playerScore[playerThatScored - 1].GetComponent<ParticleSystem>().Play();

                // Destroy the Hill.
                Destroy(currentHeadHunterHill);

                // A new hill is scheduled even on the winning award. With the default 20-second
                // delay, the five-second WinMatchWait loads the next scene before that hill
                // appears.
                StartCoroutine(NextHeadHunterHill());

                // Kick people off the hill.
                StartCoroutine(ExitKoth());

                //Record score & winner
                instantWinner = playerThatScored - 1;

                //player has won the game
                instantHeadHunterWin = true;

                // Set the winning boolean.
                Winning = true;

                // Stop the Music playing.
                MusicFade music = GameObject.FindGameObjectWithTag("Music-A").GetComponent<MusicFade>();
                music.FadeOutMusic();

                // Play the special darkening effect
                Camera.main.transform.FindChild("FadeIn").GetComponent<Animation>().Play("TutDarkernerEnd");

                // Spawn a gamewin effect instantly overlaying the player
                Instantiate(winGameEffect, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0.5f), Quaternion.identity);
                Camera.main.GetComponent<CameraAdjuster>().ZoomIn(playersInScene[playerThatScored - 1], 5.0f);

                // Will look to stall.
                StartCoroutine(WinMatchWait(playerThatScored - 1));

                // Officialise
                Win(playerThatScored - 1);
            }

            // If the player has won a round.
            else
            {
                // Add the wins to his name
                playerWins[playerThatScored - 1] += Points;
                playerScore[playerThatScored - 1].text = playerWins[playerThatScored - 1].ToString();

                // Particle Flash
                playerScore[playerThatScored - 1].GetComponent<ParticleSystem>().Play();

                // Destroy the Hill.
                Destroy(currentHeadHunterHill);

                StartCoroutine(NextHeadHunterHill());

                // Kick people off the hill.
                StartCoroutine(ExitKoth());

                // After an ordinary award, all slots are checked against ScoreToWinHeadHunter, but
                // Win always records the scorer's slot.
                for (int i = 0; i < playerWins.Length; i++)
                {
                    // If a player has the win!
                    if (playerWins[i] >= ScoreToWinHeadHunter)
                    {
                        Instantiate(winGameEffect, new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0.5f), Quaternion.identity);

                        // Stop the Music playing.
                        MusicFade music = GameObject.FindGameObjectWithTag("Music-A").GetComponent<MusicFade>();
                        music.FadeOutMusic();
                        Winning = true;

                        // Play the special darkening effect
                        Camera.main.transform.FindChild("FadeIn").GetComponent<Animation>().Play("TutDarkernerEnd");

                        StartCoroutine(WinMatchWait(playerThatScored - 1));
                        Win(playerThatScored - 1);

                        break;
                    }
                }
            }
        }

        else
        {
            throw new Exception("Wrong Game mode!!!");
        }
    }

    /// <summary>
    /// Records player blocks.
    /// </summary>
    /// <param name="playerBlocking"></param>
    public void BlockedPlayer(int playerBlocking)
    {
        // playerBlocking is 0-based, unlike Score's 1-based argument. The total becomes the third
        // column of the results table.
        playerBlocks[playerBlocking] += 1;
    }

    /// <summary>
    /// Records player kills
    /// </summary>
    /// <param name="killer"></param>
    public void PlayerDeath(int killer)
    {
        // killer is 0-based. The credit goes to playerKills, which the results table reads in its
        // first column.
        playerKills[killer] += 1;
    }

    #endregion

    void Spawn(GameObject efect)
    {
        // Countdown effects sit at x -3.2, with z starting at -16 and dropping 0.2 per call, so
        // the fourth call uses z -16.6. Each call also shakes the camera 0.5 units on x and y for
        // half a second.
        Instantiate(efect, new Vector3(-3.2f, 0, -16 - countDownChange), Quaternion.identity);

        Hashtable args = new Hashtable();
        args.Add("amount", new Vector3(1, 1, 0) * 0.5f);
        args.Add("isLocal", true);
        args.Add("time", 0.5f);
        iTween.ShakePosition(Camera.main.gameObject, args);
        countDownChange += 0.2f;
    }
}
