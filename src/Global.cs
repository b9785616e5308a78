/*
 * Static state shared by menus and matches for four player slots: chosen characters and avatars,
 * who is playing, teams, scores, jump counts, map, game type, audio levels and game modifiers.
 * Reset restores the per-match fields by assigning new arrays. Audio options and game modifiers
 * have their own reset methods, while the session Guid and input devices are not reset here.
 * CalculateTeamPlayers reads playingPlayers and playerTeams, so it belongs after slots and teams
 * are chosen.
 */
using System;
using System.Collections.Generic;
using InControl;
using UnityEngine;

[Serializable]
public class PChar
{
    public Material Unselected;
    public string name = "NA_PChar";
}

[Serializable]
public class Map
{
    public string name = "Default Name";

#region Nested type: MapTheme
    /// <summary>
    /// Values are set explicitly and out of declaration order, so casting an int picks by value: 0
    /// is Lion, and default(MapTheme) is Lion even though the theme field below starts at Panda.
    /// </summary>
    public enum MapTheme
    {
        Vampire = 3,
        Squid = 2,
        Lion = 0,
        Panda = 1,
        Soccer = 4
    }
#endregion

    public MapTheme theme = MapTheme.Panda;
    public WinState.GameType gameType;
    public Transform MapPoint;
    public Material Thumbnail;
    public int LoadScene;
}

public static class Global
{
    public static bool firstStartup = true;
    public static string[] mapNames;

    public static int currentMapIndex;
    public static int playerAmountPlaying = 0;
    public static Guid playSessionID;
    public static int[] selectedChars = new int[4];
    public static AvatarManager.avatarType[] avatars = new[]
    {
        AvatarManager.avatarType.Original,
        AvatarManager.avatarType.Original,
        AvatarManager.avatarType.Original,
        AvatarManager.avatarType.Original
    };
    public static bool[] playingPlayers = new bool[4];
    public static int[,] playerScores = new int [4, 4];
    /// <summary>
    /// Slots 0 and 1 start on team 0 and slots 2 and 3 on team 1; each value indexes
    /// playerAmountTeams, so only 0 and 1 are valid.
    /// </summary>
    public static int[] playerTeams = new[] {0, 0, 1, 1};
    public static string[] playerUIDs = new[] {String.Empty, String.Empty, String.Empty, String.Empty};
    public static int[] playerAmountTeams = new int[2];
    public static int playingMap = 0;
    public static int winningPlayer = 0;
    public static float[] audioValues = new[] {.9f, .75f, .5f};
    public static WinState.GameType playingGametype = WinState.GameType.Deathmatch;
    public static bool showTut = true;
    public static bool playNewMap = false;
    /// <summary>
    /// Unsigned count per player slot, incremented by PlayerJump and cleared by Reset and at the
    /// start of each match.
    /// </summary>
    public static uint[] playerJumps = new uint[4];

    public static List<InputDevice> inputDevices;
    public static InputDevice playerThatPressedSelectNewMap;
    public static string debugString;

    public static GameModifier gameMods;
    public static bool editedGameMods = false;

    public static void GenerateNewGuid()
    {
        playSessionID = Guid.NewGuid();
    }

    public static void PlayerJump(int player)
    {
        // Player is a slot index from 0 to 3; any other value throws IndexOutOfRangeException.
        playerJumps[player]++;
    }

    /// <summary>
    /// Each assignment writes into the static struct field in place, and the modifiers are then
    /// marked as edited.
    /// </summary>
    public static void SetGameMods(float jumpH, float dashL, float dashCD, float blockB, float gravity, bool flipped,
                                    int CH, int KOTH, int DM, int TDM, int SOC)
    {
        gameMods.jumpHeight = jumpH;
        gameMods.dashLength = dashL;
        gameMods.dashCD = dashCD;
        gameMods.blockBash = blockB;
        gameMods.gravity = gravity;
        gameMods.flipped = flipped;
        gameMods.CHScoreTW = CH;
        gameMods.KOTHScoreTW = KOTH;
        gameMods.DMScoreTW = DM;
        gameMods.TDMScoreTW = TDM;
        gameMods.SOCScoreTW = SOC;
        editedGameMods = true;
    }

    public static void ResetGameMods()
    {
        SetGameMods(1, 1, 1, 1, 1, false, 20, 3, 10, 5, 15);
        // Must follow SetGameMods, which sets editedGameMods to true, so the default values are
        // not counted as an edit.
        editedGameMods = false;
    }

    public static void ResetAudioOptions()
    {
        showTut = true;
        // A new array is assigned, so code still holding the old array keeps the old values.
        audioValues = new[] {.9f, .75f, .5f};
    }

    public static void Reset()
    {
        playNewMap = false;

        currentMapIndex = 0;
        selectedChars = new int[4];
        avatars = new[]
        {
            AvatarManager.avatarType.Original,
            AvatarManager.avatarType.Original,
            AvatarManager.avatarType.Original,
            AvatarManager.avatarType.Original
        };
        playingPlayers = new bool[4];
        playerScores = new int [4, 4];
        playerTeams = new[] {0, 0, 1, 1};
        playerAmountTeams = new int[2];
        playerJumps = new uint[4];
        playingMap = 0;
        playingGametype = WinState.GameType.Deathmatch;
    }

    public static void CalculateTeamPlayers()
    {
        // Adds to the existing counts without clearing them; after Reset both counts start at
        // zero. Example: playingPlayers {true, false, true, true} with teams {0, 0, 1, 1} gives
        // playerAmountTeams {1, 2}.
        for (int i = 0; i < 4; i++)
            if (playingPlayers[i])
                playerAmountTeams[playerTeams[i]]++;
    }

    public struct GameModifier
    {
        public float jumpHeight;
        public float dashLength;
        public float dashCD;
        public float blockBash;
        public float gravity;
        public bool flipped;

        public int CHScoreTW;
        public int KOTHScoreTW;
        public int DMScoreTW;
        public int TDMScoreTW;
        public int SOCScoreTW;
    }
}
