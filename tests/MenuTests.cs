// The menu, scene 0, through the scene the example builds, with gamepads driven through the
// InControl replacement and what the screen shows read back; then the rules they rest on.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class MenuTests : IDisposable
{
	/// <summary>
	/// The prefs path comes from Harness.Fresh and is passed back to it, so a restart reuses the
	/// same file; Dispose deletes it after each test.
	/// </summary>
	string prefs;

	public void Dispose()
	{
		// prefs stays null when a test never started the menu.
		if (prefs != null && File.Exists(prefs))
			File.Delete(prefs);
	}

	static MenuScript Menu { get { return Harness.Find<MenuScript>("Menu"); } }
	static string Text(string name) { return Harness.Find<TextMesh>(name).text; }
	static string Mat(string name) { return Harness.Find<Renderer>(name).material.name; }
	static bool Playing(string name, string clip) { return Harness.Find<Animation>(name).IsPlaying(clip); }
	/// <summary>
	/// The particle system under the first grandchild of P{n}Char plays while that player's
	/// character is locked.
	/// </summary>
	static bool Sparkling(int player) { return Host.FindAny("P" + player + "Char").transform.GetChild(0).GetChild(0).GetComponent<ParticleSystem>().isPlaying; }

	/// <summary>
	/// The default 0.6 s after a tap lets menu animations finish before the next input.
	/// </summary>
	static void Tap(int pad, string control, float value = 1, float after = 0.6f) { Match.Tap(pad, control, value, after); }

	/// <summary>
	/// Keeping the control pressed lets the value repeat its steps for the given seconds; the 0.4 s
	/// after release lets the last step show.
	/// </summary>
	static void Hold(int pad, string control, float value, float seconds)
	{
		Host.Pad(pad, control, value);
		Host.Wait(seconds);
		Host.Pad(pad, control, 0);
		Host.Wait(0.4f);
	}

	static void Up(int pad = 1) { Tap(pad, "LeftStickY", 1, 0.3f); }
	static void Down(int pad = 1) { Tap(pad, "LeftStickY", -1, 0.3f); }
	static void Left(int pad = 1) { Tap(pad, "LeftStickX", -1, 0.4f); }
	static void Right(int pad = 1) { Tap(pad, "LeftStickX", 1, 0.4f); }

	void ToMainMenu()
	{
		// A fresh start of scene 0 with pad 1 plugged in; Y gets past the title.
		prefs = Harness.Fresh(0, prefs);
		Host.Attach(1);
		Tap(1, "Action4");
	}

	void ToOptions()
	{
		ToMainMenu();
		// Options is the second row, one Down from the top.
		Down();
		Tap(1, "Action1");
	}

	/// <summary>Options, up to the last row (wrapping), A.</summary>
	void ToGameplay()
	{
		ToOptions();
		Up();
		Tap(1, "Action1");
	}

	void ToCharacterSelect()
	{
		ToMainMenu();
		// Pad 2 is plugged in before entering character select, so it can join there.
		Host.Attach(2);
		Tap(1, "Action1", after: 0.8f);
	}

	/// <summary>Pad 1 locks Squid, pad 2 joins and locks Panda, pad 1 presses Start (Y).</summary>
	void ToMapSelect()
	{
		ToCharacterSelect();
		Right(1);
		Tap(1, "Action1");
		Tap(2, "Action1");
		Tap(1, "Action4", after: 1f);
	}

	[Fact]
	public void IntroThenTitle_YOpensMainMenu_FourthBTogglesMustaches()
	{
		prefs = Harness.Fresh(0);
		Host.Attach(1);
		Host.Wait(0.5f);
		// The intro plays BGFFEIntro, then BGIntro by 4 s, then BGwave by 7.5 s, together with the
		// menu music.
		Assert.True(Playing("Background", "BGFFEIntro"));
		Host.Wait(3.5f);
		Assert.True(Playing("Background", "BGIntro"));
		Host.Wait(3.5f);
		Assert.True(Playing("Background", "BGwave"));
		Assert.True(Harness.Find<AudioSource>("MenuMusic").isPlaying);
		Assert.Equal("PRESS", Text("PressXText"));

		Renderer mustache = Harness.Find<Renderer>("Mustache1");
		// Three Bs leave the mustache hidden, the fourth shows it with its particles, the fifth
		// hides it again, and the title text never changes.
		for (int i = 0; i < 3; i++)
			Tap(1, "Action2", after: 0.1f);
		Assert.False(mustache.enabled);
		Tap(1, "Action2", after: 0.1f);
		Assert.True(mustache.enabled);
		Assert.True(mustache.GetComponent<ParticleSystem>().isPlaying);
		Tap(1, "Action2", after: 0.1f);
		Assert.False(mustache.enabled);
		Assert.Equal("PRESS", Text("PressXText"));

		// Y empties the PRESS text and opens the main menu.
		Tap(1, "Action4", after: 0.1f);
		Assert.Equal("", Text("PressXText"));
		Assert.True(Playing("MainMenu", "MainMenuBGOpen"));

		// A later visit (back from a match) skips the intro and fades straight in.
		Host.Load(0);
		Host.Wait(0.1f);
		Assert.True(Playing("fade", "FadeIn"));
		Assert.False(Playing("Background", "BGFFEIntro"));
		Assert.True(Harness.Find<AudioSource>("MenuMusic").isPlaying);
	}

	[Fact]
	public void MainMenu_RowsWrap_AOpensTheRow_BBackToTitle()
	{
		ToMainMenu();
		Transform selector = Host.FindAny("MainMenuSelector").transform;
		// There are three rows at y .3, 0 and -.3, starting at the top; Down from the bottom row
		// wraps to the top.
		Assert.Equal(.3f, selector.localPosition.y, 3);
		float[] rows = { 0, -.3f, .3f };
		foreach (float y in rows)
		{
			Down();
			Assert.Equal(y, selector.localPosition.y, 3);
		}
		// Up from the top wraps to the bottom row, and the next Up reaches the middle.
		Up();
		Assert.Equal(-.3f, selector.localPosition.y, 3);
		Up();
		Assert.Equal(0, selector.localPosition.y, 3);

		// B returns to the title, showing PRESS and the cross button.
		Tap(1, "Action2");
		Assert.Equal("PRESS", Text("PressXText"));
		Assert.True(Harness.Find<Renderer>("CrossButton").enabled);

		Tap(1, "Action4");
		// The selector kept the middle row, Options, across the trip to the title, so A opens
		// Options with MenuIndex 40.
		Tap(1, "Action1", after: 0.1f);
		Assert.True(Playing("Options", "OptionsOpen"));
		Assert.Equal(40, Menu.MenuIndex);
	}

	[Fact]
	public void Credits_ShowTheLines_BBackToMainMenu()
	{
		ToMainMenu();
		// Up from the top wraps to the bottom row, Credits.
		Up();
		Tap(1, "Action1");
		// The credits text is the credit lines joined with newlines, plus a trailing newline.
		Assert.Equal(string.Join("\n", Menu.credits) + "\n", Text("CreditsText"));
		Assert.Contains("THANK YOU FOR PLAYING", Text("CreditsText"));
		Assert.True(Playing("CreditsText", "CreditsText"));

		// B stops the scroll, puts the text back at y = -172.53 and reopens the main menu;
		// MenuIndex is 1 after half a second.
		Tap(1, "Action2", after: 0.1f);
		Assert.False(Playing("CreditsText", "CreditsText"));
		Assert.Equal(-172.53f, Host.FindAny("CreditsText").transform.position.y, 2);
		Assert.True(Playing("MainMenu", "MainMenuBGOpen"));
		Host.Wait(0.5f);
		Assert.Equal(1, Menu.MenuIndex);
	}

	[Fact]
	public void Options_VolumesApplied_TutorialToggles_YDefaults()
	{
		ToOptions();
		Assert.Equal("90%", Text("OptionMasterValue"));
		AudioSource music = Harness.Find<AudioSource>("MenuMusic");
		AudioSource move = Harness.Find<AudioSource>("MoveSound");
		AudioSource voice = Harness.Find<AudioSource>("PandaVoice");

		// Values step by 5%, so master goes from 90% to 95%.
		Right();
		Assert.Equal("95%", Text("OptionMasterValue"));
		// Each volume is master times its own share: music .95 × .75 = .7125 and the move sound
		// .95 × .5 = .475.
		Assert.Equal(.95f * .75f, music.volume, 3);
		Assert.Equal(.95f * .5f, move.volume, 3);
		Down();
		// On the music row 75% becomes 70%, so the music volume is .95 × .7 = .665.
		Left();
		Assert.Equal("70%", Text("OptionMusicValue"));
		Assert.Equal(.95f * .7f, music.volume, 3);
		Down();
		Right();
		Assert.Equal("55%", Text("OptionEffectsValue"));
		Assert.Equal(.95f * .55f, voice.volume, 3);
		Down();
		// Right on the tutorial row turns it OFF and clears Global.showTut; A flips it back to ON.
		Right();
		Assert.Equal("OFF", Text("OptionTutorialValue"));
		Assert.False(Global.showTut);
		Tap(1, "Action1");
		Assert.Equal("ON", Text("OptionTutorialValue"));

		// Y restores the defaults, heard at once.
		Tap(1, "Action4");
		Assert.Equal("90%", Text("OptionMasterValue"));
		Assert.Equal("75%", Text("OptionMusicValue"));
		Assert.Equal("50%", Text("OptionEffectsValue"));
		// The defaults come back in use at once, so the music volume is again .9 × .75 = .675.
		Assert.Equal(.9f * .75f, music.volume, 3);
		Assert.Equal(.9f * .5f, voice.volume, 3);
	}

	[Fact]
	public void GameplayOptions_EachRowSteps_AOpensScoreOptions()
	{
		ToOptions();
		// Up from the top wraps to the bottom row of Options, which opens the gameplay options.
		Up();
		Tap(1, "Action1", after: 0.1f);
		Assert.True(Playing("GameplayOptions", "GameplayOpen"));
		Host.Wait(0.4f);
		string[] rows = { "GameplayJumpValue", "GameplayDashValue", "GameplayDashCooldownValue", "GameplayBlockBashValue", "GameplayGravityValue" };
		for (int i = 0; i < rows.Length; i++)
		{
			if (i > 0)
				Down();
			// The rows alternate Right and Left from 100%, giving 105% and 95%.
			if (i % 2 == 0)
				Right();
			else
				Left();
			Assert.Equal(i % 2 == 0 ? "105%" : "95%", Text(rows[i]));
		}
		Global.GameModifier mods = Global.gameMods;
		// Rounding to four places hides the float error in the stepped multipliers.
		Assert.Equal(new[] { 1.05f, .95f, 1.05f, .95f, 1.05f }, new[] { mods.jumpHeight, mods.dashLength, mods.dashCD, mods.blockBash, mods.gravity }.Select(v => (float)Math.Round(v, 4)));
		Down();
		Right();
		Assert.Equal("ON", Text("GameplayFlippedValue"));
		Assert.True(Global.gameMods.flipped);

		// The row after Flipped opens the score options.
		Down();
		Tap(1, "Action1", after: 0.1f);
		Assert.True(Playing("ScoreOptions", "GameModesOpen"));
		Assert.True(Playing("ScoreVal", "scoreArrowOpen"));
	}

	[Fact]
	public void ScoreOptions_ScoreToWinOfEachMode_BBack()
	{
		ToGameplay();
		Up();
		Tap(1, "Action1");
		string[] rows = { "ScoreCrystalHuntValue", "ScoreKOTHValue", "ScoreDeathmatchValue", "ScoreTDMValue", "ScoreSoccerValue" };
		// Scores step by one: Crystal Hunt goes from 20 to 21 and Soccer from 15 to 16, as the Y
		// reset shows; the other rows move one from their own defaults.
		string[] expected = { "21", "2", "11", "4", "16" };
		for (int i = 0; i < rows.Length; i++)
		{
			if (i > 0)
				Down();
			if (i % 2 == 0)
				Right();
			else
				Left();
			Assert.Equal(expected[i], Text(rows[i]));
		}
		Global.GameModifier mods = Global.gameMods;
		Assert.Equal(new[] { 21, 2, 11, 4, 16 }, new[] { mods.CHScoreTW, mods.KOTHScoreTW, mods.DMScoreTW, mods.TDMScoreTW, mods.SOCScoreTW });
		Tap(1, "Action4");
		Assert.Equal(new[] { "20", "15" }, new[] { Text("ScoreCrystalHuntValue"), Text("ScoreSoccerValue") });
		Assert.Equal(15, Global.gameMods.SOCScoreTW);

		// B closes the score options, and half a second later MenuIndex is 101.
		Tap(1, "Action2", after: 0.1f);
		Assert.True(Playing("ScoreOptions", "GameModesClose"));
		Host.Wait(0.5f);
		Assert.Equal(101, Menu.MenuIndex);
	}

	[Fact]
	public void CharacterSelect_JoinCycleLock_StartPrompt_UnplugFrees_StartOpensMaps()
	{
		ToCharacterSelect();
		// Left from the starting character wraps to Lion; Squid is one Right from the start.
		Left(1);
		Assert.Equal("LionUnselected", Mat("P1Char"));
		Right(1);
		Right(1);
		Assert.Equal("SquidUnselected", Mat("P1Char"));
		// Locking a character starts its sparkle, and the prompt still asks for a second player.
		Tap(1, "Action1");
		Assert.True(Sparkling(1));
		Assert.Equal("MINIMUM 2 PLAYERS\nARE REQUIRED", Text("TwoPlayerReq"));

		// Pad 2 locks its starting character, which clears the prompt and opens StartMatch.
		Tap(2, "Action1", after: 0.1f);
		Assert.True(Sparkling(2));
		Assert.Equal("", Text("TwoPlayerReq"));
		Assert.True(Playing("StartMatch", "StartMatchOpen"));
		Host.Wait(0.5f);

		// Pad 1 was used last, so it stays the active pad when pad 2 is unplugged.
		Tap(1, "LeftBumper", after: 0.1f);
		Host.Detach(2);
		Host.Wait(0.1f);
		// Unplugging pad 2 frees its character, brings the prompt back and closes StartMatch.
		Assert.False(Sparkling(2));
		Assert.Equal("MINIMUM 2 PLAYERS\nARE REQUIRED", Text("TwoPlayerReq"));
		Assert.True(Playing("StartMatch", "StartMatchClose"));
		Host.Wait(0.5f);

		// Pad 2 is plugged in again and rejoins, then Y opens the map screen.
		Host.Attach(2);
		Tap(2, "Action1");
		Tap(1, "Action4", after: 0.1f);
		Assert.True(Playing("MapScreenMap", "MapScreenMapOpen"));
		Assert.True(Host.FindAny("MapPointer").activeInHierarchy);
		Assert.Equal(2, Global.playerAmountPlaying);
		Assert.Equal(new[] { true, true, false, false }, Global.playingPlayers);
		// selectedChars [1, 0] means Squid, one step right of the start, and Panda, the starting
		// character at index 0.
		Assert.Equal(new[] { 1, 0 }, new[] { Global.selectedChars[0], Global.selectedChars[1] });
		Assert.Equal(new[] { AvatarManager.avatarType.Squid, AvatarManager.avatarType.NewPanda }, new[] { Global.avatars[0], Global.avatars[1] });
	}

	[Fact]
	public void MapSelect_BrowseWraps_YTutorial_AConfirmsAndLoads()
	{
		ToMapSelect();
		// The map screen opens on Lion's Den.
		Assert.Equal("LION'S DEN", Text("MapName"));
		Right();
		Right(2);
		Assert.Equal("BAMBOO FOREST", Text("MapName"));
		Assert.Equal("DEATHMATCH", Text("MapGameTypeName"));
		Assert.Equal(new[] { "Thumbnail1", "Thumbnail2", "Thumbnail3" }, new[] { Mat("LeftMap"), Mat("SelectedMap"), Mat("RightMap") });
		Assert.Equal("IconDeathmatch", Mat("GameTypeIcon"));
		Assert.Equal("SideLeftPanda", Mat("SidesLeft"));
		// Two Lefts wrap past the first map to Training Grounds.
		Left();
		Left();
		Assert.Equal("TRAINING GROUNDS", Text("MapName"));
		Assert.Equal("Thumbnail8", Mat("LeftMap"));

		// Y opens the game-mode tutorial, Right is ignored while it is up, and Y closes it again.
		Tap(1, "Action4", after: 0.1f);
		Assert.True(Playing("GameModeTutorial", "TutorialFadeIn"));
		Assert.Equal("TutTutorial", Mat("GameModeTutorial"));
		Host.Wait(0.5f);
		Right();
		Assert.Equal("TRAINING GROUNDS", Text("MapName"));
		Tap(1, "Action4", after: 0.1f);
		Assert.True(Playing("GameModeTutorial", "TutorialFadeOut"));
		Host.Wait(0.5f);

		Right();
		Right();
		// A confirms the map: the darkener closes and the music fades below .675, the default .9 ×
		// .75.
		Tap(1, "Action1", after: 0.1f);
		Assert.True(Playing("TransitionDarkener", "TransitionDarkenerClose"));
		Assert.True(Harness.Find<AudioSource>("MenuMusic").volume < .675f);
		Match.Leave(3);
		// Map index 1 loads level 2, and the pads are recorded in slot order.
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(2, Global.playingMap);
		Assert.Equal(1, Global.currentMapIndex);
		Assert.Equal(new[] { Host.Pads[0], Host.Pads[1] }, Global.inputDevices);
	}

	[Fact]
	public void OptionValues_HeldWithinTheirLimits_RowsWrap()
	{
		ToOptions();
		Transform selector = Host.FindAny("OptionsSelector").transform;
		// The five option rows wrap: Up from the first row reaches Pos4, and Down returns to Pos0.
		Up();
		Assert.Equal(Host.FindAny("OptionsSelectorPos4").transform.localPosition, selector.localPosition);
		Down();
		Assert.Equal(Host.FindAny("OptionsSelectorPos0").transform.localPosition, selector.localPosition);
		// Holding 1.5 s reaches the 100% cap; holding down for 3 s reaches 0, which silences the
		// Background source.
		Hold(1, "LeftStickX", 1, 1.5f);
		Assert.Equal("100%", Text("OptionMasterValue"));
		Assert.Equal(1f, Global.audioValues[0]);
		Hold(1, "LeftStickX", -1, 3f);
		Assert.Equal("0%", Text("OptionMasterValue"));
		Assert.Equal(0f, Global.audioValues[0], 4);
		Assert.Equal(0f, Harness.Find<AudioSource>("Background").volume);

		Up();
		Tap(1, "Action1");
		// Jump is clamped between 10% and 400%; Up from the top wraps to Pos6, the seventh row,
		// and two more Ups land on Gravity, clamped between 25% and 200%.
		Hold(1, "LeftStickX", -1, 3f);
		Assert.Equal("10%", Text("GameplayJumpValue"));
		Hold(1, "LeftStickX", 1, 11.5f);
		Assert.Equal("400%", Text("GameplayJumpValue"));
		Up();
		Assert.Equal(Host.FindAny("GameplaySelectorPos6").transform.localPosition, Host.FindAny("GameplaySelector").transform.localPosition);
		Up();
		Up();
		Hold(1, "LeftStickX", 1, 3f);
		Assert.Equal("200%", Text("GameplayGravityValue"));
		Hold(1, "LeftStickX", -1, 5f);
		Assert.Equal("25%", Text("GameplayGravityValue"));

		// Two Downs reach the row that opens the score options; Crystal Hunt is clamped between 1
		// and 100, and Up from the top wraps to Pos4.
		Down();
		Down();
		Tap(1, "Action1");
		Hold(1, "LeftStickX", -1, 3f);
		Assert.Equal("1", Text("ScoreCrystalHuntValue"));
		Hold(1, "LeftStickX", 1, 14.5f);
		Assert.Equal("100", Text("ScoreCrystalHuntValue"));
		Up();
		Assert.Equal(Host.FindAny("ScoreSelectorPos4").transform.localPosition, Host.FindAny("ScoreSelector").transform.localPosition);
	}

	[Fact]
	public void TakenCharacter_IsRefused_BUnlocksIt()
	{
		ToCharacterSelect();
		// Pad 1 locks its starting character without moving.
		Tap(1, "Action1");
		Assert.True(Sparkling(1));
		Transform p2 = Host.FindAny("P2Char").transform;
		Vector3 rest = p2.localPosition;
		// Pad 2 tries the same character: its card shakes and returns, and nothing is locked.
		Tap(2, "Action1", after: 0.1f);
		Assert.NotEqual(rest, p2.localPosition);
		Host.Wait(0.5f);
		Assert.Equal(rest, p2.localPosition);
		Assert.False(Sparkling(2));
		Assert.Equal("MINIMUM 2 PLAYERS\nARE REQUIRED", Text("TwoPlayerReq"));

		// B on pad 1 unlocks the character while staying in character select (MenuIndex 2), so pad
		// 2 can now lock Panda.
		Tap(1, "Action2");
		Assert.False(Sparkling(1));
		Assert.Equal(2, Menu.MenuIndex);
		Tap(2, "Action1");
		Assert.True(Sparkling(2));
		Assert.Equal("PandaUnselected", Mat("P2Char"));
	}

	[Fact]
	public void TwoPlayersInATeamMode_AreOnOppositeTeams()
	{
		ToMapSelect();
		// Two Rights reach a team deathmatch map.
		Right();
		Right();
		Assert.Equal("TEAM DEATHMATCH", Text("MapGameTypeName"));
		// With no wait after A, Match.Leave alone allows the 3 s for the load.
		Tap(1, "Action1", after: 0);
		Match.Leave(3);
		Assert.Equal(3, Application.loadedLevel);
		// The two players are split one per team.
		Assert.Equal(new[] { 0, 1 }, new[] { Global.playerTeams[0], Global.playerTeams[1] });
		Assert.Equal(new[] { 1, 1 }, Global.playerAmountTeams);
	}

	[Fact]
	public void Options_SavedOnB_LoadedOnTheNextStart()
	{
		// Master goes to 95%; three Downs then Right turn the tutorial OFF; Down and A open the
		// gameplay options, where Jump goes to 105% and, five Downs on, Flipped turns ON; Down and
		// A open the score options, where two Downs and Left take Deathmatch from 10 to 9 and two
		// more Downs and Right take Soccer from 15 to 16; three Bs lead back to the main menu.
		ToOptions();
		Right();
		Down();
		Down();
		Down();
		Right();
		Down();
		Tap(1, "Action1");
		Right();
		Down();
		Down();
		Down();
		Down();
		Down();
		Right();
		Down();
		Tap(1, "Action1");
		Down();
		Down();
		Left();
		Down();
		Down();
		Right();
		Tap(1, "Action2");
		Tap(1, "Action2");
		Tap(1, "Action2");
		Assert.Equal(1, Menu.MenuIndex);
		// Pressing B on the way out has written these values to PlayerPrefs.
		Assert.Equal(.95f, PlayerPrefs.GetFloat("AudioMaster", 0), 3);
		Assert.Equal("false", PlayerPrefs.GetString("ShowTut", ""));
		Assert.Equal(9, PlayerPrefs.GetInt("DMScore", 0));
		Assert.Equal(16, PlayerPrefs.GetInt("SOCScore", 0));

		// A restart with the same prefs file loads them back into the screen text and into Global.
		Harness.Fresh(0, prefs);
		Host.Wait(0.1f);
		Assert.Equal(new[] { "95%", "75%", "50%", "OFF" }, new[] { Text("OptionMasterValue"), Text("OptionMusicValue"), Text("OptionEffectsValue"), Text("OptionTutorialValue") });
		Assert.Equal(new[] { "105%", "ON", "9", "16" }, new[] { Text("GameplayJumpValue"), Text("GameplayFlippedValue"), Text("ScoreDeathmatchValue"), Text("ScoreSoccerValue") });
		Assert.Equal(.95f * .75f, Harness.Find<AudioSource>("MenuMusic").volume, 3);
		Assert.False(Global.showTut);
		Assert.True(Global.gameMods.flipped);
		Assert.Equal(9, Global.gameMods.DMScoreTW);
		Assert.Equal(16, Global.gameMods.SOCScoreTW);
	}
}
