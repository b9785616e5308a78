using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using InControl;

public class MenuScript : MonoBehaviour
{
    /// <summary>
    /// Per-player button states indexed by player slot 0 to 3, read by the array-based tick
    /// overloads. buttonPressed(array) treats a whole array as "any player pressed", so circle,
    /// triangle and start act for every player, while crossActive is usually read for a single
    /// slot.
    /// </summary>
    private bool[] crossActive = new bool[4], circleActive = new bool[4], triActive = new bool[4], startButton = new bool[4], backButton = new bool[4];
    /// <summary>
    /// Per-player stick axes for the array-based ticks. Every check compares against a dead zone of
    /// ±0.3, and on the vertical menus a negative stickY moves the selection down the list.
    /// </summary>
    private float[] stickX = new float[4], stickY = new float[4];
    private int[] dPadX = new int[4], dPadY = new int[4];

    /// <summary>
    /// Set by the first-startup branch of Start and cleared by Update once both intro background
    /// clips have played. It gates the intro countdown and the hand-off to the title loop.
    /// </summary>
    private bool isIntro = false;

    /// <summary>
    /// menuIndex is the screen code that the tick methods and Back compare against.
    /// playerThatPressedOptions is the slot that drives the options screens in the array-based
    /// flow; it is set by the int overload of StartScreenTick. mapPlayer is the slot whose start
    /// press left character select, and in the array-based flow only that slot steers the map
    /// screen.
    /// </summary>
    private int menuIndex = 0, playerThatPressedOptions, mapPlayer;

    /// <summary>
    /// Read-only view of the screen code for callers outside the class; only Transition assigns the
    /// backing field.
    /// </summary>
    public int MenuIndex => menuIndex;

    /// <summary>
    /// Counts Back presses on the title screen. Once the count passes 3, every further press flips
    /// all mustache renderers and plays their particles, so presses four, five, six and so on each
    /// toggle them.
    /// </summary>
    short mustacheEaster;

    /// <summary>
    /// Seconds since the last map change on the map screen. Once it is above 0.45 the side panels
    /// open with the current map's theme. Every map change closes the panels and resets this timer
    /// to 0.
    /// </summary>
    float mapSideTimer;

    /// <summary>
    /// Cleared only by DisablePlay. While it is false, confirming a map still plays the confirm
    /// sound and stores Global.currentMapIndex, but no load transition starts.
    /// </summary>
    bool playEnabled = true;

    /// <summary>
    /// Second per-map delay timer, for the game-type icon: the icon swaps back in once this passes
    /// 0.46 seconds, and every map change resets it to 0.
    /// </summary>
    float gameTypeSlider;

    /// <summary>
    /// True while the game-mode tutorial overlay is shown. It blocks map navigation, map
    /// confirmation and the Back from the map screen until the overlay is toggled off.
    /// </summary>
    bool gameModeTutshow = false;
    /// <summary>
    /// Records whether the game-type icon has been swapped in for the current map, so its open and
    /// close clips each play once per map change rather than every frame.
    /// </summary>
    bool gameTypeIsIn = false;
    /// <summary>
    /// Same role for the side panels. It is set when the open clips start, and cleared when a map
    /// change cross-fades the panels closed or when the map screen is opened or left.
    /// </summary>
    bool mapSideIsIn = false;

    int currentMenuSelect;
    /// <summary>
    /// Main menu highlight, 0 to 2 with wrap-around: 0 enters character select, 1 opens options, 2
    /// opens credits.
    /// </summary>
    int selectorPos;

    /// <summary>
    /// Roster entries indexed by roster position 0 to 3. The menu reads their Unselected material
    /// for each player's portrait while that player is not locked in.
    /// </summary>
    public PChar[] PChars;

    /// <summary>
    /// Number of players currently locked in; every lock and unlock changes it by one. At least 2
    /// are needed to show the Start Match prompt and to reach the map screen, and Transition copies
    /// the count to Global.playerAmountPlaying.
    /// </summary>
    short lockedAmount;

    /// <summary>
    /// moved is a per-slot debounce. It is set when a player's input acts and cleared by
    /// OnMoveComplete (after a tween or a 0.2 second coroutine) or by the options wait coroutines.
    /// pCharsLocked marks slots that have confirmed a character, and it is handed to
    /// Global.playingPlayers when the map screen opens.
    /// </summary>
    bool[]
        moved = new bool[4],
        pCharsLocked = new bool[4];
    /// <summary>
    /// Each slot's roster position, 0 to 3 with wrap-around. IsOccupiedChar compares these between
    /// locked slots, and Transition copies them to Global and maps them to avatars.
    /// </summary>
    int[] selectorsPos = new int[4];

    /// <summary>
    /// Tracks whether the Start Match prompt is open, so its open and close clips play once each
    /// time lockedAmount crosses the two-player threshold.
    /// </summary>
    bool displayingStartMatch = false;
    /// <summary>
    /// Built in Start from each map's MapPoint in the same order as maps, so one index
    /// (currentMapPos) addresses both arrays.
    /// </summary>
    GameObject[] mapPoints = null;

    /// <summary>
    /// Selected map, kept within 0 to maps.Length - 1 by wrap-around. It is copied to
    /// Global.currentMapIndex on confirm and used by Update to pick the scene to load.
    /// </summary>
    int currentMapPos;

    /// <summary>
    /// Counts up in Update until it passes 1 second; after that haveGatheredUID is set once and the
    /// timer stops growing.
    /// </summary>
    float gatherUIDTimer;
    bool haveGatheredUID;
    /// <summary>
    /// While true, Update stops ticking the controller handler and waits for Action1 on the active
    /// device, then clears it and moves the ControllerDC object to a fixed position.
    /// </summary>
    bool controllerDCed;
    /// <summary>
    /// Device whose player opened options or pressed start on character select, with menuID set to
    /// that player's slot. The device-based ticks let only this slot navigate the options and map
    /// screens. Transition(20, 3) restores it from Global when the menu opens straight onto the map
    /// screen.
    /// </summary>
    InputDevice playerThatPressedOptions2;

    /// <summary>
    /// Map carousel renderers: the selected map, the map after it and the two maps before it,
    /// refreshed on every map change.
    /// </summary>
    public MapThumbnails mapThumbnails = new MapThumbnails();

    /// <summary>
    /// Inspector-filled references to the menu's animations, text, renderers and sounds.
    /// soundEffects is used by role: index 0 plays on every selector step, 1 on confirms and screen
    /// openings, and 2 on backing out.
    /// </summary>
    [System.Serializable]
    public class Animated
    {
        /// <summary>
        /// Indexed by roster position 0 to 3 for each character's own sound, plus index 4, which
        /// plays with every lock-in.
        /// </summary>
        public AudioSource[] selectSounds;

        /// <summary>
        /// Indexed by the integer value of a map's game type, so the order of this array must
        /// follow WinState.GameType.
        /// </summary>
        public Material[] gameModeTutMaterials;

        /// <summary>
        /// howToPlayGameMode opens and closes with the map screen. gameModeTutorial is the overlay
        /// toggled there by the triangle or Y button, and IsPlayingAnything checks it.
        /// </summary>
        public Animation howToPlayGameMode,
        gameModeTutorial;

        /// <summary>
        /// Toggled by the title-screen Back counter once it exceeds 3. Each renderer needs a
        /// ParticleSystem component on the same object.
        /// </summary>
        public Renderer[] mustaches;

        /// <summary>
        /// Title background. Update plays BGFFEIntro and then BGIntro on first startup, and
        /// TitleScreenTick cross-fades to the looping BGwave whenever none of the three clips is
        /// playing.
        /// </summary>
        public Animation background;

        /// <summary>
        /// controlBar1 and controlBar2 fade in and out between the title and the main menu.
        /// sidesLeft and sidesRight are the map-screen side panels, opened after the map-side
        /// delay.
        /// </summary>
        public Animation controlBar1,
            controlBar2,
            sidesLeft,
            sidesRight;

        /// <summary>
        /// Indexed by the integer value of a map's theme, one material per side panel.
        /// </summary>
        public Material[] sidesLeftMats, sideRightMats;

        /// <summary>
        /// Filled in Start with the credit lines joined by newlines; its own Animation scrolls it.
        /// </summary>
        public TextMesh CreditsText;

        /// <summary>
        /// IsPlayingAnything checks TitleScreenDarkener, so input waits for it; it does not check
        /// Back or Reset, so their clips never block input.
        /// </summary>
        public Animation TitleScreenDarkener,
            Back,
            Reset;

        /// <summary>
        /// Emptied, together with the button renderer being hidden, when the title is left, and
        /// restored with the text PRESS on return.
        /// </summary>
        public TextMesh PressXText;

        public Renderer CrossButton;

        public Animation MainMenu;

        /// <summary>
        /// Main menu cursor, tweened 0.3 units in local y per step. The wrap moves set y directly
        /// to 0.3 (top) or -0.3 (bottom), so the three rows sit at 0.3, 0 and -0.3.
        /// </summary>
        public Transform MainMenuSelector;

        public Animation CharGroup,
            ChooseChar,
            SelectButton;

        /// <summary>
        /// One portrait renderer per player slot. Its material is swapped to the chosen roster
        /// entry's Unselected material, its Animation plays on lock and unlock, and the
        /// ParticleSystem on child 0 of its child 0 runs while the slot is locked.
        /// </summary>
        public Renderer[] PChars;

        public GameObject ShinePrefab;

        /// <summary>
        /// StartMatch is the prompt shown while two or more slots are locked. IsPlayingAnything
        /// checks MapScreenMap, so map-screen input waits for its open and close clips.
        /// </summary>
        public Animation StartMatch,
            MapScreenMap;

        /// <summary>
        /// Map cursor, tweened onto each map point with z forced to -5.65. It is active only while
        /// the map screen is open.
        /// </summary>
        public Transform MapPointer;

        /// <summary>
        /// Thumbnail strip animation. Its ChangeMapLeft clip is played in reverse for a right move
        /// and forward for a left move.
        /// </summary>
        public Animation MapThumbnails;

        public TextMesh MapGameTypeName;

        /// <summary>
        /// Played by the 900 transition; Update loads the selected scene as soon as this clip stops
        /// playing.
        /// </summary>
        public Animation TransitionDarkener;

        /// <summary>
        /// The three main menu labels, indexed like selectorPos. The selected label is lerped to
        /// white at x 0.3 and the label just left to translucent grey at x 0.
        /// </summary>
        public TextMesh[] mainMenu;

        /// <summary>
        /// Options rows and their value labels. Rows 0 to 2 hold the audio levels, row 3 the
        /// tutorial toggle, and row 4 opens the gameplay sub-screen. Both arrays need at least as
        /// many entries as OptionsSelectorPos, since the cursor index addresses them directly.
        /// </summary>
        public TextMesh[]
            optionsMenu,
            optionsMenuValues;
        public Animation Options;
        public GameObject OptionsSelector;

        /// <summary>
        /// Gameplay sub-screen (menu code 101). Rows 0 to 4 are multipliers and row 5 is the
        /// flipped toggle; the last entry of gameOptionsSelectorPos opens the score sub-screen.
        /// Each value object must carry a TextMesh, since every write goes through GetComponent.
        /// </summary>
        public Animation gameOptions;
        public GameObject gameOptionsSelector;
        /// <summary>
        /// Cursor targets for the gameplay rows; the length of this array sets how many rows
        /// navigation cycles through and which row is the sub-screen link.
        /// </summary>
        public Transform[] gameOptionsSelectorPos;
        public TextMesh[] gameOptionsMenu;
        public GameObject[] gameOptionsMenuValues;

        /// <summary>
        /// Score sub-screen (menu code 102), with one row per game-mode score target in the order
        /// of gameModeOptionsValues.
        /// </summary>
        public Animation gameModeOptions;
        public GameObject gameModeOptionsSelector;
        public Transform[] gameModeOptionsSelectorPos;
        public TextMesh[] gameModeOptionsMenu;
        /// <summary>
        /// Score labels; Start and ResetOptionValues write them as plain integers.
        /// </summary>
        public TextMesh[] gameModeOptionsMenuValues;

        /// <summary>
        /// Cursor targets for the options rows. The length of this array sets how many rows
        /// navigation cycles through before wrapping.
        /// </summary>
        public Transform[] OptionsSelectorPos;

        /// <summary>
        /// Labels rewritten when an audio level changes on the options screen; Start and
        /// ResetOptionValues write optionsMenuValues instead.
        /// </summary>
        public TextMesh[] OptionsAudio;

        /// <summary>
        /// Icons for the map screen: 0 for Deathmatch, 1 for HeadHunter, 2 for KOTH, and 3 shared
        /// by TDM and Soccer.
        /// </summary>
        public Material[] GameTypeIcons;

        /// <summary>
        /// Shared menu sounds, played by role (0 step, 1 confirm, 2 back).
        /// </summary>
        public AudioSource[] soundEffects;

        public Animation SelectUser;

        /// <summary>
        /// Shown on character select while fewer than two slots are locked; its first child carries
        /// the same text as a shadow.
        /// </summary>
        public TextMesh TwoPlayerReq;

        /// <summary>
        /// Delay in seconds that Update counts down, once isIntro is set, before it starts the
        /// BGFFEIntro clip; 0.3 by default.
        /// </summary>
        public float NVIDIATimer = 0.3f;

        /// <summary>
        /// Set by Update when BGFFEIntro starts, so the countdown runs once and the BGIntro
        /// hand-off can follow.
        /// </summary>
        public bool NVIDIAIntroDone = false;

    }

    /// <summary>
    /// Single serialised instance, so all of these references are assigned in the inspector.
    /// </summary>
    public Animated animated = new Animated();

    /// <summary>
    /// Renderer slots for the map carousel. Which map each slot shows depends on the direction of
    /// the last move; see the map-screen ticks.
    /// </summary>
    [System.Serializable]
    public class MapThumbnails
    {
        public Renderer LeftMap, LeftMap2, RightMap, SelectedMap;

        public TextMesh MapName;

        /// <summary>
        /// Game-type icon renderer. Its Animation plays GameTypeswitch to close and
        /// GameTypeswitchBack to reopen.
        /// </summary>
        public Renderer GameType;

    }


    /// <summary>
    /// Maps offered on the map screen. Each entry supplies its name, thumbnail, game type, theme,
    /// map point and scene to load. Start indexes entry 0 directly, so at least one map is
    /// required.
    /// </summary>
    public Map[] maps;

    /// <summary>
    /// Credit lines, joined in Start with a newline after each one.
    /// </summary>
    public string[] credits;

    /// <summary>
    /// Starting audio levels. Before each change, the options ticks assign Global.audioValues to
    /// this field and then edit and pass on that array.
    /// </summary>
    float[] audioOptionsValues = { 0.9f, 0.6f, 0.75f };
    /// <summary>
    /// Gameplay multipliers in the order jump height, dash length, dash cooldown, block bash,
    /// gravity. LoadGameModVals overwrites them from Global and SetGameMods sends them back. A
    /// value of 1.00 is shown as 100%.
    /// </summary>
    float[] gameOptionsValues = { 1.00f, 1.00f, 1.00f, 1.00f, 1.00f };
    /// <summary>
    /// Score to win for crystal hunt, KOTH, deathmatch, TDM and soccer, loaded from Global.
    /// </summary>
    int[] gameModeOptionsValues = { 20, 3, 10, 5, 15 };

    /// <summary>
    /// Last selector move per slot: 0 for one step down, 1 for a wrap to the first row, 2 for one
    /// step up, 3 for a wrap to the last row. The highlight lerps read it to know which row to dim.
    /// Value changes set -1, which matches no case, so no row is re-highlighted. The main menu uses
    /// only entry 0.
    /// </summary>
    int[] moveID = { -1, -1, -1, -1 };

    /// <summary>
    /// loadingMap stops menu input in Update and makes Update load the selected scene once the
    /// transition darkener finishes. gameFlipped is the local copy of the flipped toggle that
    /// SetGameMods sends to Global.
    /// </summary>
    bool released = true,
        loadingMap = false,
        gameFlipped = false;
    /// <summary>
    /// Cursor row shared by the options screen and both sub-screens. The back-out handlers set it
    /// to the row the cursor returns to: 0 when leaving options, 4 when backing out of gameplay
    /// options, and the last gameplay row when backing out of scores.
    /// </summary>
    int optionsSelectorPos = 0;

    /// <summary>
    /// Found by name in Start. The options ticks pass the audio levels to its EditValues after
    /// every change, and ResetOptionValues does the same after a reset.
    /// </summary>
    AudioManipulator manipulator;

    bool editToggle = false;
    bool editMode;
    int editCurrentIndex = 0;

    private List<uint> disconnectedControllers = new List<uint>();

    /// <summary>
    /// Restores persisted settings, fills every label, builds the map and credits data, and chooses
    /// between the first-startup intro and the plain title screen.
    /// </summary>
    void Start()
    {     
        // Tweens, WaitForSeconds and the Time.deltaTime timers in this menu all run on scaled
        // time, so a scale left at 0 by a previous scene would freeze the menu.
        Time.timeScale = 1;
        // The detach handler reads androidMenuController, which is assigned only at the end of
        // Start.
        InputManager.OnDeviceDetached += InputManager_OnDeviceDetached;
        
        // Update clears Global.firstStartup once the intro clips finish, so this branch runs on
        // the first menu load only; later loads go straight to the title loop.
        if(Global.firstStartup)
        {
            // Any exception while filling Global.mapNames is only logged, and Start carries on
            // with the rest of its setup.
            try
            {
                // One name per map, in the same order as maps, so a map index is also an index
                // into Global.mapNames.
                Global.mapNames = new string[maps.Length];
                for (int i = 0; i < maps.Length; i++)
                {
                    Global.mapNames[i] = maps[i].name;
                }
            }
            catch
            {
                Debug.Log("From C#: The error occoured at Assigning the names of the maps");
            }

            // A new identifier is requested from Global only on the first menu load.
            Global.GenerateNewGuid();

            // Cleared so that Update runs the delay countdown and then starts BGFFEIntro.
            animated.NVIDIAIntroDone = false;            

            // Unity's full-screen movie player. FullScreenMovieControlMode.Hidden shows no
            // playback controls, and Fill scales the video to cover the screen.
            Handheld.PlayFullScreenMovie("TWIMTBP_2015.mp4", Color.black, FullScreenMovieControlMode.Hidden, FullScreenMovieScalingMode.Fill);

            // Turns on the intro sequence that Update drives.
            isIntro = true;
        }
        else
        {            
            // On later loads, the press prompt, fade-in and menu music start at once instead of
            // after the intro clips.
            animated.PressXText.GetComponent<Animation>().Play("PressA");
            animated.CrossButton.GetComponent<Animation>().Play("PressA");
            transform.FindChild("fade").GetComponent<Animation>().Play("FadeIn");
            GameObject.Find("MenuMusic").GetComponent<AudioSource>().Play();
        }

        // Carousel layout around currentMapPos, with wrap-around at both ends. With five maps and
        // currentMapPos 0: SelectedMap shows map 0, RightMap shows map 1, LeftMap shows map 4, and
        // leftMap2Pos is 4, so LeftMap2 shows map 3.
        mapThumbnails.MapName.text = maps[currentMapPos].name;

        mapThumbnails.SelectedMap.material = maps[currentMapPos].Thumbnail;
        mapThumbnails.RightMap.material = maps[currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1].Thumbnail;
        mapThumbnails.LeftMap.material = maps[currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1].Thumbnail;
        int leftMap2Pos = currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1;
        mapThumbnails.LeftMap2.material = maps[leftMap2Pos <= 0 ? maps.Length - 1 : leftMap2Pos - 1].Thumbnail;

        // Icon for the current map's game type. Soccer reuses icon 3 with TDM, and a type not
        // listed here leaves the icon material as it is.
        if (maps[currentMapPos].gameType == WinState.GameType.Deathmatch)
        {
            mapThumbnails.GameType.material = animated.GameTypeIcons[0];
        }
        else if (maps[currentMapPos].gameType == WinState.GameType.HeadHunter)
        {
            mapThumbnails.GameType.material = animated.GameTypeIcons[1];
        }
        else if (maps[currentMapPos].gameType == WinState.GameType.KOTH)
        {
            mapThumbnails.GameType.material = animated.GameTypeIcons[2];
        }
        else if (maps[currentMapPos].gameType == WinState.GameType.TDM)
        {
            mapThumbnails.GameType.material = animated.GameTypeIcons[3];
        }
        else if (maps[currentMapPos].gameType == WinState.GameType.Soccer)
        {
            mapThumbnails.GameType.material = animated.GameTypeIcons[3];
        }

        // Persisted audio levels, with these defaults when no key exists: master 0.9, music 0.75,
        // effects 0.5.
        Global.audioValues[0] = PlayerPrefs.GetFloat("AudioMaster", 0.9f);
        Global.audioValues[1] = PlayerPrefs.GetFloat("AudioMusic", 0.75f);
        Global.audioValues[2] = PlayerPrefs.GetFloat("AudioSFX", 0.5f);

        // Booleans are stored as strings. Any stored value other than "false" reads as true, and a
        // missing key reads as true.
        Global.showTut = PlayerPrefs.GetString("ShowTut", "true") == "false" ? false : true;

        // Gameplay multipliers default to 1.0 (shown as 100%). Flipped follows the same string
        // rule as ShowTut but defaults to false.
        Global.gameMods.jumpHeight = PlayerPrefs.GetFloat("JumpHeight", 1.0f);
        Global.gameMods.dashLength = PlayerPrefs.GetFloat("DashLength", 1.0f);
        Global.gameMods.dashCD = PlayerPrefs.GetFloat("DashCD", 1.0f);
        Global.gameMods.blockBash = PlayerPrefs.GetFloat("BlockBash", 1.0f);
        Global.gameMods.gravity = PlayerPrefs.GetFloat("Gravity", 1.0f);
        Global.gameMods.flipped = PlayerPrefs.GetString("Flipped", "false") == "false" ? false : true;

        // Score targets, with defaults equal to the values in the gameModeOptionsValues
        // initializer.
        Global.gameMods.CHScoreTW = PlayerPrefs.GetInt("CHScore", 20);
        Global.gameMods.KOTHScoreTW = PlayerPrefs.GetInt("KOTHScore", 3);
        Global.gameMods.DMScoreTW = PlayerPrefs.GetInt("DMScore", 10);
        Global.gameMods.TDMScoreTW = PlayerPrefs.GetInt("TDMScore", 5);
        Global.gameMods.SOCScoreTW = PlayerPrefs.GetInt("SOCScore", 15);

        PlayerPrefs.Save();

        // Copies Global into the local arrays first and then hands them back through
        // Global.SetGameMods, so the values pass through that setter before the labels are drawn
        // from Global.
        LoadGameModVals();
        SetGameMods();

        // Levels are shown as rounded percentages, so 0.9 becomes "90%" and 0.75 becomes "75%".
        animated.optionsMenuValues[0].text = "" + Mathf.RoundToInt(Global.audioValues[0] * 100) + "%";
        animated.optionsMenuValues[1].text = "" + Mathf.RoundToInt(Global.audioValues[1] * 100) + "%";
        animated.optionsMenuValues[2].text = "" + Mathf.RoundToInt(Global.audioValues[2] * 100) + "%";
        animated.optionsMenuValues[3].text = Global.showTut ? "ON" : "OFF";

        // gameOptionsMenuValues holds GameObjects, so each label is reached through its TextMesh.
        // Row 5 shows the flipped toggle as ON or OFF.
        animated.gameOptionsMenuValues[0].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.jumpHeight * 100) + "%";
        animated.gameOptionsMenuValues[1].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.dashLength * 100) + "%";
        animated.gameOptionsMenuValues[2].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.dashCD * 100) + "%";
        animated.gameOptionsMenuValues[3].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.blockBash * 100) + "%";
        animated.gameOptionsMenuValues[4].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.gravity * 100) + "%";
        animated.gameOptionsMenuValues[5].GetComponent<TextMesh>().text = Global.gameMods.flipped ? "ON" : "OFF";

        // Score targets are shown as plain integers, with no percent sign.
        animated.gameModeOptionsMenuValues[0].text = "" + Global.gameMods.CHScoreTW;
        animated.gameModeOptionsMenuValues[1].text = "" + Global.gameMods.KOTHScoreTW;
        animated.gameModeOptionsMenuValues[2].text = "" + Global.gameMods.DMScoreTW;
        animated.gameModeOptionsMenuValues[3].text = "" + Global.gameMods.TDMScoreTW;
        animated.gameModeOptionsMenuValues[4].text = "" + Global.gameMods.SOCScoreTW;

        // Requires a scene object named AudioManipulator that carries this component.
        manipulator = GameObject.Find("AudioManipulator").GetComponent<AudioManipulator>();

        // Joins the credit lines with a newline after each one, including the last. An empty
        // credits array leaves the credits text empty.
        string creditss = string.Empty;
        for (int i = 0; i < credits.Length; i++)
        {
            creditss += credits[i];
            creditss += "\n";
        }
        animated.CreditsText.text = creditss;

        // mapPoints mirrors maps index for index, so the pointer and the carousel share
        // currentMapPos.
        mapPoints = new GameObject[maps.Length];
        for (int i = 0; i < maps.Length; i++)
        {
            mapPoints[i] = maps[i].MapPoint.gameObject;
        }

        // Puts the pointer on the first map point at z -5.65, the same depth every later pointer
        // move uses.
        Vector3 vek3 = mapPoints[0].transform.position;
        vek3.z = -5.65f;
        animated.MapPointer.localPosition = vek3;

        // No slot is locked yet on a fresh menu, so every portrait shows the roster entry at
        // selectorsPos[i], which starts at 0.
        for (int i = 0; i < 4; i++)
        {
            if (!pCharsLocked[i])
            {
                animated.PChars[i].material = PChars[selectorsPos[i]].Unselected;
            }
        }

        // When a new map is requested, the menu skips the title and opens the map screen through
        // the 20-to-3 branch of Transition. That branch restores the choosing device from Global.
        if (Global.playNewMap)
        {
            Transition(20, 3);
        }

        // Blanks all four player tag labels and their shadows.
        AssignGamerTags();

        // Created last, with this menu passed in. Update calls its Tick every frame, and the
        // detach handler reads its Controllers list.
        androidMenuController = new AndroidMenuController(this);
    }

    AndroidMenuController androidMenuController;

    /// <summary>
    /// Reacts only to devices in the controller list. On character select, if the leaving device's
    /// slot is locked, it unlocks that slot with the same steps as a B-press unlock, which keeps
    /// lockedAmount equal to the number of locked slots. The device is then dropped from the list
    /// on every screen. The slot is the playerIndex that the device-based character tick wrote onto
    /// the device.
    /// </summary>
    private void InputManager_OnDeviceDetached(InputDevice obj)
    {
        if (androidMenuController.Controllers.Contains(obj))
        {
            Debug.Log("Controller disconnected!");

            // On every other screen the slot's lock flag is left as it is, and only the device is
            // removed.
            if (menuIndex == 2 && pCharsLocked[obj.playerIndex])
            {
                pCharsLocked[obj.playerIndex] = false;
                lockedAmount--;
                animated.PChars[obj.playerIndex].material = PChars[selectorsPos[obj.playerIndex]].Unselected;
                animated.PChars[obj.playerIndex].GetComponent<Animation>().Play();
                animated.PChars[obj.playerIndex].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Stop();
                animated.PChars[obj.playerIndex].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Clear();
            }

            androidMenuController.Controllers.Remove(obj);
        }

    }

    /// <summary>
    /// Finds the four tag objects named Player1 to Player4 with a fixed suffix, then empties each
    /// label and its shadow child.
    /// </summary>
    void AssignGamerTags()
    {
        for (int i = 0; i < 4; i++)
        {
            var playerGT = GameObject.Find("Player" + (i + 1) + "XboxGamerTag");
            playerGT.GetComponent<TextMesh>().text = string.Empty;
            playerGT.transform.FindChild("shadow").GetComponent<TextMesh>().text = string.Empty;
        }
    }

    /// <summary>
    /// Lets outside code stop map confirmation from starting a load. Nothing in this class sets
    /// playEnabled back to true.
    /// </summary>
    public void DisablePlay()
    {
        playEnabled = false;
    }

    /// <summary>
    /// True if any entry is set. It answers whether any of the four players pressed a button or is
    /// locked in.
    /// </summary>
    bool buttonPressed(bool[] whatButton)
    {
        foreach (bool item in whatButton)
        {
            if (item)
                return true;
        }

        return false;
    }

    /// <summary>
    /// Reports the lowest slot whose entry is set; for example {false, true, true, false} gives
    /// whoPressed 1. With no entry set it returns false and whoPressed 0, so whoPressed has meaning
    /// only when the call returns true.
    /// </summary>
    bool buttonPressed(bool[] whatButton, out int whoPressed)
    {
        for (int i = 0; i < whatButton.Length; i++)
        {
            if (whatButton[i])
            {
                whoPressed = i;
                return true;
            }
        }

        whoPressed = 0;
        return false;
    }

    /// <summary>
    /// Input gate. Most actions are ignored while any of these clips plays, so a press during a
    /// screen change cannot start a second transition. The Options, Back, Reset, StartMatch,
    /// thumbnail and side-panel clips are not checked.
    /// </summary>
    bool IsPlayingAnything()
    {
        if (animated.TitleScreenDarkener.isPlaying)
            return true;
        if (animated.MainMenu.isPlaying)
            return true;
        if (animated.CharGroup.isPlaying)
            return true;
        // All four portrait clips count, so one player's lock or unlock animation holds off every
        // player's lock and unlock until it ends.
        if (animated.PChars[0].GetComponent<Animation>().isPlaying
            || animated.PChars[1].GetComponent<Animation>().isPlaying
            || animated.PChars[2].GetComponent<Animation>().isPlaying
            || animated.PChars[3].GetComponent<Animation>().isPlaying)
            return true;
        if (animated.MapScreenMap.isPlaying)
            return true;
        if (animated.gameOptions.isPlaying || animated.gameModeOptions.isPlaying)
            return true;
        if (animated.gameModeTutorial.isPlaying)
            return true;

        return false;
    }



    /// <summary>
    /// Called after Global.ResetGameMods and Global.ResetAudioOptions. It reloads the local arrays
    /// from Global, pushes them back, gives the audio levels to the manipulator, redraws every
    /// label and saves all settings, so the reset survives a restart.
    /// </summary>
    void ResetOptionValues()
    {
        // Order matters here: the local arrays are refreshed before SetGameMods runs, so Global
        // receives the reset values rather than the last edits.
        LoadGameModVals();
        SetGameMods();
        // Applies the reset audio levels at once rather than waiting for the next stick move.
        manipulator.EditValues(Global.audioValues);

        animated.optionsMenuValues[0].text = "" + Mathf.RoundToInt(Global.audioValues[0] * 100) + "%";
        animated.optionsMenuValues[1].text = "" + Mathf.RoundToInt(Global.audioValues[1] * 100) + "%";
        animated.optionsMenuValues[2].text = "" + Mathf.RoundToInt(Global.audioValues[2] * 100) + "%";
        animated.optionsMenuValues[3].text = Global.showTut ? "ON" : "OFF";

        animated.gameOptionsMenuValues[0].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.jumpHeight * 100) + "%";
        animated.gameOptionsMenuValues[1].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.dashLength * 100) + "%";
        animated.gameOptionsMenuValues[2].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.dashCD * 100) + "%";
        animated.gameOptionsMenuValues[3].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.blockBash * 100) + "%";
        animated.gameOptionsMenuValues[4].GetComponent<TextMesh>().text = "" + Mathf.RoundToInt(Global.gameMods.gravity * 100) + "%";
        animated.gameOptionsMenuValues[5].GetComponent<TextMesh>().text = Global.gameMods.flipped ? "ON" : "OFF";

        animated.gameModeOptionsMenuValues[0].text = "" + Global.gameMods.CHScoreTW;
        animated.gameModeOptionsMenuValues[1].text = "" + Global.gameMods.KOTHScoreTW;
        animated.gameModeOptionsMenuValues[2].text = "" + Global.gameMods.DMScoreTW;
        animated.gameModeOptionsMenuValues[3].text = "" + Global.gameMods.TDMScoreTW;
        animated.gameModeOptionsMenuValues[4].text = "" + Global.gameMods.SOCScoreTW;

        // Same keys and formats that Start reads, with booleans written as "true" or "false".
        PlayerPrefs.SetFloat("AudioMaster", Global.audioValues[0]);
        PlayerPrefs.SetFloat("AudioMusic", Global.audioValues[1]);
        PlayerPrefs.SetFloat("AudioSFX", Global.audioValues[2]);

        PlayerPrefs.SetString("ShowTut", Global.showTut ? "true" : "false");

        PlayerPrefs.SetFloat("JumpHeight", Global.gameMods.jumpHeight);
        PlayerPrefs.SetFloat("DashLength", Global.gameMods.dashLength);
        PlayerPrefs.SetFloat("DashCD", Global.gameMods.dashCD);
        PlayerPrefs.SetFloat("BlockBash", Global.gameMods.blockBash);
        PlayerPrefs.SetFloat("Gravity", Global.gameMods.gravity);
        PlayerPrefs.SetString("Flipped", Global.gameMods.flipped ? "true" : "false");

        PlayerPrefs.SetInt("CHScore", Global.gameMods.CHScoreTW);
        PlayerPrefs.SetInt("KOTHScore", Global.gameMods.KOTHScoreTW);
        PlayerPrefs.SetInt("DMScore", Global.gameMods.DMScoreTW);
        PlayerPrefs.SetInt("TDMScore", Global.gameMods.TDMScoreTW);
        PlayerPrefs.SetInt("SOCScore", Global.gameMods.SOCScoreTW);

        PlayerPrefs.Save();
    }

    /// <summary>
    /// Maps a 1-based player number and a button name to Unity's legacy joystick key code: A, B, X
    /// and Y go to buttons 0 to 3, LB to 4, RB to 5, and START to 7. For example, PlayerInput(2,
    /// "RB") gives Joystick2Button5. A player outside 1 to 4 breaks out of the inner switch and
    /// reaches the final throw, and so does an unknown button name.
    /// </summary>
    KeyCode PlayerInput(int playerIndex, string whatButton)
    {
        switch (whatButton)
        {

            case "A":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button0;
                    case 2:
                        return KeyCode.Joystick2Button0;
                    case 3:
                        return KeyCode.Joystick3Button0;
                    case 4:
                        return KeyCode.Joystick4Button0;
                }; break;



            case "B":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button1;
                    case 2:
                        return KeyCode.Joystick2Button1;
                    case 3:
                        return KeyCode.Joystick3Button1;
                    case 4:
                        return KeyCode.Joystick4Button1;
                }; break;



            case "X":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button2;
                    case 2:
                        return KeyCode.Joystick2Button2;
                    case 3:
                        return KeyCode.Joystick3Button2;
                    case 4:
                        return KeyCode.Joystick4Button2;
                }; break;



            case "Y":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button3;
                    case 2:
                        return KeyCode.Joystick2Button3;
                    case 3:
                        return KeyCode.Joystick3Button3;
                    case 4:
                        return KeyCode.Joystick4Button3;
                }; break;


            case "RB":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button5;
                    case 2:
                        return KeyCode.Joystick2Button5;
                    case 3:
                        return KeyCode.Joystick3Button5;
                    case 4:
                        return KeyCode.Joystick4Button5;
                }; break;


            case "LB":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button4;
                    case 2:
                        return KeyCode.Joystick2Button4;
                    case 3:
                        return KeyCode.Joystick3Button4;
                    case 4:
                        return KeyCode.Joystick4Button4;
                }; break;

            case "START":
                switch (playerIndex)
                {
                    case 1:
                        return KeyCode.Joystick1Button7;
                    case 2:
                        return KeyCode.Joystick2Button7;
                    case 3:
                        return KeyCode.Joystick3Button7;
                    case 4:
                        return KeyCode.Joystick4Button7;
                }; break;
            case "BACK":
                // BACK always throws, whatever the player number.
                throw new System.Exception("BACK button is not supported. Eff you Unity");
        }

        throw new System.Exception("Either the player index or the given button is invalid");
    }

    /// <summary>
    /// Always reports signed in, so the lock-in check in the array-based character tick never
    /// blocks.
    /// </summary>
    bool CheckIfSignedIn(int playerNumber)
    {
        return true;
    }

    void UpdateControls()
    {

    }

    /// <summary>
    /// Steps back one screen by calling Transition(menuIndex, menuIndex - 1), which does nothing
    /// for pairs it does not handle. From 1 it returns to the title and from 2 to the main menu.
    /// Credits (20) and options (40) give 19 and 39, which match no pair, so those screens are left
    /// through their own ticks.
    /// </summary>
    public void Back()
    {
        if (menuIndex == 0)
        {
            // Counted before the checks below, so every title-screen press counts, even while
            // clips play.
            mustacheEaster++;

            if (mustacheEaster > 3)
            {
                foreach (Renderer mustache in animated.mustaches)
                {
                    mustache.enabled = !mustache.enabled;
                    mustache.GetComponent<ParticleSystem>().Play();
                }
            }
        }

        // Acts only when no slot is locked, nothing blocking plays, and the menu is not on an
        // options sub-screen. On character select this means every player must unlock before Back
        // can leave it.
        if (!buttonPressed(pCharsLocked) && !IsPlayingAnything() && menuIndex != 102 && menuIndex != 101)
        {
            animated.soundEffects[2].Play();
            Transition(menuIndex, menuIndex - 1);
        }

        // On the map screen players are normally locked, so the first check fails, and this check
        // lets Back return to character select unless the tutorial overlay is up. If the first
        // check has already run Transition(3, 2), menuIndex is now 2 and this check is skipped.
        if (menuIndex == 3 && !IsPlayingAnything() && !gameModeTutshow)
        {
            animated.soundEffects[2].Play();
            Transition(menuIndex, menuIndex - 1);
        }
    }

    /// <summary>
    /// Title screen. Start opens the main menu once no blocking clip plays. The second check starts
    /// the looping BGwave and the press prompt as soon as none of the three background clips is
    /// playing, which is how the title loop follows the first-startup intro.
    /// </summary>
    public void TitleScreenTick(bool startbutton)
    {
        if (startbutton && !IsPlayingAnything())
        {
            Transition(menuIndex, menuIndex + 1);
        }

        if (!animated.background.IsPlaying("BGwave") && !animated.background.IsPlaying("BGIntro") && !animated.background.IsPlaying("BGFFEIntro"))
        {
            animated.background.CrossFade("BGwave");
            animated.PressXText.GetComponent<Animation>().Play("PressA");
            animated.CrossButton.GetComponent<Animation>().Play("PressA");
        }
    }

    /// <summary>
    /// Main menu for the device-based flow. The cursor and highlight use moved[0] and moveID[0]
    /// whichever player moves, and the tween's completion calls OnMoveComplete(0) after 0.2 seconds
    /// to allow the next step. Confirming options also records the device and gives it this slot as
    /// menuID, so only that player drives the options screens.
    /// </summary>
    public void StartScreenTick(float stick, bool action1, InputDevice who, int playerIndex)
    {
        // While a step is in flight (moved[0] set), the stick is ignored and the else branch
        // animates the label highlight instead.
        if (!buttonPressed(moved)) //Moving
        {
            // A stick pushed down (below -0.3) moves to the next item and lowers the cursor 0.3
            // units; from item 2 it wraps to 0 and puts the cursor at y 0.3. Starting from item 1,
            // selectorPos becomes 2, moveID 0, and the cursor goes from y 0 to -0.3.
            if (stick < -0.3f)
            {
                if (selectorPos >= 0 && selectorPos != 2)
                {
                    selectorPos += 1;
                    moveID[0] = 0;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = newPos.y - 0.3f;

                    // oncompleteparams 0 makes the completion callback clear moved[0], which
                    // unlocks the next main menu step.
                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }
                else if (selectorPos >= 2)
                {
                    selectorPos = 0;
                    moveID[0] = 1;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = 0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }

                // The step sound plays once per accepted push, whichever branch ran.
                animated.soundEffects[0].Play();
            }
            else if (stick > 0.3f)
            {
                // Pushing up mirrors the down move: back one item and up 0.3 units, or from item 0
                // a wrap to item 2 with the cursor at y -0.3 and moveID 3.
                if (selectorPos <= 2 && selectorPos != 0)
                {
                    selectorPos -= 1;
                    moveID[0] = 2;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = newPos.y + 0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }
                else if (selectorPos <= 0)
                {
                    selectorPos = 2;
                    moveID[0] = 3;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = -0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }

                animated.soundEffects[0].Play();
            }
        }
        else
        {
            // The lerp factor grows by 1.5 per second and OnMoveComplete resets it to 0, so each
            // step's fade starts afresh. Each frame the new item moves toward white at x 0.3 and
            // the item just left toward translucent grey at x 0. moveID says which item was left:
            // the one above (0), item 2 after a wrap to the top (1), the one below (2), or item 0
            // after a wrap to the bottom (3).
            mainMenuTextTimer += Time.deltaTime * 1.5f;
            switch (moveID[0])
            {
                // Logs any moveID[0] value other than the four step codes, including the -1 that
                // the options ticks can leave in slot 0.
                default:
                    Debug.LogError("The moveID fucked up. This shouldnt happen at all");
                    Debug.Log(moveID[0]);
                    break;
                case 0:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[selectorPos - 1].color = Color.Lerp(animated.mainMenu[selectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[selectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos - 1].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[selectorPos - 1].transform.localPosition.y, 0);
                    break;
                case 1:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[2].color = Color.Lerp(animated.mainMenu[2].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[2].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[2].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[2].transform.localPosition.y, 0);
                    break;
                case 2:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[selectorPos + 1].color = Color.Lerp(animated.mainMenu[selectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[selectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos + 1].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[selectorPos + 1].transform.localPosition.y, 0);
                    break;
                case 3:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[0].color = Color.Lerp(animated.mainMenu[0].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[0].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[0].transform.localPosition.y, 0);
                    break;
            }
        }

        // Confirm acts only when no blocking clip plays, and selectorPos picks the screen: 0
        // character select, 1 options, 2 credits.
        if (action1 && !IsPlayingAnything())
        {
            if (selectorPos == 0)
            {
                Transition(menuIndex, 2); //Character Screen
            }
            else if (selectorPos == 1)
            {
                // The options, gameplay and score ticks compare each call's slot with this menuID,
                // so the device that confirms here owns navigation there.
                playerThatPressedOptions2 = who;
                playerThatPressedOptions2.menuID = playerIndex;
                Transition(menuIndex, 40);//Options Screen
            }
            else if (selectorPos == 2)
            {
                Transition(menuIndex, 20); //Credits
            }
        }
    }

    /// <summary>
    /// Same main menu logic for the array-based flow, except that the options player is recorded as
    /// a slot index in playerThatPressedOptions instead of as a device.
    /// </summary>
    public void StartScreenTick(float stick, bool action1, int who)
    {
        if (!buttonPressed(moved)) //Moving
        {
            // Same step and wrap rules as the device overload: down adds one row, and a push from
            // row 2 wraps the cursor to y 0.3.
            if (stick < -0.3f)
            {
                if (selectorPos >= 0 && selectorPos != 2)
                {
                    selectorPos += 1;
                    moveID[0] = 0;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = newPos.y - 0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }
                else if (selectorPos >= 2)
                {
                    selectorPos = 0;
                    moveID[0] = 1;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = 0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }

                animated.soundEffects[0].Play();
            }
            else if (stick > 0.3f)
            {
                if (selectorPos <= 2 && selectorPos != 0)
                {
                    selectorPos -= 1;
                    moveID[0] = 2;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = newPos.y + 0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }
                else if (selectorPos <= 0)
                {
                    selectorPos = 2;
                    moveID[0] = 3;
                    moved[0] = true;

                    Vector3 newPos = animated.MainMenuSelector.localPosition;
                    newPos.y = -0.3f;

                    iTween.MoveTo(animated.MainMenuSelector.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", 0));
                }

                animated.soundEffects[0].Play();
            }
        }
        else
        {
            // Same highlight fade as the device overload, driven by moveID[0].
            mainMenuTextTimer += Time.deltaTime * 1.5f;
            switch (moveID[0])
            {
                default:
                    Debug.LogError("The moveID fucked up. This shouldnt happen at all");
                    Debug.Log(moveID[0]);
                    break;
                case 0:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[selectorPos - 1].color = Color.Lerp(animated.mainMenu[selectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[selectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos - 1].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[selectorPos - 1].transform.localPosition.y, 0);
                    break;
                case 1:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[2].color = Color.Lerp(animated.mainMenu[2].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[2].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[2].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[2].transform.localPosition.y, 0);
                    break;
                case 2:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[selectorPos + 1].color = Color.Lerp(animated.mainMenu[selectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[selectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos + 1].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[selectorPos + 1].transform.localPosition.y, 0);
                    break;
                case 3:
                    animated.mainMenu[selectorPos].color = Color.Lerp(animated.mainMenu[selectorPos].color, new Color(1, 1, 1, 1), mainMenuTextTimer);
                    animated.mainMenu[selectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[selectorPos].transform.localPosition.x, .3f, mainMenuTextTimer), animated.mainMenu[selectorPos].transform.localPosition.y, 0);

                    animated.mainMenu[0].color = Color.Lerp(animated.mainMenu[0].color, new Color(.4f, .4f, .4f, .6f), mainMenuTextTimer);
                    animated.mainMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.mainMenu[0].transform.localPosition.x, 0, mainMenuTextTimer), animated.mainMenu[0].transform.localPosition.y, 0);
                    break;
            }
        }

        if (action1 && !IsPlayingAnything())
        {
            if (selectorPos == 0)
            {
                Transition(menuIndex, 2); //Character Screen
            }
            else if (selectorPos == 1)
            {
                // Only this slot's stick, cross and circle drive the options screens in the
                // array-based flow.
                playerThatPressedOptions = who;
                Transition(menuIndex, 40);//Options Screen
            }
            else if (selectorPos == 2)
            {
                Transition(menuIndex, 20); //Credits
            }
        }
    }

    /// <summary>
    /// Character select for the array-based flow. It handles moving, locking and unlocking for all
    /// four slots, then shows or hides the Start Match prompt and accepts the start press that
    /// opens the map screen.
    /// </summary>
    public void CharacterSelectionRosterTick()
    {
        // The break after a move means at most one slot moves per frame: the lowest slot pushing
        // its stick acts, and the others act on later frames.
        for (int i = 0; i < 4; i++)
        {
            if (!moved[i] && !pCharsLocked[i])
            {
                // Moving left from 0 wraps to 3 and moving right from 3 wraps to 0, so roster
                // positions stay within 0 to 3.
                if (stickX[i] < -0.3f)
                {
                    if (selectorsPos[i] > 0)
                    {
                        selectorsPos[i] += -1;
                    }
                    else if (selectorsPos[i] <= 0)
                    {
                        selectorsPos[i] = 3;
                    }

                    animated.soundEffects[0].Play();

                    moved[i] = true;
                    // moved[i] blocks this slot's stick until the coroutine calls
                    // OnMoveComplete(i) 0.2 seconds later, so a held stick steps about five times
                    // per second.
                    StartCoroutine(OnMoveCompleteIE(i, 0.2f));

                    break;
                }
                else if (stickX[i] > 0.3f)
                {
                    if (selectorsPos[i] < 3)
                    {
                        selectorsPos[i] += 1;
                    }
                    else if (selectorsPos[i] >= 3)
                    {
                        selectorsPos[i] = 0;
                    }

                    animated.soundEffects[0].Play();

                    moved[i] = true;
                    StartCoroutine(OnMoveCompleteIE(i, 0.2f));

                    break;
                }
            }
        }

        // Lock and unlock are handled per slot, but only while nothing blocking plays. Lock and
        // unlock start portrait clips that IsPlayingAnything checks, so later slots wait for those
        // clips to end.
        for (int i = 0; i < 4; i++)
        {
            if (!IsPlayingAnything())
            {
                if (crossActive[i] && !pCharsLocked[i])
                {
                    if (CheckIfSignedIn(i))
                    {
                        // A roster entry already locked by another slot cannot be taken; the
                        // portrait shakes sideways by 0.3 units for 0.4 seconds instead.
                        if (!IsOccupiedChar(selectorsPos[i]))
                        {
                            // Locking plays the character's own sound, the shared lock sound at
                            // index 4, the portrait clip and the portrait particles, which keep
                            // running until the slot unlocks.
                            pCharsLocked[i] = true;
                            lockedAmount++;
                            animated.selectSounds[selectorsPos[i]].Play();
                            animated.selectSounds[4].Play();
                            animated.PChars[i].GetComponent<Animation>().Play();
                            animated.PChars[i].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Play();
                        }
                        else
                        {
                            iTween.ShakePosition(animated.PChars[i].gameObject, iTween.Hash("islocal", true, "amount", new Vector3(1, 0, 0) * 0.3f, "time", 0.4f));
                        }
                    }
                }
                else if (circleActive[i] && pCharsLocked[i])
                {
                    // Unlocking reverses the lock: the count goes down, the unselected material
                    // comes back, the portrait clip replays, and the particles are stopped and
                    // cleared.
                    pCharsLocked[i] = false;
                    lockedAmount--;
                    animated.PChars[i].material = PChars[selectorsPos[i]].Unselected;
                    animated.PChars[i].GetComponent<Animation>().Play();
                    animated.PChars[i].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Stop();
                    animated.PChars[i].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Clear();
                }

                // Unlocked portraits follow the slot's roster position every frame, so a stick
                // move shows at once.
                if (!pCharsLocked[i])
                {
                    animated.PChars[i].material = PChars[selectorsPos[i]].Unselected;
                }
            }
        }

        // With two or more slots locked the prompt opens once, and the lowest slot pressing start
        // becomes mapPlayer, the only slot that steers the map screen in this flow.
        if (lockedAmount >= 2)
        {
            if (!displayingStartMatch)
            {
                animated.StartMatch.Play("StartMatchOpen");
                displayingStartMatch = true;
            }

            int whoPressed = 0;
            if (buttonPressed(startButton, out whoPressed) && !IsPlayingAnything())
            {
                mapPlayer = whoPressed;
                Transition(menuIndex, 3);
            }
        }
        else
        {
            // With fewer than two slots locked the prompt closes once, for example after an
            // unlock.
            if (displayingStartMatch)
            {
                animated.StartMatch.Play("StartMatchClose");
                displayingStartMatch = false;
            }
        }
    }
    /// <summary>
    /// Character select for one device per call, with its slot given as playerIndex. Unlike the
    /// array overload there is no break, since each call handles a single slot.
    /// </summary>
    public void CharacterSelectionRosterTick(InputDevice player, int playerIndex, bool pressA, bool pressB, bool pressStart)
    {
        // Written on every call, so the detach handler always sees this device's current slot.
        player.playerIndex = playerIndex;

        // Same left and right wrap as the array overload, with a 0.2 second coroutine to release
        // this slot's moved flag.
        if (!moved[playerIndex] && !pCharsLocked[playerIndex])
        {
            if (player.LeftStickX < -0.3f)
            {
                if (selectorsPos[playerIndex] > 0)
                {
                    selectorsPos[playerIndex] += -1;
                }
                else if (selectorsPos[playerIndex] <= 0)
                {
                    selectorsPos[playerIndex] = 3;
                }

                animated.soundEffects[0].Play();

                moved[playerIndex] = true;
                StartCoroutine(OnMoveCompleteIE(playerIndex, 0.2f));
            }
            else if (player.LeftStickX > 0.3f)
            {
                if (selectorsPos[playerIndex] < 3)
                {
                    selectorsPos[playerIndex] += 1;
                }
                else if (selectorsPos[playerIndex] >= 3)
                {
                    selectorsPos[playerIndex] = 0;
                }

                animated.soundEffects[0].Play();

                moved[playerIndex] = true;
                StartCoroutine(OnMoveCompleteIE(playerIndex, 0.2f));
            }
        }


        // Same lock, occupied-shake and unlock steps as the array overload, using this call's A
        // and B values.
        if (!IsPlayingAnything())
        {
            if (pressA && !pCharsLocked[playerIndex])
            {
                if (!IsOccupiedChar(selectorsPos[playerIndex]))
                {
                    pCharsLocked[playerIndex] = true;
                    lockedAmount++;
                    animated.selectSounds[selectorsPos[playerIndex]].Play();
                    animated.selectSounds[4].Play();
                    animated.PChars[playerIndex].GetComponent<Animation>().Play();
                    animated.PChars[playerIndex].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Play();

                    player.playerIndex = playerIndex;
                }
                else
                {
                    iTween.ShakePosition(animated.PChars[playerIndex].gameObject, iTween.Hash("islocal", true, "amount", new Vector3(1, 0, 0) * 0.3f, "time", 0.4f));
                }
            }
            else if (pressB && pCharsLocked[playerIndex])
            {
                pCharsLocked[playerIndex] = false;
                lockedAmount--;
                animated.PChars[playerIndex].material = PChars[selectorsPos[playerIndex]].Unselected;
                animated.PChars[playerIndex].GetComponent<Animation>().Play();
                animated.PChars[playerIndex].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Stop();
                animated.PChars[playerIndex].transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().Clear();
            }

            if (!pCharsLocked[playerIndex])
            {
                animated.PChars[playerIndex].material = PChars[selectorsPos[playerIndex]].Unselected;
            }
        }

        // The two-player notice and its shadow are cleared when two or more slots are locked and
        // shown otherwise, on every call.
        if (lockedAmount >= 2)
        {
            animated.TwoPlayerReq.text = string.Empty;
            animated.TwoPlayerReq.transform.GetChild(0).GetComponent<TextMesh>().text = string.Empty;
        }
        else
        {
            animated.TwoPlayerReq.transform.GetChild(0).GetComponent<TextMesh>().text = "MINIMUM 2 PLAYERS\nARE REQUIRED";
            animated.TwoPlayerReq.text = "MINIMUM 2 PLAYERS\nARE REQUIRED";
        }


        // Same prompt handling as the array overload, with displayingStartMatch keeping the open
        // and close clips to one play each.
        if (lockedAmount >= 2)
        {
            if (!displayingStartMatch)
            {
                animated.StartMatch.Play("StartMatchOpen");
                displayingStartMatch = true;
            }

            // The device that presses start becomes playerThatPressedOptions2, with menuID set to
            // its slot, so only it can move the map pointer.
            if (pressStart && !IsPlayingAnything())
            {
                playerThatPressedOptions2 = player;
                player.menuID = playerIndex;
                Transition(menuIndex, 3);
            }
        }
        else
        {
            if (displayingStartMatch)
            {
                animated.StartMatch.Play("StartMatchClose");
                displayingStartMatch = false;
            }
        }
    }

    /// <summary>
    /// Map screen for the array-based flow. Only mapPlayer moves the pointer; confirm reads
    /// mapPlayer's cross, and the tutorial toggle reads any player's triangle. Each map change
    /// closes the side panels and the game-type icon and resets both delay timers, and the two
    /// timer checks at the end reopen them for the new map after about half a second.
    /// </summary>
    public void MapScreenTick()
    {
        // Blocked while this player's previous move is in flight, while a blocking clip plays, and
        // while the tutorial overlay is up.
        if (!moved[mapPlayer] && !IsPlayingAnything() && !gameModeTutshow)
        {
            // Right steps to the next map, wrapping from the last map to 0. The pointer tween
            // takes 0.3 seconds, and its completion calls OnMoveComplete(mapPlayer) to allow the
            // next move.
            if (stickX[mapPlayer] > 0.3f)
            {
                currentMapPos += 1;

                if (currentMapPos <= mapPoints.Length - 1)
                {
                    animated.soundEffects[0].Play();

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", mapPlayer, "easetype", iTween.EaseType.easeInOutCirc));
                }
                else if (currentMapPos > mapPoints.Length - 1)
                {
                    animated.soundEffects[0].Play();

                    currentMapPos = 0;

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", mapPlayer, "easetype", iTween.EaseType.easeInOutCirc));
                }
                // Closing the panels and icon here lets the open checks below bring them back with
                // the new map's theme and icon.
                if (mapSideIsIn)
                {
                    animated.sidesLeft.CrossFade("ClanLeftClose");
                    animated.sidesRight.CrossFade("ClanRightClose");
                    mapSideIsIn = false;
                }
                if (gameTypeIsIn)
                {
                    mapThumbnails.GameType.GetComponent<Animation>().Play("GameTypeswitch");
                    gameTypeIsIn = false;
                }

                // Resetting both timers restarts the 0.45 and 0.46 second delays from this map
                // change.
                gameTypeSlider = 0;
                mapSideTimer = 0f;

                // Refreshes the carousel with the same layout as Start. With five maps, moving
                // right from 4 to 0 shows map 0 selected, map 1 on the right, map 4 on the left
                // and map 3 on the far left.
                mapThumbnails.MapName.text = maps[currentMapPos].name;
                animated.MapGameTypeName.text = GameTypeToString(maps[currentMapPos].gameType);
                mapThumbnails.SelectedMap.material = maps[currentMapPos].Thumbnail;
                mapThumbnails.RightMap.material = maps[currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1].Thumbnail;
                mapThumbnails.LeftMap.material = maps[currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1].Thumbnail;
                int leftMap2Pos = currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1;
                mapThumbnails.LeftMap2.material = maps[leftMap2Pos <= 0 ? maps.Length - 1 : leftMap2Pos - 1].Thumbnail;

                // A right move runs ChangeMapLeft backwards: negative speed, with the play head
                // set to the clip's end.
                animated.MapThumbnails["ChangeMapLeft"].speed = -0.6f;
                animated.MapThumbnails["ChangeMapLeft"].time = animated.MapThumbnails["ChangeMapLeft"].length;
                animated.MapThumbnails.Play("ChangeMapLeft");

                moved[mapPlayer] = true;
            }
            else if (stickX[mapPlayer] < -0.3f)
            {
                // Left steps to the previous map, wrapping from 0 to the last map.
                currentMapPos -= 1;

                if (currentMapPos >= 0)
                {
                    animated.soundEffects[0].Play();

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", mapPlayer, "easetype", iTween.EaseType.easeInOutCirc));
                }
                else if (currentMapPos < 0)
                {
                    animated.soundEffects[0].Play();

                    currentMapPos = mapPoints.Length - 1;

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", mapPlayer, "easetype", iTween.EaseType.easeInOutCirc));
                }

                if (mapSideIsIn)
                {
                    animated.sidesLeft.CrossFade("ClanLeftClose");
                    animated.sidesRight.CrossFade("ClanRightClose");
                    mapSideIsIn = false;
                }

                if (gameTypeIsIn)
                {
                    mapThumbnails.GameType.GetComponent<Animation>().Play("GameTypeswitch");
                    gameTypeIsIn = false;
                }

                gameTypeSlider = 0;
                mapSideTimer = 0f;

                // For a left move the carousel is filled one slot to the right of the Start
                // layout, and the clip then plays forward at 0.6 speed. With five maps, moving
                // left from 1 to 0 shows map 1 selected, map 2 on the right, map 0 on the left and
                // map 4 on the far left.
                mapThumbnails.MapName.text = maps[currentMapPos].name;
                animated.MapGameTypeName.text = GameTypeToString(maps[currentMapPos].gameType);
                mapThumbnails.SelectedMap.material = maps[currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1].Thumbnail;
                int rightmap2Pos = currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1;
                mapThumbnails.RightMap.material = maps[rightmap2Pos + 1 >= maps.Length ? 0 : rightmap2Pos + 1].Thumbnail;
                mapThumbnails.LeftMap.material = maps[currentMapPos].Thumbnail;
                mapThumbnails.LeftMap2.material = maps[currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1].Thumbnail;

                animated.MapThumbnails["ChangeMapLeft"].speed = 0.6f;
                animated.MapThumbnails.Play("ChangeMapLeft");

                moved[mapPlayer] = true;
            }
        }

        // Confirm stores the map index in Global even when play is disabled. The load itself
        // starts only through the 900 transition, after which Update switches scenes.
        if (crossActive[mapPlayer] && !IsPlayingAnything() && !gameModeTutshow) //Load Mapplayer
        {
            animated.soundEffects[1].Play();

            Global.currentMapIndex = currentMapPos;

            if (playEnabled)
            {
                // Team modes with exactly two players give each playing slot its own team in index
                // order; for example, playing slots 0 and 2 become teams 0 and 1. With more
                // players the teams already in Global.playerTeams are kept.
                // Global.CalculateTeamPlayers runs in both cases.
                if (maps[currentMapPos].gameType == WinState.GameType.TDM || maps[currentMapPos].gameType == WinState.GameType.Soccer)
                {
                    int t = 0;
                    if (Global.playerAmountPlaying == 2)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (Global.playingPlayers[i])
                            {
                                Global.playerTeams[i] = t;
                                t++;

                                if (t > 3)
                                {
                                    Debug.Log(PriveTro.StringHandling.ArrayToString(Global.playingPlayers));
                                    throw new System.Exception("There's something wrong with the player & team - assignment.");
                                }
                            }
                        }
                    }

                    Global.CalculateTeamPlayers();

                    Transition(menuIndex, 900);
                    // moved and loadingMap stop further map input, and Update stops ticking the
                    // controller handler once loadingMap is set.
                    moved[mapPlayer] = true;
                    loadingMap = true;
                }
                else
                {

                    Transition(menuIndex, 900);
                    moved[mapPlayer] = true;
                    loadingMap = true;
                }
            }
        }
        else if (buttonPressed(triActive) && !IsPlayingAnything()) //Gamemode Tutorial
        {
            // The toggle is checked only when confirm did not fire this frame. The overlay
            // material is picked by the map's game type value.
            if (!gameModeTutshow)
            {
                animated.gameModeTutorial.GetComponent<Renderer>().material = animated.gameModeTutMaterials[(int)maps[currentMapPos].gameType];
                animated.gameModeTutorial.Play("TutorialFadeIn");
                gameModeTutshow = true;
            }
            else
            {
                animated.gameModeTutorial.Play("TutorialFadeOut");
                gameModeTutshow = false;
            }

        }

        // The side panels open once 0.45 seconds have passed since the last map change, with
        // materials picked by the current map's theme.
        mapSideTimer += Time.deltaTime;
        if (mapSideTimer > 0.45f && !mapSideIsIn)
        {
            animated.sidesLeft.Play("ClanLeftOpen");
            animated.sidesRight.Play("ClanRightOpen");
            animated.sidesLeft.GetComponent<Renderer>().material = animated.sidesLeftMats[(int)maps[currentMapPos].theme];
            animated.sidesRight.GetComponent<Renderer>().material = animated.sideRightMats[(int)maps[currentMapPos].theme];
            mapSideIsIn = true;
        }

        // The game-type icon swaps back in after 0.46 seconds, and its material colour is set to
        // white with alpha 0.
        gameTypeSlider += Time.deltaTime;
        if (gameTypeSlider > 0.46f && !gameTypeIsIn)
        {
            mapThumbnails.GameType.GetComponent<Animation>().Play("GameTypeswitchBack");

            if (maps[currentMapPos].gameType == WinState.GameType.Deathmatch)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[0];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.HeadHunter)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[1];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.KOTH)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[2];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.TDM)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[3];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.Soccer)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[3];
            }

            mapThumbnails.GameType.material.color = new Color(1f, 1f, 1f, 0f);
            gameTypeIsIn = true;
        }
    }
    /// <summary>
    /// Map screen for the device-based flow. Only the call whose whoAreYou equals the stored menuID
    /// moves the pointer, and the tween's completion clears moved for that slot. Confirm and the
    /// tutorial toggle act on any call's button values. Before a load starts, the controller list
    /// is copied into Global.inputDevices.
    /// </summary>
    public void MapScreenTick(float stickX, bool pressA, bool pressY, int whoAreYou)
    {
        // The slot stored when this device pressed start on character select or opened options;
        // navigation accepts only that slot.
        int whoPressed = playerThatPressedOptions2.menuID;

        if (whoAreYou == whoPressed && !moved[whoPressed] && !IsPlayingAnything() && !gameModeTutshow)
        {
            if (stickX > 0.3f)
            {
                currentMapPos += 1;

                if (currentMapPos <= mapPoints.Length - 1)
                {
                    animated.soundEffects[0].Play();

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", whoPressed, "easetype", iTween.EaseType.easeInOutCirc));
                }
                else if (currentMapPos > mapPoints.Length - 1)
                {
                    animated.soundEffects[0].Play();

                    currentMapPos = 0;

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", whoPressed, "easetype", iTween.EaseType.easeInOutCirc));
                }
                if (mapSideIsIn)
                {
                    animated.sidesLeft.CrossFade("ClanLeftClose");
                    animated.sidesRight.CrossFade("ClanRightClose");
                    mapSideIsIn = false;
                }
                if (gameTypeIsIn)
                {
                    mapThumbnails.GameType.GetComponent<Animation>().Play("GameTypeswitch");
                    gameTypeIsIn = false;
                }

                gameTypeSlider = 0;
                mapSideTimer = 0f;

                // Same carousel refresh and reversed clip as a right move in the array overload.
                mapThumbnails.MapName.text = maps[currentMapPos].name;
                animated.MapGameTypeName.text = GameTypeToString(maps[currentMapPos].gameType);
                mapThumbnails.SelectedMap.material = maps[currentMapPos].Thumbnail;
                mapThumbnails.RightMap.material = maps[currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1].Thumbnail;
                mapThumbnails.LeftMap.material = maps[currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1].Thumbnail;
                int leftMap2Pos = currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1;
                mapThumbnails.LeftMap2.material = maps[leftMap2Pos <= 0 ? maps.Length - 1 : leftMap2Pos - 1].Thumbnail;

                animated.MapThumbnails["ChangeMapLeft"].speed = -0.6f;
                animated.MapThumbnails["ChangeMapLeft"].time = animated.MapThumbnails["ChangeMapLeft"].length;
                animated.MapThumbnails.Play("ChangeMapLeft");

                moved[whoPressed] = true;
            }
            else if (stickX < -0.3f)
            {
                currentMapPos -= 1;

                if (currentMapPos >= 0)
                {
                    animated.soundEffects[0].Play();

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", whoPressed, "easetype", iTween.EaseType.easeInOutCirc));
                }
                else if (currentMapPos < 0)
                {
                    animated.soundEffects[0].Play();

                    currentMapPos = mapPoints.Length - 1;

                    Vector3 newPos = mapPoints[currentMapPos].transform.position;
                    newPos.z = -5.65f;

                    iTween.MoveTo(animated.MapPointer.gameObject, iTween.Hash("position", newPos, "isLocal", true, "time", 0.3f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", whoPressed, "easetype", iTween.EaseType.easeInOutCirc));
                }

                if (mapSideIsIn)
                {
                    animated.sidesLeft.CrossFade("ClanLeftClose");
                    animated.sidesRight.CrossFade("ClanRightClose");
                    mapSideIsIn = false;
                }

                if (gameTypeIsIn)
                {
                    mapThumbnails.GameType.GetComponent<Animation>().Play("GameTypeswitch");
                    gameTypeIsIn = false;
                }

                gameTypeSlider = 0;
                mapSideTimer = 0f;

                // Same left-move layout as the array overload, one slot to the right of the Start
                // layout, followed by the forward clip.
                mapThumbnails.MapName.text = maps[currentMapPos].name;
                animated.MapGameTypeName.text = GameTypeToString(maps[currentMapPos].gameType);
                mapThumbnails.SelectedMap.material = maps[currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1].Thumbnail;
                int rightmap2Pos = currentMapPos >= maps.Length - 1 ? 0 : currentMapPos + 1;
                mapThumbnails.RightMap.material = maps[rightmap2Pos + 1 >= maps.Length ? 0 : rightmap2Pos + 1].Thumbnail;
                mapThumbnails.LeftMap.material = maps[currentMapPos].Thumbnail;
                mapThumbnails.LeftMap2.material = maps[currentMapPos <= 0 ? maps.Length - 1 : currentMapPos - 1].Thumbnail;

                animated.MapThumbnails["ChangeMapLeft"].speed = 0.6f;
                animated.MapThumbnails.Play("ChangeMapLeft");

                moved[whoPressed] = true;
            }
        }

        // Confirm is not limited to the stored slot: any call with pressA set confirms the map, as
        // long as no blocking clip plays and the overlay is not shown.
        if (pressA && !IsPlayingAnything() && !gameModeTutshow) //Load Mapplayer
        {
            animated.soundEffects[1].Play();

            Global.currentMapIndex = currentMapPos;

            if (playEnabled)
            {
                if (maps[currentMapPos].gameType == WinState.GameType.TDM || maps[currentMapPos].gameType == WinState.GameType.Soccer)
                {
                    int t = 0;

                    // Transition(20, 3) later looks up the choosing device's menuID by its index
                    // in Global.inputDevices, so the list is stored before every load.
                    Global.inputDevices = androidMenuController.Controllers;

                    if (Global.playerAmountPlaying == 2)
                    {
                        for (int i = 0; i < 4; i++)
                        {
                            if (Global.playingPlayers[i])
                            {
                                Global.playerTeams[i] = t;
                                t++;

                                if (t > 3)
                                {
                                    Debug.Log(PriveTro.StringHandling.ArrayToString(Global.playingPlayers));
                                    throw new System.Exception("There's something wrong with the player & team - assignment.");
                                }
                            }
                        }
                    }

                    Global.CalculateTeamPlayers();

                    Transition(menuIndex, 900);
                    moved[whoPressed] = true;
                    loadingMap = true;
                }
                else
                {
                    Global.inputDevices = androidMenuController.Controllers;
                    Transition(menuIndex, 900);
                    moved[whoPressed] = true;
                    loadingMap = true;
                }
            }
        }
        else if (pressY && !IsPlayingAnything()) //Gamemode Tutorial
        {
            // Y toggles the overlay from any call; a second press fades it out and unblocks the
            // map screen.
            if (!gameModeTutshow)
            {
                animated.gameModeTutorial.GetComponent<Renderer>().material = animated.gameModeTutMaterials[(int)maps[currentMapPos].gameType];
                animated.gameModeTutorial.Play("TutorialFadeIn");
                gameModeTutshow = true;
            }
            else
            {
                animated.gameModeTutorial.Play("TutorialFadeOut");
                gameModeTutshow = false;
            }

        }

        // Same delayed panel and icon reopening as the array overload.
        mapSideTimer += Time.deltaTime;
        if (mapSideTimer > 0.45f && !mapSideIsIn)
        {
            animated.sidesLeft.Play("ClanLeftOpen");
            animated.sidesRight.Play("ClanRightOpen");
            animated.sidesLeft.GetComponent<Renderer>().material = animated.sidesLeftMats[(int)maps[currentMapPos].theme];
            animated.sidesRight.GetComponent<Renderer>().material = animated.sideRightMats[(int)maps[currentMapPos].theme];
            mapSideIsIn = true;
        }

        gameTypeSlider += Time.deltaTime;
        if (gameTypeSlider > 0.46f && !gameTypeIsIn)
        {
            mapThumbnails.GameType.GetComponent<Animation>().Play("GameTypeswitchBack");

            if (maps[currentMapPos].gameType == WinState.GameType.Deathmatch)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[0];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.HeadHunter)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[1];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.KOTH)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[2];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.TDM)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[3];
            }
            else if (maps[currentMapPos].gameType == WinState.GameType.Soccer)
            {
                mapThumbnails.GameType.material = animated.GameTypeIcons[3];
            }

            mapThumbnails.GameType.material.color = new Color(1f, 1f, 1f, 0f);
            gameTypeIsIn = true;
        }
    }

    /// <summary>
    /// Credits: any B press returns to the main menu, with no blocking-clip check.
    /// </summary>
    public void CreditsTick(bool pressB)
    {
        if (pressB)
        {
            Transition(menuIndex, 1);
        }
    }

    /// <summary>
    /// Lerp factors for the main menu and options highlights. OnMoveComplete resets both to 0, so
    /// each new step fades from the start.
    /// </summary>
    float mainMenuTextTimer;
    float optionsMenuTextTimer;

    /// <summary>
    /// Options screen for the array-based flow. Any player's circle leaves and saves all settings,
    /// and any player's triangle resets them to defaults, but only playerThatPressedOptions moves
    /// the cursor and changes values. Audio rows change in 0.05 steps within 0 to 1, row 3 toggles
    /// the tutorial flag, and cross on row 4 opens the gameplay sub-screen.
    /// </summary>
    public void OptionsTick()
    {
        // Leaving first puts the highlight back on row 0 so the next visit starts there, then
        // writes every setting to PlayerPrefs under the keys Start reads. The return stops the
        // rest of this tick from acting on the screen being left.
        if (buttonPressed(circleActive) && !IsPlayingAnything() && !moved[playerThatPressedOptions]) //Back to Title
        {
            animated.soundEffects[2].Play();
            ResetOpts(0, optionsSelectorPos);
            optionsSelectorPos = 0;

            PlayerPrefs.SetFloat("AudioMaster", Global.audioValues[0]);
            PlayerPrefs.SetFloat("AudioMusic", Global.audioValues[1]);
            PlayerPrefs.SetFloat("AudioSFX", Global.audioValues[2]);

            PlayerPrefs.SetString("ShowTut", Global.showTut ? "true" : "false");

            PlayerPrefs.SetFloat("JumpHeight", Global.gameMods.jumpHeight);
            PlayerPrefs.SetFloat("DashLength", Global.gameMods.dashLength);
            PlayerPrefs.SetFloat("DashCD", Global.gameMods.dashCD);
            PlayerPrefs.SetFloat("BlockBash", Global.gameMods.blockBash);
            PlayerPrefs.SetFloat("Gravity", Global.gameMods.gravity);
            PlayerPrefs.SetString("Flipped", Global.gameMods.flipped ? "true" : "false");

            PlayerPrefs.SetInt("CHScore", Global.gameMods.CHScoreTW);
            PlayerPrefs.SetInt("KOTHScore", Global.gameMods.KOTHScoreTW);
            PlayerPrefs.SetInt("DMScore", Global.gameMods.DMScoreTW);
            PlayerPrefs.SetInt("TDMScore", Global.gameMods.TDMScoreTW);
            PlayerPrefs.SetInt("SOCScore", Global.gameMods.SOCScoreTW);

            PlayerPrefs.Save();

            Transition(menuIndex, 1);
            return;
        }

        // Not guarded by moved or by the blocking-clip check, so the reset repeats on every frame
        // the button is held.
        if (buttonPressed(triActive)) //Reset to default
        {
            // Resets Global first; ResetOptionValues then copies the defaults into the local
            // arrays, the labels and PlayerPrefs.
            Global.ResetGameMods();
            Global.ResetAudioOptions();
            ResetOptionValues();
        }

        if (!moved[playerThatPressedOptions])
        {
            // Down moves to the next row, wrapping past the last cursor target to row 0. The
            // tween's completion calls OnMoveComplete for this slot after 0.2 seconds.
            if (stickY[playerThatPressedOptions] < -0.3f)
            {
                animated.soundEffects[0].Play();
                optionsSelectorPos += 1;

                if (optionsSelectorPos <= animated.OptionsSelectorPos.Length - 1)
                {
                    Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 0;
                }
                else if (optionsSelectorPos > animated.OptionsSelectorPos.Length - 1)
                {
                    optionsSelectorPos = 0;

                    Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 1;
                }

                moved[playerThatPressedOptions] = true;
            }
            // Up moves to the previous row, wrapping from row 0 to the last cursor target.
            if (stickY[playerThatPressedOptions] > 0.3f)
            {
                animated.soundEffects[0].Play();
                optionsSelectorPos -= 1;

                if (optionsSelectorPos >= 0)
                {
                    Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 2;
                }
                else if (optionsSelectorPos < 0)
                {
                    optionsSelectorPos = animated.OptionsSelectorPos.Length - 1;

                    Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 3;
                }

                moved[playerThatPressedOptions] = true;
            }
        }
        else
        {
            // Highlight fade at twice the main menu rate: the new row's label moves toward white
            // at x 0.72 and the row just left toward grey at x 1.02. Value labels take their
            // colour from the fading row label, so a label and its value stay in step. A moveID of
            // -1 after a value change falls to the default case and leaves the highlight alone.
            optionsMenuTextTimer += Time.deltaTime * 3f;
            switch (moveID[playerThatPressedOptions])
            {
                case 0:
                    animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenu[optionsSelectorPos - 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.optionsMenu[optionsSelectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos - 1].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos - 1].transform.localPosition.y);

                    animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenuValues[optionsSelectorPos - 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 1:
                    animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].color = Color.Lerp(animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].transform.localPosition.y);

                    animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenuValues[animated.OptionsSelectorPos.Length - 1].color = Color.Lerp(animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 2:
                    animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenu[optionsSelectorPos + 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.optionsMenu[optionsSelectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos + 1].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos + 1].transform.localPosition.y);

                    animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenuValues[optionsSelectorPos + 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 3:
                    animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenu[0].color = Color.Lerp(animated.optionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.optionsMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[0].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[0].transform.localPosition.y);

                    animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.optionsMenuValues[0].color = Color.Lerp(animated.optionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                default:
                    break;
            }
        }

        // Values change only while this slot has no step in flight.
        if (!moved[playerThatPressedOptions])
        {
            if (stickX[playerThatPressedOptions] > 0.3f)
            {
                animated.soundEffects[0].Play();
                // Rows 0 to 2 are audio levels, raised by 0.05 and capped at 1: from 0.9 a push
                // gives 0.95, the next gives 1.0, and after that it stays at 1.0. The label shows
                // the rounded percentage, such as "95%". waitInOptions clears all moved flags 0.1
                // seconds later, so holding the stick repeats about ten times a second.
                if (optionsSelectorPos != 3 && optionsSelectorPos != 4)
                {
                    // Takes the current Global levels before the change, so each step starts from
                    // the level in use.
                    audioOptionsValues = Global.audioValues;
                    if (audioOptionsValues[optionsSelectorPos] >= 1f)
                    {
                        audioOptionsValues[optionsSelectorPos] = 1f;
                    }
                    else if (audioOptionsValues[optionsSelectorPos] < 1f)
                    {
                        audioOptionsValues[optionsSelectorPos] = Mathf.Min(audioOptionsValues[optionsSelectorPos] + 0.05f, 1f);
                    }
                    animated.OptionsAudio[optionsSelectorPos].text = Mathf.RoundToInt(audioOptionsValues[optionsSelectorPos] * 100f) + "%";
                    moveID[playerThatPressedOptions] = -1;
                    moved[playerThatPressedOptions] = true;
                    StartCoroutine(waitInOptions());
                    manipulator.EditValues(audioOptionsValues);
                }
                else if (optionsSelectorPos == 3)
                {
                    // Row 3 flips the tutorial flag. waitInOptions2 waits 0.3 seconds, so a held
                    // stick flips it at most about three times a second.
                    Global.showTut = !Global.showTut;
                    animated.optionsMenuValues[optionsSelectorPos].text = Global.showTut ? "ON" : "OFF";
                    moveID[playerThatPressedOptions] = -1;
                    moved[playerThatPressedOptions] = true;
                    StartCoroutine(waitInOptions2());
                }
            }
            else if (stickX[playerThatPressedOptions] < -0.3f)
            {
                animated.soundEffects[0].Play();

                // Left mirrors right: the level drops by 0.05 and stops at 0.
                if (optionsSelectorPos != 3 && optionsSelectorPos != 4)
                {
                    audioOptionsValues = Global.audioValues;
                    if (audioOptionsValues[optionsSelectorPos] <= 0f)
                    {
                        audioOptionsValues[optionsSelectorPos] = 0f;
                    }
                    else if (audioOptionsValues[optionsSelectorPos] > 0f)
                    {
                        audioOptionsValues[optionsSelectorPos] = Mathf.Max(audioOptionsValues[optionsSelectorPos] - 0.05f, 0f);
                    }
                    animated.OptionsAudio[optionsSelectorPos].text = Mathf.RoundToInt(audioOptionsValues[optionsSelectorPos] * 100f) + "%";
                    moveID[playerThatPressedOptions] = -1;
                    moved[playerThatPressedOptions] = true;
                    StartCoroutine(waitInOptions());
                    manipulator.EditValues(audioOptionsValues);
                }
                else if (optionsSelectorPos == 3)
                {
                    Global.showTut = !Global.showTut;
                    animated.optionsMenuValues[optionsSelectorPos].text = Global.showTut ? "ON" : "OFF";
                    moveID[playerThatPressedOptions] = -1;
                    moved[playerThatPressedOptions] = true;
                    StartCoroutine(waitInOptions2());
                }
            }
            else if (crossActive[playerThatPressedOptions])
            {
                // Cross on row 4 opens the gameplay sub-screen with the cursor index reset to 0;
                // cross on row 3 flips the tutorial flag like the stick does.
                if (optionsSelectorPos == 4)
                {
                    animated.soundEffects[1].Play();
                    optionsSelectorPos = 0;
                    moveID[playerThatPressedOptions] = -1;
                    Transition(menuIndex, 101);
                }
                else if (optionsSelectorPos == 3)
                {
                    Global.showTut = !Global.showTut;
                    animated.optionsMenuValues[optionsSelectorPos].text = Global.showTut ? "ON" : "OFF";
                    moved[playerThatPressedOptions] = true;
                    StartCoroutine(waitInOptions2());
                }
            }
        }

    }
    /// <summary>
    /// Options screen for the device-based flow. B from any call leaves, as long as the options
    /// player's slot is not mid-step. The reset reads Action4 straight from the options player's
    /// device, so it fires on whichever call happens. Navigation and value changes act only in the
    /// call whose playerIndex matches that device's menuID.
    /// </summary>
    public void OptionsTick(bool pressB, bool pressA, float stickY, float stickX, int playerIndex)
    {
        // Same save-and-leave sequence as the array overload, gated by the stored device's slot
        // rather than by this call's slot.
        if (pressB && !IsPlayingAnything() && !moved[playerThatPressedOptions2.menuID]) //Back to Title
        {
            animated.soundEffects[2].Play();
            ResetOpts(0, optionsSelectorPos);
            optionsSelectorPos = 0;

            PlayerPrefs.SetFloat("AudioMaster", Global.audioValues[0]);
            PlayerPrefs.SetFloat("AudioMusic", Global.audioValues[1]);
            PlayerPrefs.SetFloat("AudioSFX", Global.audioValues[2]);

            PlayerPrefs.SetString("ShowTut", Global.showTut ? "true" : "false");

            PlayerPrefs.SetFloat("JumpHeight", Global.gameMods.jumpHeight);
            PlayerPrefs.SetFloat("DashLength", Global.gameMods.dashLength);
            PlayerPrefs.SetFloat("DashCD", Global.gameMods.dashCD);
            PlayerPrefs.SetFloat("BlockBash", Global.gameMods.blockBash);
            PlayerPrefs.SetFloat("Gravity", Global.gameMods.gravity);
            PlayerPrefs.SetString("Flipped", Global.gameMods.flipped ? "true" : "false");

            PlayerPrefs.SetInt("CHScore", Global.gameMods.CHScoreTW);
            PlayerPrefs.SetInt("KOTHScore", Global.gameMods.KOTHScoreTW);
            PlayerPrefs.SetInt("DMScore", Global.gameMods.DMScoreTW);
            PlayerPrefs.SetInt("TDMScore", Global.gameMods.TDMScoreTW);
            PlayerPrefs.SetInt("SOCScore", Global.gameMods.SOCScoreTW);

            PlayerPrefs.Save();

            Transition(menuIndex, 1);
            return;
        }

        if (playerThatPressedOptions2.Action4) //Reset to default
        {
            Global.ResetGameMods();
            Global.ResetAudioOptions();
            ResetOptionValues();
        }

        // Every step below uses the stored device's slot for moved and moveID, so the rules match
        // the array overload with one owner.
        if (playerThatPressedOptions2.menuID == playerIndex)
        {
            if (!moved[playerThatPressedOptions2.menuID])
            {
                if (stickY < -0.3f)
                {
                    animated.soundEffects[0].Play();
                    optionsSelectorPos += 1;

                    if (optionsSelectorPos <= animated.OptionsSelectorPos.Length - 1)
                    {
                        Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 0;
                    }
                    else if (optionsSelectorPos > animated.OptionsSelectorPos.Length - 1)
                    {
                        optionsSelectorPos = 0;

                        Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 1;
                    }

                    moved[playerThatPressedOptions2.menuID] = true;
                }
                if (stickY > 0.3f)
                {
                    animated.soundEffects[0].Play();
                    optionsSelectorPos -= 1;

                    if (optionsSelectorPos >= 0)
                    {
                        Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 2;
                    }
                    else if (optionsSelectorPos < 0)
                    {
                        optionsSelectorPos = animated.OptionsSelectorPos.Length - 1;

                        Vector3 newPos = animated.OptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.OptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 3;
                    }

                    moved[playerThatPressedOptions2.menuID] = true;
                }
            }
            else
            {
                // Same highlight fade as the array overload, keyed by the stored slot's moveID.
                optionsMenuTextTimer += Time.deltaTime * 3f;
                switch (moveID[playerThatPressedOptions2.menuID])
                {
                    case 0:
                        animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenu[optionsSelectorPos - 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.optionsMenu[optionsSelectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos - 1].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos - 1].transform.localPosition.y);

                        animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenuValues[optionsSelectorPos - 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 1:
                        animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].color = Color.Lerp(animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].transform.localPosition.y);

                        animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenuValues[animated.OptionsSelectorPos.Length - 1].color = Color.Lerp(animated.optionsMenu[animated.OptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 2:
                        animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenu[optionsSelectorPos + 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.optionsMenu[optionsSelectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos + 1].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos + 1].transform.localPosition.y);

                        animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenuValues[optionsSelectorPos + 1].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 3:
                        animated.optionsMenu[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenu[0].color = Color.Lerp(animated.optionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.optionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[optionsSelectorPos].transform.localPosition.x, .72f, optionsMenuTextTimer), animated.optionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.optionsMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.optionsMenu[0].transform.localPosition.x, 1.02f, optionsMenuTextTimer), animated.optionsMenu[0].transform.localPosition.y);

                        animated.optionsMenuValues[optionsSelectorPos].color = Color.Lerp(animated.optionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.optionsMenuValues[0].color = Color.Lerp(animated.optionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    default:
                        break;
                }
            }

            // Same value rules as the array overload: audio levels in 0.05 steps within 0 to 1,
            // row 3 toggled, and row 4 ignored for horizontal input.
            if (!moved[playerThatPressedOptions2.menuID])
            {
                if (stickX > 0.3f)
                {
                    animated.soundEffects[0].Play();
                    if (optionsSelectorPos != 3 && optionsSelectorPos != 4)
                    {
                        audioOptionsValues = Global.audioValues;
                        if (audioOptionsValues[optionsSelectorPos] >= 1f)
                        {
                            audioOptionsValues[optionsSelectorPos] = 1f;
                        }
                        else if (audioOptionsValues[optionsSelectorPos] < 1f)
                        {
                            audioOptionsValues[optionsSelectorPos] = Mathf.Min(audioOptionsValues[optionsSelectorPos] + 0.05f, 1f);
                        }
                        animated.OptionsAudio[optionsSelectorPos].text = Mathf.RoundToInt(audioOptionsValues[optionsSelectorPos] * 100f) + "%";
                        moveID[playerThatPressedOptions2.menuID] = -1;
                        moved[playerThatPressedOptions2.menuID] = true;
                        StartCoroutine(waitInOptions());
                        manipulator.EditValues(audioOptionsValues);
                    }
                    else if (optionsSelectorPos == 3)
                    {
                        Global.showTut = !Global.showTut;
                        animated.optionsMenuValues[optionsSelectorPos].text = Global.showTut ? "ON" : "OFF";
                        moveID[playerThatPressedOptions2.menuID] = -1;
                        moved[playerThatPressedOptions2.menuID] = true;
                        StartCoroutine(waitInOptions2());
                    }
                }
                else if (stickX < -0.3f)
                {
                    animated.soundEffects[0].Play();

                    if (optionsSelectorPos != 3 && optionsSelectorPos != 4)
                    {
                        audioOptionsValues = Global.audioValues;
                        if (audioOptionsValues[optionsSelectorPos] <= 0f)
                        {
                            audioOptionsValues[optionsSelectorPos] = 0f;
                        }
                        else if (audioOptionsValues[optionsSelectorPos] > 0f)
                        {
                            audioOptionsValues[optionsSelectorPos] = Mathf.Max(audioOptionsValues[optionsSelectorPos] - 0.05f, 0f);
                        }
                        animated.OptionsAudio[optionsSelectorPos].text = Mathf.RoundToInt(audioOptionsValues[optionsSelectorPos] * 100f) + "%";
                        moveID[playerThatPressedOptions2.menuID] = -1;
                        moved[playerThatPressedOptions2.menuID] = true;
                        StartCoroutine(waitInOptions());
                        manipulator.EditValues(audioOptionsValues);
                    }
                    else if (optionsSelectorPos == 3)
                    {
                        Global.showTut = !Global.showTut;
                        animated.optionsMenuValues[optionsSelectorPos].text = Global.showTut ? "ON" : "OFF";
                        moveID[playerThatPressedOptions2.menuID] = -1;
                        moved[playerThatPressedOptions2.menuID] = true;
                        StartCoroutine(waitInOptions2());
                    }
                }
                else if (pressA)
                {
                    // A on row 4 opens the gameplay sub-screen; on row 3 it flips the tutorial
                    // flag.
                    if (optionsSelectorPos == 4)
                    {
                        animated.soundEffects[1].Play();
                        optionsSelectorPos = 0;
                        moveID[playerThatPressedOptions2.menuID] = -1;
                        Transition(menuIndex, 101);
                    }
                    else if (optionsSelectorPos == 3)
                    {
                        Global.showTut = !Global.showTut;
                        animated.optionsMenuValues[optionsSelectorPos].text = Global.showTut ? "ON" : "OFF";
                        moved[playerThatPressedOptions2.menuID] = true;
                        StartCoroutine(waitInOptions2());
                    }
                }
            }
        }
    }

    /// <summary>
    /// Gameplay sub-screen for the array-based flow. Rows 0 to 3 are multipliers from 0.1 to 4 and
    /// row 4 (gravity) runs from 0.25 to 2, all in 0.05 steps; row 5 toggles flipped, and the last
    /// cursor target opens the score sub-screen. Each change goes to Global through SetGameMods
    /// right away, but is saved to PlayerPrefs only when the options screen is left or reset.
    /// </summary>
    public void GameOptionsTick()
    {
        // Backing out puts the row highlights back on row 0 and sets the cursor index to 4, the
        // options row that leads here, matching where the 101-to-40 transition puts the options
        // cursor.
        if (buttonPressed(circleActive) && !IsPlayingAnything() && !moved[playerThatPressedOptions]) //Back to Title
        {
            animated.soundEffects[2].Play();
            ResetGameOps(0, optionsSelectorPos);
            optionsSelectorPos = 4;
            Transition(menuIndex, 40);
            return;
        }

        // Same unguarded reset as on the options screen, repeating while the button is held.
        if (buttonPressed(triActive)) //Reset to default
        {
            Global.ResetGameMods();
            Global.ResetAudioOptions();
            ResetOptionValues();
        }

        // Same navigation as the options screen, using the gameplay cursor and its targets.
        if (!moved[playerThatPressedOptions])
        {
            if (stickY[playerThatPressedOptions] < -0.3f)
            {
                animated.soundEffects[0].Play();
                optionsSelectorPos += 1;

                if (optionsSelectorPos <= animated.gameOptionsSelectorPos.Length - 1)
                {
                    Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 0;
                }
                else if (optionsSelectorPos > animated.gameOptionsSelectorPos.Length - 1)
                {
                    optionsSelectorPos = 0;

                    Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 1;
                }

                moved[playerThatPressedOptions] = true;
            }
            if (stickY[playerThatPressedOptions] > 0.3f)
            {
                animated.soundEffects[0].Play();
                optionsSelectorPos -= 1;

                if (optionsSelectorPos >= 0)
                {
                    Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 2;
                }
                else if (optionsSelectorPos < 0)
                {
                    optionsSelectorPos = animated.gameOptionsSelectorPos.Length - 1;

                    Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 3;
                }

                moved[playerThatPressedOptions] = true;
            }
        }
        else
        {
            // The highlighted row moves toward x -2.7 and the row just left toward x -3, with the
            // same colour fade as the options screen.
            optionsMenuTextTimer += Time.deltaTime * 3f;
            switch (moveID[playerThatPressedOptions])
            {
                case 0:
                    animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenu[optionsSelectorPos - 1].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameOptionsMenu[optionsSelectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos - 1].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos - 1].transform.localPosition.y);

                    animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenuValues[optionsSelectorPos - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 1:
                    animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].color = Color.Lerp(animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].transform.localPosition.y);

                    animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenuValues[animated.gameOptionsSelectorPos.Length - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 2:
                    animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenu[optionsSelectorPos + 1].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameOptionsMenu[optionsSelectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos + 1].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos + 1].transform.localPosition.y);

                    animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenuValues[optionsSelectorPos + 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 3:
                    animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenu[0].color = Color.Lerp(animated.gameOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameOptionsMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[0].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[0].transform.localPosition.y);

                    animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameOptionsMenuValues[0].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                default:
                    break;
            }
        }

        // Horizontal input changes values only when no step is in flight.
        if (!moved[playerThatPressedOptions])
        {
            if (stickX[playerThatPressedOptions] > 0.3f)
            {
                // Horizontal input does nothing on the last row, the link to the score sub-screen.
                if (optionsSelectorPos != animated.gameOptionsSelectorPos.Length - 1)
                {
                    animated.soundEffects[0].Play();

                    if (optionsSelectorPos != 5)
                    {
                        // Gravity (row 4) rises by 0.05 while below 2 and snaps to 2 once at or
                        // above it; the other multipliers do the same against 4. From 1.95, one
                        // push gives 2.0, shown as "200%".
                        if (optionsSelectorPos == 4)
                        {
                            if (gameOptionsValues[optionsSelectorPos] >= 2f)
                            {
                                gameOptionsValues[optionsSelectorPos] = 2f;
                            }
                            else if (gameOptionsValues[optionsSelectorPos] < 2f)
                            {
                                gameOptionsValues[optionsSelectorPos] += 0.05f;
                            }
                        }
                        else
                        {
                            if (gameOptionsValues[optionsSelectorPos] >= 4f)
                            {
                                gameOptionsValues[optionsSelectorPos] = 4f;
                            }
                            else if (gameOptionsValues[optionsSelectorPos] < 4f)
                            {
                                gameOptionsValues[optionsSelectorPos] += 0.05f;
                            }
                        }
                        // Shown as a rounded percentage, so 1.05 becomes "105%".
                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = Mathf.RoundToInt(gameOptionsValues[optionsSelectorPos] * 100f) + "%";
                        moved[playerThatPressedOptions] = true;
                        // Global is updated on every step, so a match started without leaving
                        // options still uses the new value.
                        SetGameMods();
                        StartCoroutine(waitInOptions());
                    }
                    else if (optionsSelectorPos == 5)
                    {
                        // Row 5 flips gameFlipped and shows ON or OFF; SetGameMods forwards the
                        // flag to Global.
                        gameFlipped = !gameFlipped;
                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = gameFlipped ? "ON" : "OFF";
                        moved[playerThatPressedOptions] = true;
                        SetGameMods();
                        StartCoroutine(waitInOptions2());
                    }
                }
            }
            else if (stickX[playerThatPressedOptions] < -0.3f)
            {
                if (optionsSelectorPos != animated.gameOptionsSelectorPos.Length - 1)
                {
                    animated.soundEffects[0].Play();

                    if (optionsSelectorPos != 5)
                    {
                        // Lowering mirrors raising: gravity stops at 0.25 and the others at 0.1.
                        // From 0.3, gravity goes to 0.25 and then stays there.
                        if (optionsSelectorPos == 4)
                        {
                            if (gameOptionsValues[optionsSelectorPos] <= 0.25f)
                            {
                                gameOptionsValues[optionsSelectorPos] = 0.25f;
                            }
                            else if (gameOptionsValues[optionsSelectorPos] > 0.25f)
                            {
                                gameOptionsValues[optionsSelectorPos] -= 0.05f;
                            }
                        }
                        else
                        {
                            if (gameOptionsValues[optionsSelectorPos] <= 0.1f)
                            {
                                gameOptionsValues[optionsSelectorPos] = 0.1f;
                            }
                            else if (gameOptionsValues[optionsSelectorPos] > 0.1f)
                            {
                                gameOptionsValues[optionsSelectorPos] -= 0.05f;
                            }
                        }
                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = Mathf.RoundToInt(gameOptionsValues[optionsSelectorPos] * 100f) + "%";
                        moved[playerThatPressedOptions] = true;
                        SetGameMods();
                        StartCoroutine(waitInOptions());
                    }
                    else if (optionsSelectorPos == 5)
                    {
                        gameFlipped = !gameFlipped;
                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = gameFlipped ? "ON" : "OFF";
                        moved[playerThatPressedOptions] = true;
                        SetGameMods();
                        StartCoroutine(waitInOptions2());
                    }
                }
            }
            else if (crossActive[playerThatPressedOptions])
            {
                // Cross acts only on the last row, opening the score sub-screen with the cursor
                // index reset to 0.
                if (optionsSelectorPos == animated.gameOptionsSelectorPos.Length - 1)
                {
                    animated.soundEffects[1].Play();
                    // Transition reads menuIndex, not the cursor, so resetting the cursor index
                    // after it does not change which branch runs.
                    Transition(menuIndex, 102);
                    optionsSelectorPos = 0;
                    moveID[playerThatPressedOptions] = -1;
                }
            }
        }
    }
    /// <summary>
    /// Gameplay sub-screen for the device-based flow, with the same rules as the array overload.
    /// Reset, navigation and value changes are limited to the call whose playerIndex matches the
    /// stored menuID.
    /// </summary>
    public void GameOptionsTick(bool pressB, bool pressA, bool pressY, float stickY, float stickX, int playerIndex)
    {
        // B from any call backs out, as long as the stored slot is not mid-step.
        if (pressB && !IsPlayingAnything() && !moved[playerThatPressedOptions2.menuID]) //Back to Title
        {
            animated.soundEffects[2].Play();
            ResetGameOps(0, optionsSelectorPos);
            optionsSelectorPos = 4;
            Transition(menuIndex, 40);
            return;
        }

        // Unlike the options screen, the Y reset here also requires the call to be the stored
        // slot's.
        if (playerIndex == playerThatPressedOptions2.menuID)
        {
            if (pressY) //Reset to default
            {
                Global.ResetGameMods();
                Global.ResetAudioOptions();
                ResetOptionValues();
            }

            if (!moved[playerThatPressedOptions2.menuID])
            {
                if (stickY < -0.3f)
                {
                    animated.soundEffects[0].Play();
                    optionsSelectorPos += 1;

                    if (optionsSelectorPos <= animated.gameOptionsSelectorPos.Length - 1)
                    {
                        Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 0;
                    }
                    else if (optionsSelectorPos > animated.gameOptionsSelectorPos.Length - 1)
                    {
                        optionsSelectorPos = 0;

                        Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 1;
                    }

                    moved[playerThatPressedOptions2.menuID] = true;
                }
                if (stickY > 0.3f)
                {
                    animated.soundEffects[0].Play();
                    optionsSelectorPos -= 1;

                    if (optionsSelectorPos >= 0)
                    {
                        Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 2;
                    }
                    else if (optionsSelectorPos < 0)
                    {
                        optionsSelectorPos = animated.gameOptionsSelectorPos.Length - 1;

                        Vector3 newPos = animated.gameOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 3;
                    }

                    moved[playerThatPressedOptions2.menuID] = true;
                }
            }
            else
            {
                optionsMenuTextTimer += Time.deltaTime * 3f;
                switch (moveID[playerThatPressedOptions2.menuID])
                {
                    case 0:
                        animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenu[optionsSelectorPos - 1].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameOptionsMenu[optionsSelectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos - 1].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos - 1].transform.localPosition.y);

                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenuValues[optionsSelectorPos - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 1:
                        animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].color = Color.Lerp(animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].transform.localPosition.y);

                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenuValues[animated.gameOptionsSelectorPos.Length - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[animated.gameOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 2:
                        animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenu[optionsSelectorPos + 1].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameOptionsMenu[optionsSelectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos + 1].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos + 1].transform.localPosition.y);

                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenuValues[optionsSelectorPos + 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 3:
                        animated.gameOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenu[0].color = Color.Lerp(animated.gameOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.x, -2.7f, optionsMenuTextTimer), animated.gameOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameOptionsMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameOptionsMenu[0].transform.localPosition.x, -3, optionsMenuTextTimer), animated.gameOptionsMenu[0].transform.localPosition.y);

                        animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameOptionsMenuValues[0].GetComponent<TextMesh>().color = Color.Lerp(animated.gameOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    default:
                        break;
                }
            }

            // Same caps, floors and toggle as the array overload.
            if (!moved[playerThatPressedOptions2.menuID])
            {
                if (stickX > 0.3f)
                {
                    if (optionsSelectorPos != animated.gameOptionsSelectorPos.Length - 1)
                    {
                        animated.soundEffects[0].Play();

                        if (optionsSelectorPos != 5)
                        {
                            if (optionsSelectorPos == 4)
                            {
                                if (gameOptionsValues[optionsSelectorPos] >= 2f)
                                {
                                    gameOptionsValues[optionsSelectorPos] = 2f;
                                }
                                else if (gameOptionsValues[optionsSelectorPos] < 2f)
                                {
                                    gameOptionsValues[optionsSelectorPos] += 0.05f;
                                }
                            }
                            else
                            {
                                if (gameOptionsValues[optionsSelectorPos] >= 4f)
                                {
                                    gameOptionsValues[optionsSelectorPos] = 4f;
                                }
                                else if (gameOptionsValues[optionsSelectorPos] < 4f)
                                {
                                    gameOptionsValues[optionsSelectorPos] += 0.05f;
                                }
                            }
                            animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = Mathf.RoundToInt(gameOptionsValues[optionsSelectorPos] * 100f) + "%";
                            moved[playerThatPressedOptions2.menuID] = true;
                            SetGameMods();
                            StartCoroutine(waitInOptions());
                        }
                        else if (optionsSelectorPos == 5)
                        {
                            gameFlipped = !gameFlipped;
                            animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = gameFlipped ? "ON" : "OFF";
                            moved[playerThatPressedOptions2.menuID] = true;
                            SetGameMods();
                            StartCoroutine(waitInOptions2());
                        }
                    }
                }
                else if (stickX < -0.3f)
                {
                    if (optionsSelectorPos != animated.gameOptionsSelectorPos.Length - 1)
                    {
                        animated.soundEffects[0].Play();

                        if (optionsSelectorPos != 5)
                        {
                            if (optionsSelectorPos == 4)
                            {
                                if (gameOptionsValues[optionsSelectorPos] <= 0.25f)
                                {
                                    gameOptionsValues[optionsSelectorPos] = 0.25f;
                                }
                                else if (gameOptionsValues[optionsSelectorPos] > 0.25f)
                                {
                                    gameOptionsValues[optionsSelectorPos] -= 0.05f;
                                }
                            }
                            else
                            {
                                if (gameOptionsValues[optionsSelectorPos] <= 0.1f)
                                {
                                    gameOptionsValues[optionsSelectorPos] = 0.1f;
                                }
                                else if (gameOptionsValues[optionsSelectorPos] > 0.1f)
                                {
                                    gameOptionsValues[optionsSelectorPos] -= 0.05f;
                                }
                            }
                            animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = Mathf.RoundToInt(gameOptionsValues[optionsSelectorPos] * 100f) + "%";
                            moved[playerThatPressedOptions2.menuID] = true;
                            SetGameMods();
                            StartCoroutine(waitInOptions());
                        }
                        else if (optionsSelectorPos == 5)
                        {
                            gameFlipped = !gameFlipped;
                            animated.gameOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = gameFlipped ? "ON" : "OFF";
                            moved[playerThatPressedOptions2.menuID] = true;
                            SetGameMods();
                            StartCoroutine(waitInOptions2());
                        }
                    }
                }
                else if (pressA)
                {
                    if (optionsSelectorPos == animated.gameOptionsSelectorPos.Length - 1)
                    {
                        animated.soundEffects[1].Play();
                        Transition(menuIndex, 102);
                        optionsSelectorPos = 0;
                        moveID[playerThatPressedOptions2.menuID] = -1;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Score sub-screen for the array-based flow. Each row holds one integer score target, changed
    /// by 1 within 1 to 100 and sent to Global through SetGameMods. Cross has no action on this
    /// screen.
    /// </summary>
    public void GameModeOptionsTick()
    {
        // Backing out resets the row highlights to row 0 and puts the cursor index on the last
        // gameplay row, the row that leads here.
        if (buttonPressed(circleActive) && !IsPlayingAnything() && !moved[playerThatPressedOptions]) //Back to Title
        {
            animated.soundEffects[2].Play();
            ResetGameModeOps(0, optionsSelectorPos);
            optionsSelectorPos = animated.gameOptionsSelectorPos.Length - 1;
            Transition(menuIndex, 101);
            return;
        }

        if (buttonPressed(triActive)) //Reset to default
        {
            Global.ResetGameMods();
            Global.ResetAudioOptions();
            ResetOptionValues();
        }

        // Same navigation as the other options screens, using the score cursor and its targets.
        if (!moved[playerThatPressedOptions])
        {
            if (stickY[playerThatPressedOptions] < -0.3f)
            {
                animated.soundEffects[0].Play();
                optionsSelectorPos += 1;

                if (optionsSelectorPos <= animated.gameModeOptionsSelectorPos.Length - 1)
                {
                    Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 0;
                }
                else if (optionsSelectorPos > animated.gameModeOptionsSelectorPos.Length - 1)
                {
                    optionsSelectorPos = 0;

                    Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 1;
                }

                moved[playerThatPressedOptions] = true;
            }
            if (stickY[playerThatPressedOptions] > 0.3f)
            {
                animated.soundEffects[0].Play();
                optionsSelectorPos -= 1;

                if (optionsSelectorPos >= 0)
                {
                    Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 2;
                }
                else if (optionsSelectorPos < 0)
                {
                    optionsSelectorPos = animated.gameModeOptionsSelectorPos.Length - 1;

                    Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                    iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions, "easetype", iTween.EaseType.easeInOutCirc));
                    moveID[playerThatPressedOptions] = 3;
                }

                moved[playerThatPressedOptions] = true;
            }
        }
        else
        {
            // The highlighted row moves toward x -3.59 and the row just left toward x -3.89.
            optionsMenuTextTimer += Time.deltaTime * 3f;
            switch (moveID[playerThatPressedOptions])
            {
                case 0:
                    animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenu[optionsSelectorPos - 1].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameModeOptionsMenu[optionsSelectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos - 1].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos - 1].transform.localPosition.y);

                    animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenuValues[optionsSelectorPos - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 1:
                    animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].color = Color.Lerp(animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[animated.gameModeOptionsMenu.Length - 1].transform.localPosition.y);

                    animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenuValues[animated.gameModeOptionsSelectorPos.Length - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 2:
                    animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenu[optionsSelectorPos + 1].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameModeOptionsMenu[optionsSelectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos + 1].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos + 1].transform.localPosition.y);

                    animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenuValues[optionsSelectorPos + 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                case 3:
                    animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenu[0].color = Color.Lerp(animated.gameModeOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                    animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                    animated.gameModeOptionsMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[0].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[0].transform.localPosition.y);

                    animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                    animated.gameModeOptionsMenuValues[0].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                    break;
                default:
                    break;
            }
        }

        // Scores change only when no step is in flight; every row accepts horizontal input, since
        // this screen has no link row.
        if (!moved[playerThatPressedOptions])
        {
            if (stickX[playerThatPressedOptions] > 0.3f)
            {
                animated.soundEffects[0].Play();

                // Score targets rise by 1 up to 100, and at 100 a push leaves the value at 100;
                // lowering stops at 1. From 20, one push right gives 21, and the label shows "21".
                if (gameModeOptionsValues[optionsSelectorPos] >= 100)
                {
                    gameModeOptionsValues[optionsSelectorPos] = 100;
                }
                else if (gameModeOptionsValues[optionsSelectorPos] < 100)
                {
                    gameModeOptionsValues[optionsSelectorPos]++;
                }

                animated.gameModeOptionsMenuValues[optionsSelectorPos].text = gameModeOptionsValues[optionsSelectorPos].ToString();
                moved[playerThatPressedOptions] = true;
                SetGameMods();
                StartCoroutine(waitInOptions());
            }
            else if (stickX[playerThatPressedOptions] < -0.3f)
            {
                animated.soundEffects[0].Play();

                if (gameModeOptionsValues[optionsSelectorPos] <= 1)
                {
                    gameModeOptionsValues[optionsSelectorPos] = 1;
                }
                else if (gameModeOptionsValues[optionsSelectorPos] > 1)
                {
                    gameModeOptionsValues[optionsSelectorPos]--;
                }

                animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = gameModeOptionsValues[optionsSelectorPos].ToString();
                moved[playerThatPressedOptions] = true;
                SetGameMods();
                StartCoroutine(waitInOptions());
            }


        }
    }
    /// <summary>
    /// Score sub-screen for the device-based flow. B from any call backs out, while reset,
    /// navigation and score changes act only in the options player's call.
    /// </summary>
    public void GameModeOptionsTick(bool pressB, bool pressY, float stickY, float stickX, int playerIndex)
    {
        if (pressB && !IsPlayingAnything() && !moved[playerThatPressedOptions2.menuID]) //Back to Title
        {
            animated.soundEffects[2].Play();
            ResetGameModeOps(0, optionsSelectorPos);
            optionsSelectorPos = animated.gameOptionsSelectorPos.Length - 1;
            Transition(menuIndex, 101);
            return;
        }

        if (playerThatPressedOptions2.menuID == playerIndex)
        {
            if (pressY) //Reset to default
            {
                Global.ResetGameMods();
                Global.ResetAudioOptions();
                ResetOptionValues();
            }

            if (!moved[playerThatPressedOptions2.menuID])
            {
                if (stickY < -0.3f)
                {
                    animated.soundEffects[0].Play();
                    optionsSelectorPos += 1;

                    if (optionsSelectorPos <= animated.gameModeOptionsSelectorPos.Length - 1)
                    {
                        Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 0;
                    }
                    else if (optionsSelectorPos > animated.gameModeOptionsSelectorPos.Length - 1)
                    {
                        optionsSelectorPos = 0;

                        Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 1;
                    }

                    moved[playerThatPressedOptions2.menuID] = true;
                }
                if (stickY > 0.3f)
                {
                    animated.soundEffects[0].Play();
                    optionsSelectorPos -= 1;

                    if (optionsSelectorPos >= 0)
                    {
                        Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 2;
                    }
                    else if (optionsSelectorPos < 0)
                    {
                        optionsSelectorPos = animated.gameModeOptionsSelectorPos.Length - 1;

                        Vector3 newPos = animated.gameModeOptionsSelectorPos[optionsSelectorPos].localPosition;

                        iTween.MoveTo(animated.gameModeOptionsSelector, iTween.Hash("position", newPos, "isLocal", true, "time", 0.2f, "onComplete", "OnMoveComplete", "onCompleteTarget", this.gameObject, "oncompleteparams", playerThatPressedOptions2.menuID, "easetype", iTween.EaseType.easeInOutCirc));
                        moveID[playerThatPressedOptions2.menuID] = 3;
                    }

                    moved[playerThatPressedOptions2.menuID] = true;
                }
            }
            else
            {
                optionsMenuTextTimer += Time.deltaTime * 3f;
                switch (moveID[playerThatPressedOptions2.menuID])
                {
                    case 0:
                        animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenu[optionsSelectorPos - 1].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameModeOptionsMenu[optionsSelectorPos - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos - 1].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos - 1].transform.localPosition.y);

                        animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenuValues[optionsSelectorPos - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 1:
                        animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].color = Color.Lerp(animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[animated.gameModeOptionsMenu.Length - 1].transform.localPosition.y);

                        animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenuValues[animated.gameModeOptionsSelectorPos.Length - 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[animated.gameModeOptionsSelectorPos.Length - 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 2:
                        animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenu[optionsSelectorPos + 1].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameModeOptionsMenu[optionsSelectorPos + 1].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos + 1].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos + 1].transform.localPosition.y);

                        animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenuValues[optionsSelectorPos + 1].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos + 1].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    case 3:
                        animated.gameModeOptionsMenu[optionsSelectorPos].color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenu[0].color = Color.Lerp(animated.gameModeOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);

                        animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.x, -3.59f, optionsMenuTextTimer), animated.gameModeOptionsMenu[optionsSelectorPos].transform.localPosition.y);
                        animated.gameModeOptionsMenu[0].transform.localPosition = new Vector3(Mathf.Lerp(animated.gameModeOptionsMenu[0].transform.localPosition.x, -3.89f, optionsMenuTextTimer), animated.gameModeOptionsMenu[0].transform.localPosition.y);

                        animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[optionsSelectorPos].color, new Color(1, 1, 1, 1), optionsMenuTextTimer);
                        animated.gameModeOptionsMenuValues[0].GetComponent<TextMesh>().color = Color.Lerp(animated.gameModeOptionsMenu[0].color, new Color(.4f, .4f, .4f, .6f), optionsMenuTextTimer);
                        break;
                    default:
                        break;
                }
            }

            // Same 1 to 100 range and single-step changes as the array overload.
            if (!moved[playerThatPressedOptions2.menuID])
            {
                if (stickX > 0.3f)
                {
                    animated.soundEffects[0].Play();

                    if (gameModeOptionsValues[optionsSelectorPos] >= 100)
                    {
                        gameModeOptionsValues[optionsSelectorPos] = 100;
                    }
                    else if (gameModeOptionsValues[optionsSelectorPos] < 100)
                    {
                        gameModeOptionsValues[optionsSelectorPos]++;
                    }

                    animated.gameModeOptionsMenuValues[optionsSelectorPos].text = gameModeOptionsValues[optionsSelectorPos].ToString();
                    moved[playerThatPressedOptions2.menuID] = true;
                    SetGameMods();
                    StartCoroutine(waitInOptions());
                }
                else if (stickX < -0.3f)
                {
                    animated.soundEffects[0].Play();

                    if (gameModeOptionsValues[optionsSelectorPos] <= 1)
                    {
                        gameModeOptionsValues[optionsSelectorPos] = 1;
                    }
                    else if (gameModeOptionsValues[optionsSelectorPos] > 1)
                    {
                        gameModeOptionsValues[optionsSelectorPos]--;
                    }

                    animated.gameModeOptionsMenuValues[optionsSelectorPos].GetComponent<TextMesh>().text = gameModeOptionsValues[optionsSelectorPos].ToString();
                    moved[playerThatPressedOptions2.menuID] = true;
                    SetGameMods();
                    StartCoroutine(waitInOptions());
                }
            }
        }
    }

    /// <summary>
    /// Per-frame driver. It runs the first-startup intro, ticks the controller handler until a load
    /// starts, loads the chosen scene after the darkener, waits out a controller disconnect, and
    /// runs the one-second timer.
    /// </summary>
    void Update()
    {
        // After the movie, counts the delay down; at 0 or below it plays BGFFEIntro and the audio
        // on the background's FFE child, once.
        if (isIntro && !animated.NVIDIAIntroDone)
        {
            if (animated.NVIDIATimer <= 0f)
            {
                animated.background.Play("BGFFEIntro");
                animated.background.transform.FindChild("FFE").GetComponent<AudioSource>().Play();
                animated.NVIDIAIntroDone = true;
            }
            else
            {
                animated.NVIDIATimer -= Time.deltaTime;
            }
        }

        // When BGFFEIntro has ended, hands off to BGIntro, the fade and the background audio, with
        // the menu music starting 2.2 seconds later. Clearing firstStartup and isIntro makes this
        // run once per app run.
        if (!animated.background.IsPlaying("BGFFEIntro") && Global.firstStartup && isIntro && animated.NVIDIAIntroDone)
        {
            animated.background.Play("BGIntro");
            transform.FindChild("fade").GetComponent<Animation>().Play("FadeIn");
            animated.background.GetComponent<AudioSource>().Play();
            GameObject.Find("MenuMusic").GetComponent<AudioSource>().PlayDelayed(2.2f);
            Global.firstStartup = false;
            isIntro = false;
        }

        // Menu input stops once loadingMap is set or while a controller disconnect is pending.
        if (!loadingMap && !controllerDCed)
        {
            androidMenuController.Tick();
        }
        else if (loadingMap)
        {
            // Loading begins only after the darkener clip has stopped, and Global.playingMap
            // records the scene first.
            if (!animated.TransitionDarkener.isPlaying)
            {
                Global.playingMap = maps[currentMapPos].LoadScene;
                Application.LoadLevel(maps[currentMapPos].LoadScene);
            }
        }
        else if (controllerDCed && InputManager.ActiveDevice.Action1)
        {
            // Pressing Action1 on the active device ends the disconnect wait and moves the
            // ControllerDC object to a fixed position.
            controllerDCed = false;
            GameObject.Find("ControllerDC").transform.position = new Vector3(0f, 31f, .36f);
        }

        // haveGatheredUID is set once the timer passes 1 second, and the timer stops counting.
        if (gatherUIDTimer > 1f)
        {
            if (!haveGatheredUID)
            {
                haveGatheredUID = true;
            }
        }
        else
        {
            gatherUIDTimer += Time.deltaTime;
        }
    }

    /// <summary>
    /// Copies Global into the local arrays.
    /// </summary>
    void LoadGameModVals()
    {
        // The index order here must match both the SetGameMods argument order and the label rows:
        // 0 jump height, 1 dash length, 2 dash cooldown, 3 block bash, 4 gravity.
        gameOptionsValues[0] = Global.gameMods.jumpHeight;
        gameOptionsValues[1] = Global.gameMods.dashLength;
        gameOptionsValues[2] = Global.gameMods.dashCD;
        gameOptionsValues[3] = Global.gameMods.blockBash;
        gameOptionsValues[4] = Global.gameMods.gravity;
        gameFlipped = Global.gameMods.flipped;

        // Score targets come across in the same slot order that SetGameMods sends them back.
        gameModeOptionsValues[0] = Global.gameMods.CHScoreTW;
        gameModeOptionsValues[1] = Global.gameMods.KOTHScoreTW;
        gameModeOptionsValues[2] = Global.gameMods.DMScoreTW;
        gameModeOptionsValues[3] = Global.gameMods.TDMScoreTW;
        gameModeOptionsValues[4] = Global.gameMods.SOCScoreTW;
    }

    /// <summary>
    /// Sends the local values to Global in a fixed argument order: the five multipliers, the
    /// flipped flag, then the five score targets. It is called after each change on the gameplay
    /// and score screens, and in Start and ResetOptionValues.
    /// </summary>
    void SetGameMods()
    {
        Global.SetGameMods(gameOptionsValues[0], gameOptionsValues[1], gameOptionsValues[2], gameOptionsValues[3], gameOptionsValues[4], gameFlipped, gameModeOptionsValues[0], gameModeOptionsValues[1], gameModeOptionsValues[2], gameModeOptionsValues[3], gameModeOptionsValues[4]);
    }

    /// <summary>
    /// Snaps the options highlight without a fade: row NextPos to white at x 0.72 and prevPos to
    /// grey at x 1.02, with the value labels coloured to match. It is called with NextPos 0 on
    /// exit; when the cursor is already on row 0, nothing changes.
    /// </summary>
    void ResetOpts(int NextPos, int prevPos)
    {
        if (NextPos != prevPos)
        {
            animated.optionsMenu[NextPos].color = new Color(1, 1, 1, 1);
            animated.optionsMenu[prevPos].color = new Color(.4f, .4f, .4f, .6f);

            animated.optionsMenu[NextPos].transform.localPosition = new Vector3(.72f, animated.optionsMenu[NextPos].transform.localPosition.y);
            animated.optionsMenu[prevPos].transform.localPosition = new Vector3(1.02f, animated.optionsMenu[prevPos].transform.localPosition.y);

            animated.optionsMenuValues[NextPos].GetComponent<TextMesh>().color = new Color(1, 1, 1, 1);
            animated.optionsMenuValues[prevPos].GetComponent<TextMesh>().color = new Color(.4f, .4f, .4f, .6f);
        }
    }

    /// <summary>
    /// Score-screen version: highlighted x -3.59, dimmed x -3.89, with z taken from the NextPos
    /// label for both rows.
    /// </summary>
    void ResetGameModeOps(int NextPos, int prevPos)
    {
        if (NextPos != prevPos)
        {
            animated.gameModeOptionsMenu[NextPos].color = new Color(1, 1, 1, 1);
            animated.gameModeOptionsMenu[prevPos].color = new Color(.4f, .4f, .4f, .6f);

            animated.gameModeOptionsMenu[NextPos].transform.localPosition = new Vector3(-3.59f, animated.gameModeOptionsMenu[NextPos].transform.localPosition.y, animated.gameModeOptionsMenu[NextPos].transform.localPosition.z);
            animated.gameModeOptionsMenu[prevPos].transform.localPosition = new Vector3(-3.89f, animated.gameModeOptionsMenu[prevPos].transform.localPosition.y, animated.gameModeOptionsMenu[NextPos].transform.localPosition.z);

            animated.gameModeOptionsMenuValues[NextPos].GetComponent<TextMesh>().color = new Color(1, 1, 1, 1);
            animated.gameModeOptionsMenuValues[prevPos].GetComponent<TextMesh>().color = new Color(.4f, .4f, .4f, .6f);
        }
    }

    /// <summary>
    /// Gameplay-screen version: highlighted x -2.7, dimmed x -3.
    /// </summary>
    void ResetGameOps(int NextPos, int prevPos)
    {
        if (NextPos != prevPos)
        {
            animated.gameOptionsMenu[NextPos].color = new Color(1, 1, 1, 1);
            animated.gameOptionsMenu[prevPos].color = new Color(.4f, .4f, .4f, .6f);

            animated.gameOptionsMenu[NextPos].transform.localPosition = new Vector3(-2.7f, animated.gameOptionsMenu[NextPos].transform.localPosition.y);
            animated.gameOptionsMenu[prevPos].transform.localPosition = new Vector3(-3, animated.gameOptionsMenu[prevPos].transform.localPosition.y);

            animated.gameOptionsMenuValues[NextPos].GetComponent<TextMesh>().color = new Color(1, 1, 1, 1);
            animated.gameOptionsMenuValues[prevPos].GetComponent<TextMesh>().color = new Color(.4f, .4f, .4f, .6f);
        }
    }

    /// <summary>
    /// Display name for a game type. HeadHunter is shown as CRYSTAL HUNT, and Tutorial and any
    /// unlisted value get the same fallback text.
    /// </summary>
    string GameTypeToString(WinState.GameType type)
    {
        switch (type)
        {
            case WinState.GameType.Deathmatch:
                return "DEATHMATCH";
            case WinState.GameType.TDM:
                return "TEAM DEATHMATCH";
            case WinState.GameType.KOTH:
                return "KING OF THE HILL";
            case WinState.GameType.HeadHunter:
                return "CRYSTAL HUNT";
            case WinState.GameType.Tutorial:
                return "ERMAC";
            case WinState.GameType.Juggernaut:
                return "JUGGERNAUT";
            case WinState.GameType.Soccer:
                return "SOCCER";
            default:
                return "ERMAC";
        }
    }

    /// <summary>
    /// Calls OnMoveComplete for a slot after a delay, for moves such as character select steps
    /// where no tween supplies a completion callback.
    /// </summary>
    IEnumerator OnMoveCompleteIE(int whatMove, float time)
    {
        yield return new WaitForSeconds(time);

        OnMoveComplete(whatMove);
    }

    /// <summary>
    /// Also invoked by iTween's onComplete, with the slot passed as oncompleteparams. Besides
    /// releasing that slot, it resets both highlight lerp factors, so the next fade starts from 0.
    /// </summary>
    void OnMoveComplete(int whatMove)
    {
        moved[whatMove] = false;
        mainMenuTextTimer = 0f;
        optionsMenuTextTimer = 0f;
    }

    /// <summary>
    /// True when any locked slot sits on roster position whatChar. For example, with slot 1 locked
    /// on 2, IsOccupiedChar(2) is true and IsOccupiedChar(3) is false. Unlocked slots never count.
    /// </summary>
    bool IsOccupiedChar(int whatChar)
    {
        bool test = false;
        for (int i = 0; i < 4; i++)
        {
            if (pCharsLocked[i])
            {
                if (selectorsPos[i] == whatChar)
                {
                    return true;
                }
                else
                {
                    test = false;
                }
            }
        }
        return test;
    }

    /// <summary>
    /// Plays the clips for a recognised from/to pair and sets menuIndex. Any other pair, such as 40
    /// to 39 from Back, does nothing and leaves menuIndex unchanged.
    /// </summary>
    void Transition(int from, int to)
    {
        // Title to main menu: bars fade in, the title darkens, and the press prompt is hidden
        // until the return branch below restores it.
        if (from == 0 && to == 1)
        {
            animated.soundEffects[1].Play();
            animated.controlBar1.Play("BarsFadeIn");
            animated.controlBar2.Play("BarsFadeIn");
            animated.MainMenu.Play("MainMenuBGOpen");
            animated.TitleScreenDarkener.Play("TitleScreenDarkener");
            animated.PressXText.text = string.Empty;
            animated.CrossButton.enabled = false;
            menuIndex = to;
        }
        else if (from == 1 && to == 0)
        {
            // Main menu back to title reverses the opening, restoring the prompt text and button.
            animated.MainMenu.Play("MainMenuBGClose");
            animated.controlBar1.Play("BarsFadeOut");
            animated.controlBar2.Play("BarsFadeOut");
            animated.TitleScreenDarkener.Play("TitleScreenDarkenerBack");
            animated.PressXText.text = "PRESS";
            animated.CrossButton.enabled = true;
            menuIndex = to;
        }
        else if (from == 1 && to == 2)
        {
            // Main menu to character select opens the roster, select and back prompts.
            animated.soundEffects[1].Play();
            animated.TitleScreenDarkener.Play("TitleScreenDarkenerComplete");
            animated.MainMenu.Play("MainMenuBGClose");
            animated.ChooseChar.Play("ChooseCharOpen");
            animated.CharGroup.Play("CharGroupOpen");
            animated.SelectButton.Play("SelectOpen");
            animated.Back.Play("BackOpen");
            menuIndex = to;
        }
        else if (from == 2 && to == 1)
        {
            // Character select back to main menu closes those prompts and reopens the menu
            // background.
            animated.MainMenu.Play("MainMenuBGOpen");
            animated.TitleScreenDarkener.Play("TitleScreenDarkenerCompleteBack");
            animated.CharGroup.Play("CharGroupClose");
            animated.Back.Play("BackClose");
            animated.SelectButton.Play("SelectClose");
            animated.ChooseChar.Play("ChooseCharClose");
            menuIndex = to;
        }
        else if (from == 2 && to == 3)
        {
            // Character select to map screen: the roster closes and the map, thumbnails and
            // pointer appear.
            animated.soundEffects[1].Play();
            animated.howToPlayGameMode.Play("StartMatchOpen");
            animated.ChooseChar.Play("ChooseCharClose");
            animated.MapScreenMap.Play("MapScreenMapOpen");
            animated.CharGroup.Play("CharGroupClose");
            animated.StartMatch.Play("StartMatchClose");
            animated.MapThumbnails.Play("MapThumbnailsOpen");
            animated.MapPointer.gameObject.SetActive(true);

            // Hands the selections to Global and maps each slot's roster position to an avatar (0
            // NewPanda, 1 Squid, 2 Bat, 3 Lion, anything else Original) for all four slots, locked
            // or not.
            Global.selectedChars = selectorsPos;
            Global.playerAmountPlaying = lockedAmount;

            // Cleared so the side panels open for the first map after the usual delay.
            mapSideIsIn = false;

            Global.playingPlayers = pCharsLocked;

            for (int i = 0; i < 4; i++)
            {
                switch (selectorsPos[i])
                {
                    case 0:
                        Global.avatars[i] = AvatarManager.avatarType.NewPanda;
                        break;
                    case 1:
                        Global.avatars[i] = AvatarManager.avatarType.Squid;
                        break;
                    case 2:
                        Global.avatars[i] = AvatarManager.avatarType.Bat;
                        break;
                    case 3:
                        Global.avatars[i] = AvatarManager.avatarType.Lion;
                        break;
                    default:
                        Global.avatars[i] = AvatarManager.avatarType.Original;
                        break;
                }
            }

            menuIndex = to;
        }
        else if (from == 3 && to == 2)
        {
            // Map screen back to character select closes the map elements, the side panels and the
            // pointer.
            animated.CharGroup.Play("CharGroupOpen");
            animated.howToPlayGameMode.Play("StartMatchClose");
            animated.MapScreenMap.Play("MapScreenMapClose");
            animated.MapThumbnails.Play("MapThumbnailsClose");
            animated.ChooseChar.Play("ChooseCharOpen");
            animated.sidesLeft.Play("ClanLeftClose");
            animated.sidesRight.Play("ClanRightClose");
            animated.MapPointer.gameObject.SetActive(false);
            mapSideIsIn = false;
            // The 2-to-3 branch closed the Start Match prompt while displayingStartMatch stayed
            // true, so it is reopened here; the tick would not reopen it.
            if (lockedAmount >= 2)
            {
                animated.StartMatch.Play("StartMatchOpen");
            }
            menuIndex = to;
        }
        else if (from == 1 && to == 20)//Credits
        {
            // Main menu to credits starts the credits text clip.
            animated.soundEffects[1].Play();
            animated.MainMenu.Play("MainMenuBGClose");
            animated.CreditsText.GetComponent<Animation>().Play("CreditsText");
            animated.Back.Play("BackOpen");
            menuIndex = to;
        }
        else if (from == 20 && to == 1)//Credists
        {
            animated.MainMenu.Play("MainMenuBGOpen");
            // Stops the credits clip and puts the text back at a world y of -172.53.
            animated.CreditsText.GetComponent<Animation>().Stop("CreditsText");
            Vector3 temp = animated.CreditsText.transform.position;
            temp.y = -172.53f;
            animated.CreditsText.transform.position = temp;
            animated.Back.Play("BackClose");
            menuIndex = to;
        }
        else if (from == 1 && to == 40)//Options
        {
            // Main menu to options opens the options panel and the reset prompt.
            animated.soundEffects[1].Play();
            animated.Options.Play("OptionsOpen");
            animated.MainMenu.Play("MainMenuBGClose");
            animated.Reset.Play("DefIn");
            animated.Back.Play("BackOpen");
            menuIndex = to;
        }
        else if (from == 40 && to == 1)//Options
        {
            animated.Options.Play("OptionsClose");
            // Puts the options cursor back on row 0, matching the optionsSelectorPos reset done by
            // the options ticks.
            animated.OptionsSelector.transform.position = animated.OptionsSelectorPos[0].position;
            animated.MainMenu.Play("MainMenuBGOpen");
            animated.Reset.Play("DefOut");
            animated.Back.Play("BackClose");
            menuIndex = to;
        }
        else if (from == 20 && to == 3)//Guest gamemode tutorial start
        {
            animated.TitleScreenDarkener.Play("TitleScreenDarkener");
            // Entry from Start when a new map is requested. It restores the choosing device from
            // Global and sets its menuID to its index in Global.inputDevices, which the map screen
            // compares with each call's slot. Title elements are hidden as if the main menu had
            // been passed through.
            playerThatPressedOptions2 = Global.playerThatPressedSelectNewMap;
            playerThatPressedOptions2.menuID = Global.inputDevices.IndexOf(playerThatPressedOptions2);
            animated.controlBar1.Play("BarsFadeIn");
            animated.controlBar2.Play("BarsFadeIn");
            animated.PressXText.text = string.Empty;
            animated.CrossButton.enabled = false;
            animated.SelectButton.Play("SelectOpen");
            animated.Back.Play("BackOpen");
            animated.MapScreenMap.Play("MapScreenMapOpen");
            animated.MapThumbnails.Play("MapThumbnailsOpen");
            animated.howToPlayGameMode.Play("StartMatchOpen");
            animated.MapPointer.gameObject.SetActive(true);

            // Teams are preset as slots 0 and 1 on team 0 and slots 2 and 3 on team 1, with a
            // fresh two-entry team count array.
            Global.playerTeams = new int[] { 0, 0, 1, 1 };
            Global.playerAmountTeams = new int[2];

            menuIndex = to;
        }
        else if (from == 40 && to == 101)//Gamemode Options
        {
            // Options to gameplay sub-screen.
            animated.gameOptions.Play("GameplayOpen");
            menuIndex = to;
        }
        else if (from == 101 && to == 40)
        {
            animated.gameOptions.Play("GameplayClose");
            // The options cursor returns to row 4, the row that opened this sub-screen, and the
            // gameplay cursor is reset to row 0 for the next visit.
            animated.OptionsSelector.transform.position = animated.OptionsSelectorPos[4].position;
            animated.gameOptionsSelector.transform.position = animated.gameOptionsSelectorPos[0].position;
            menuIndex = to;
        }
        else if (from == 101 && to == 102)
        {
            // Gameplay to score sub-screen, with the score arrow clip on the gameplay panel's
            // ScoreVal child.
            animated.gameModeOptions.Play("GameModesOpen");
            animated.gameOptions.transform.FindChild("ScoreVal").GetComponent<Animation>().Play("scoreArrowOpen");
            menuIndex = to;
        }
        else if (from == 102 && to == 101)
        {
            // Score sub-screen back to gameplay; the score cursor is reset to row 0 for the next
            // visit.
            animated.gameModeOptions.Play("GameModesClose");
            animated.gameModeOptionsSelector.transform.position = animated.gameModeOptionsSelectorPos[0].position;
            animated.gameOptions.transform.FindChild("ScoreVal").GetComponent<Animation>().Play("scoreArrowClose");
            menuIndex = to;
        }
        else if (to == 900)
        {
            // Reached from any screen: fades the menu music and starts the darkener, which Update
            // waits on before loading.
            MusicFade musFade = GameObject.Find("MenuMusic").GetComponent<MusicFade>();
            musFade.FadeOutMusic();
            animated.TransitionDarkener.Play("TransitionDarkenerClose");
            menuIndex = to;
        }
    }

    /// <summary>
    /// Clears every slot's moved flag after 0.1 seconds, which sets the repeat rate for held value
    /// changes. It does not reset the highlight timers.
    /// </summary>
    IEnumerator waitInOptions()
    {
        yield return new WaitForSeconds(0.1f);
        for (int i = 0; i < 4; i++)
        {
            moved[i] = false;
        }
    }

    /// <summary>
    /// Slower 0.3 second version, used after toggles so a held stick does not flip them every few
    /// frames.
    /// </summary>
    IEnumerator waitInOptions2()
    {
        yield return new WaitForSeconds(0.3f);
        for (int i = 0; i < 4; i++)
        {
            moved[i] = false;
        }
    }
}
