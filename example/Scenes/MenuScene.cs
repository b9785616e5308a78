// Scene 0, the menu: what the designer placed in the editor for MenuScript and AudioManipulator,
// made in code. Every screen sits in the one scene and is brought in and out by its animation
// clips; art and sound are blank placeholders named after what they stand for.
using UnityEngine;

public static class MenuScene
{
	// Row colours as MenuScript fades them: the selected row lit, the others dimmed.
	static readonly Color Lit = new Color(1, 1, 1, 1);
	static readonly Color Dim = new Color(.4f, .4f, .4f, .6f);

	public static void Build()
	{
		GameObject cam = Kit.Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		Kit.Add<Camera>(cam);

		// The menu script comes first, so its Start loads the saved volumes before
		// AudioManipulator's Start applies them.
		GameObject menu = Kit.Obj("Menu");
		MenuScript script = Kit.Add<MenuScript>(menu);
		MenuScript.Animated a = script.animated;
		MenuScript.MapThumbnails thumbs = script.mapThumbnails;
		GameObject fade = Kit.Obj("fade", menu.transform, 0, 0, -9);
		Kit.Rend(fade, "FadeBlack");
		Kit.Anim(fade, "FadeIn", 1f);

		// Background: the intro clips, the looping wave, the intro sound and the FFE logo sting.
		GameObject bg = Kit.Obj("Background", null, 0, 0, 5);
		bg.tag = "Ambient-A";
		Kit.Rend(bg, "MenuBackground");
		a.background = Kit.Anim(bg, "BGFFEIntro", 3.5f, "BGIntro", 3f);
		a.background.AddClip("BGwave", 4f, true);
		Kit.Sound(bg, 3f);
		GameObject ffe = Kit.Obj("FFE", bg.transform);
		ffe.tag = "Round-A";
		Kit.Sound(ffe, 2.5f);
		GameObject idle = Kit.Obj("TitleIdle", bg.transform);
		idle.tag = "Idle-A";
		Kit.Sound(idle, 8f, true);

		GameObject music = Kit.Obj("MenuMusic");
		music.tag = "Music-A";
		Kit.Sound(music, 120f, true);
		Kit.Add<MusicFade>(music);
		Kit.Add<AudioManipulator>(Kit.Obj("AudioManipulator"));
		Kit.Rend(Kit.Obj("ControllerDC", null, 0, 31, .36f), "ControllerDisconnected");

		// Sounds: 0 move, 1 confirm, 2 back; a voice for each character, then the lock sound.
		GameObject sounds = Kit.Obj("Sounds");
		a.soundEffects = new[] { Tagged("MoveSound", sounds, "Movement-A"), Tagged("ConfirmSound", sounds, "Action-A"), Tagged("BackSound", sounds, "Action-A") };
		a.selectSounds = new[] { Tagged("PandaVoice", sounds, "Char-A"), Tagged("SquidVoice", sounds, "Char-A"), Tagged("BatVoice", sounds, "Char-A"), Tagged("LionVoice", sounds, "Char-A"), Tagged("LockSound", sounds, "Action-A") };

		// Title: logo, the PRESS (Y) prompt, the darkener, the hidden mustaches.
		GameObject title = Kit.Obj("Title");
		Kit.Rend(Kit.Obj("Logo", title.transform, 0, 1.5f), "Logo");
		a.PressXText = Kit.Text("PressXText", title.transform, "PRESS", -0.4f, -2.2f);
		a.PressXText.gameObject.AddComponent<Animation>().AddClip("PressA", 1f, true);
		GameObject cross = Kit.Obj("CrossButton", title.transform, 0.5f, -2.2f);
		a.CrossButton = Kit.Rend(cross, "ButtonY");
		cross.AddComponent<Animation>().AddClip("PressA", 1f, true);
		a.TitleScreenDarkener = Panel("TitleScreenDarkener", null, 0, 0, -1, "TitleScreenDarkener", .5f, "TitleScreenDarkenerBack", .5f, "TitleScreenDarkenerComplete", .5f, "TitleScreenDarkenerCompleteBack", .5f);
		a.mustaches = Kit.Fill(4, i =>
		{
			GameObject m = Kit.Obj("Mustache" + (i + 1), title.transform, -3 + 2 * i, 0.4f);
			Renderer r = Kit.Rend(m, "Mustache");
			r.enabled = false;
			Kit.Particles(m);
			return r;
		});
		a.controlBar1 = Panel("ControlBar1", null, 0, -4.6f, -2, "BarsFadeIn", .3f, "BarsFadeOut", .3f);
		a.controlBar2 = Panel("ControlBar2", null, 0, 4.6f, -2, "BarsFadeIn", .3f, "BarsFadeOut", .3f);
		a.Back = Panel("BackPrompt", null, -7, -4.6f, -3, "BackOpen", .3f, "BackClose", .3f);
		a.Reset = Panel("DefaultsPrompt", null, -4, -4.6f, -3, "DefIn", .3f, "DefOut", .3f);
		a.SelectButton = Panel("SelectPrompt", null, 7, -4.6f, -3, "SelectOpen", .3f, "SelectClose", .3f);
		a.TransitionDarkener = Panel("TransitionDarkener", null, 0, 0, -8, "TransitionDarkenerClose", 1f);

		// Main menu: three rows 0.3 apart, the selector on the first.
		GameObject main = Kit.Obj("MainMenu", null, 0, 0, 1);
		Kit.Rend(main, "MainMenuBG");
		a.MainMenu = Kit.Anim(main, "MainMenuBGOpen", .5f, "MainMenuBGClose", .5f);
		a.mainMenu = Rows(main.transform, new[] { "MenuPlay", "MenuOptions", "MenuCredits" }, new[] { "PLAY", "OPTIONS", "CREDITS" }, .3f, 0, .3f, .3f);
		a.MainMenuSelector = Kit.Obj("MainMenuSelector", main.transform, -0.5f, .3f).transform;
		Kit.Rend(a.MainMenuSelector.gameObject, "Selector");

		// Credits: the text scrolls up from its start height.
		GameObject credits = Kit.Obj("CreditsText", null, 0, -172.53f, 2);
		Kit.Rend(credits);
		a.CreditsText = credits.AddComponent<TextMesh>();
		Kit.Anim(credits, "CreditsText", 25f);
		script.credits = new[] { "CREDITS", "", "GAME DESIGN", "PROGRAMMING", "ART AND ANIMATION", "MUSIC AND SOUND", "", "GAMEPAD INPUT: INCONTROL", "TWEENS: ITWEEN", "", "THANK YOU FOR PLAYING" };

		// Options: three volumes, the tutorial switch, and the row into the gameplay options.
		GameObject options = Kit.Obj("Options", null, 12, 0);
		Kit.Rend(options, "OptionsBG");
		a.Options = Kit.Anim(options, "OptionsOpen", .5f, "OptionsClose", .5f);
		a.optionsMenu = Rows(options.transform, new[] { "OptionMaster", "OptionMusic", "OptionEffects", "OptionTutorial", "OptionGameplay" }, new[] { "MASTER VOLUME", "MUSIC VOLUME", "EFFECTS VOLUME", "TUTORIAL", "GAMEPLAY OPTIONS" }, .72f, 1.02f, .6f, .3f);
		a.optionsMenuValues = Rows(options.transform, new[] { "OptionMasterValue", "OptionMusicValue", "OptionEffectsValue", "OptionTutorialValue", "OptionGameplayValue" }, new[] { "90%", "75%", "50%", "ON", ">" }, 4, 4, .6f, .3f);
		a.OptionsAudio = new[] { a.optionsMenuValues[0], a.optionsMenuValues[1], a.optionsMenuValues[2] };
		a.OptionsSelectorPos = Marks(options.transform, "OptionsSelectorPos", 5, .3f, .6f, .3f);
		a.OptionsSelector = Selector("OptionsSelector", a.OptionsSelectorPos[0]);

		// Gameplay options: five multipliers, the flipped map, and the row into the score options
		// (its value is the ScoreVal arrow).
		GameObject gameplay = Kit.Obj("GameplayOptions", null, 24, 0);
		Kit.Rend(gameplay, "GameplayOptionsBG");
		a.gameOptions = Kit.Anim(gameplay, "GameplayOpen", .5f, "GameplayClose", .5f);
		a.gameOptionsMenu = Rows(gameplay.transform, new[] { "GameplayJump", "GameplayDash", "GameplayDashCooldown", "GameplayBlockBash", "GameplayGravity", "GameplayFlipped", "GameplayScore" }, new[] { "JUMP HEIGHT", "DASH LENGTH", "DASH COOLDOWN", "BLOCK BASH", "GRAVITY", "FLIPPED MAP", "SCORE TO WIN" }, -2.7f, -3, .9f, .3f);
		TextMesh[] gameplayValues = Rows(gameplay.transform, new[] { "GameplayJumpValue", "GameplayDashValue", "GameplayDashCooldownValue", "GameplayBlockBashValue", "GameplayGravityValue", "GameplayFlippedValue", "ScoreVal" }, new[] { "100%", "100%", "100%", "100%", "100%", "OFF", ">" }, 1.5f, 1.5f, .9f, .3f);
		Kit.Anim(gameplayValues[6].gameObject, "scoreArrowOpen", .3f, "scoreArrowClose", .3f);
		a.gameOptionsMenuValues = Kit.Fill(7, i => gameplayValues[i].gameObject);
		a.gameOptionsSelectorPos = Marks(gameplay.transform, "GameplaySelectorPos", 7, -3.3f, .9f, .3f);
		a.gameOptionsSelector = Selector("GameplaySelector", a.gameOptionsSelectorPos[0]);

		// Score options: the score to win of each mode (soccer keeps the designer's 15).
		GameObject score = Kit.Obj("ScoreOptions", null, 36, 0);
		Kit.Rend(score, "ScoreOptionsBG");
		a.gameModeOptions = Kit.Anim(score, "GameModesOpen", .5f, "GameModesClose", .5f);
		a.gameModeOptionsMenu = Rows(score.transform, new[] { "ScoreCrystalHunt", "ScoreKOTH", "ScoreDeathmatch", "ScoreTDM", "ScoreSoccer" }, new[] { "CRYSTAL HUNT", "KING OF THE HILL", "DEATHMATCH", "TEAM DEATHMATCH", "SOCCER" }, -3.59f, -3.89f, .6f, .3f);
		a.gameModeOptionsMenuValues = Rows(score.transform, new[] { "ScoreCrystalHuntValue", "ScoreKOTHValue", "ScoreDeathmatchValue", "ScoreTDMValue", "ScoreSoccerValue" }, new[] { "20", "3", "10", "5", "15" }, 1.5f, 1.5f, .6f, .3f);
		a.gameModeOptionsSelectorPos = Marks(score.transform, "ScoreSelectorPos", 5, -4.2f, .6f, .3f);
		a.gameModeOptionsSelector = Selector("ScoreSelector", a.gameModeOptionsSelectorPos[0]);

		// Character select: four portraits (each with a glow holding its sparkles, and its gamer tag),
		// the two-player notice with its shadow, and the Start prompt.
		string[] characters = { "Panda", "Squid", "Bat", "Lion" };
		script.PChars = Kit.Fill(4, i => new PChar { name = characters[i], Unselected = Kit.Mat(characters[i] + "Unselected") });
		GameObject chars = Kit.Obj("CharGroup", null, 0, -20);
		a.CharGroup = Kit.Anim(chars, "CharGroupOpen", .6f, "CharGroupClose", .6f);
		a.ChooseChar = Panel("ChooseChar", chars.transform, 0, 3.5f, 0, "ChooseCharOpen", .5f, "ChooseCharClose", .5f);
		a.PChars = Kit.Fill(4, i =>
		{
			GameObject p = Kit.Obj("P" + (i + 1) + "Char", chars.transform, -4.5f + 3 * i, 0);
			Renderer r = Kit.Rend(p, characters[0] + "Unselected");
			Kit.Anim(p, "CharLocked", .4f);
			Kit.Particles(Kit.Obj("Sparkles", Kit.Obj("Glow", p.transform).transform));
			TextMesh tag = Kit.Text("Player" + (i + 1) + "XboxGamerTag", p.transform, "PLAYER " + (i + 1), 0, -2);
			Kit.Text("shadow", tag.transform, "PLAYER " + (i + 1), .05f, -.05f, .01f);
			return r;
		});
		a.TwoPlayerReq = Kit.Text("TwoPlayerReq", chars.transform, "MINIMUM 2 PLAYERS\nARE REQUIRED", 0, -3.2f);
		Kit.Text("TwoPlayerReqShadow", a.TwoPlayerReq.transform, a.TwoPlayerReq.text, .05f, -.05f, .01f);
		a.StartMatch = Panel("StartMatch", chars.transform, 0, -4, -1, "StartMatchOpen", .4f, "StartMatchClose", .4f);

		// Map select: the world map with a point for each map, the pointer, the thumbnail strip,
		// the mode icon and name, the clan sides, and the mode tutorial overlay.
		GameObject mapScreen = Kit.Obj("MapScreenMap", null, 0, 20);
		Kit.Rend(mapScreen, "WorldMap");
		a.MapScreenMap = Kit.Anim(mapScreen, "MapScreenMapOpen", .8f, "MapScreenMapClose", .8f);
		script.maps = new[]
		{
			NewMap("LION'S DEN", Map.MapTheme.Lion, WinState.GameType.KOTH, 1, mapScreen, -5, 2),
			NewMap("BAMBOO FOREST", Map.MapTheme.Panda, WinState.GameType.Deathmatch, 2, mapScreen, -3, -1),
			NewMap("SUNKEN SHIP", Map.MapTheme.Squid, WinState.GameType.TDM, 3, mapScreen, -1, 1.5f),
			NewMap("VAMPIRE CRYPT", Map.MapTheme.Vampire, WinState.GameType.HeadHunter, 4, mapScreen, 1, -2),
			NewMap("THE PITCH", Map.MapTheme.Soccer, WinState.GameType.Soccer, 6, mapScreen, 3, 0.5f),
			NewMap("SAVANNA", Map.MapTheme.Lion, WinState.GameType.Juggernaut, 7, mapScreen, 5, 2.5f),
			NewMap("TRAINING GROUNDS", Map.MapTheme.Panda, WinState.GameType.Tutorial, 8, mapScreen, 6, -1.5f),
		};
		GameObject pointer = Kit.Obj("MapPointer");
		Kit.Rend(pointer, "MapPointer");
		pointer.SetActive(false);
		a.MapPointer = pointer.transform;
		a.howToPlayGameMode = Panel("HowToPlay", mapScreen.transform, 6, -4.6f, -3, "StartMatchOpen", .4f, "StartMatchClose", .4f);

		GameObject strip = Kit.Obj("MapThumbnails", null, 0, 15);
		a.MapThumbnails = Kit.Anim(strip, "MapThumbnailsOpen", .6f, "MapThumbnailsClose", .6f, "ChangeMapLeft", .5f);
		thumbs.LeftMap2 = Kit.Rend(Kit.Obj("LeftMap2", strip.transform, -6, 0));
		thumbs.LeftMap = Kit.Rend(Kit.Obj("LeftMap", strip.transform, -3, 0));
		thumbs.SelectedMap = Kit.Rend(Kit.Obj("SelectedMap", strip.transform, 0, 0));
		thumbs.RightMap = Kit.Rend(Kit.Obj("RightMap", strip.transform, 3, 0));
		thumbs.MapName = Kit.Text("MapName", strip.transform, "", 0, -1.5f);
		a.MapGameTypeName = Kit.Text("MapGameTypeName", strip.transform, "KING OF THE HILL", 0, -2.1f);
		a.GameTypeIcons = Kit.Mats("IconDeathmatch", "IconCrystalHunt", "IconKOTH", "IconTeams");
		GameObject icon = Kit.Obj("GameTypeIcon", strip.transform, 2, -1.8f);
		thumbs.GameType = Kit.Rend(icon);
		thumbs.GameType.material = a.GameTypeIcons[2];
		Kit.Anim(icon, "GameTypeswitch", .2f, "GameTypeswitchBack", .2f);
		a.sidesLeft = Panel("SidesLeft", strip.transform, -8, 0, 0, "ClanLeftOpen", .4f, "ClanLeftClose", .4f);
		a.sidesRight = Panel("SidesRight", strip.transform, 8, 0, 0, "ClanRightOpen", .4f, "ClanRightClose", .4f);
		// Indexed by Map.MapTheme: Lion 0, Panda 1, Squid 2, Vampire 3, Soccer 4.
		a.sidesLeftMats = Kit.Mats("SideLeftLion", "SideLeftPanda", "SideLeftSquid", "SideLeftVampire", "SideLeftSoccer");
		a.sideRightMats = Kit.Mats("SideRightLion", "SideRightPanda", "SideRightSquid", "SideRightVampire", "SideRightSoccer");
		a.gameModeTutorial = Panel("GameModeTutorial", null, 0, 0, -5, "TutorialFadeIn", .5f, "TutorialFadeOut", .5f);
		// Indexed by WinState.GameType.
		a.gameModeTutMaterials = Kit.Mats("TutDeathmatch", "TutTeamDeathmatch", "TutKOTH", "TutCrystalHunt", "TutTutorial", "TutJuggernaut", "TutSoccer", "TutFFA", "TutCTF");
	}

	static AudioSource Tagged(string name, GameObject parent, string tag)
	{
		GameObject go = Kit.Obj(name, parent.transform);
		go.tag = tag;
		return Kit.Sound(go, .4f);
	}

	/// <summary>An image with its animation clips (name, length pairs).</summary>
	static Animation Panel(string name, Transform parent, float x, float y, float z, params object[] clips)
	{
		GameObject go = Kit.Obj(name, parent, x, y, z);
		Kit.Rend(go, name);
		return Kit.Anim(go, clips);
	}

	/// <summary>Menu rows from the top down, the first one lit.</summary>
	static TextMesh[] Rows(Transform parent, string[] names, string[] texts, float litX, float dimX, float top, float step)
	{
		return Kit.Fill(names.Length, i =>
		{
			TextMesh t = Kit.Text(names[i], parent, texts[i], i == 0 ? litX : dimX, top - step * i);
			t.color = i == 0 ? Lit : Dim;
			return t;
		});
	}

	/// <summary>Empty markers where a selector stops, one a row.</summary>
	static Transform[] Marks(Transform parent, string name, int count, float x, float top, float step)
	{
		return Kit.Fill(count, i => Kit.Obj(name + i, parent, x, top - step * i).transform);
	}

	static GameObject Selector(string name, Transform first)
	{
		GameObject go = Kit.Obj(name, first.parent, first.localPosition.x, first.localPosition.y);
		Kit.Rend(go, "Selector");
		return go;
	}

	static Map NewMap(string name, Map.MapTheme theme, WinState.GameType type, int scene, GameObject worldMap, float x, float y)
	{
		return new Map
		{
			name = name,
			theme = theme,
			gameType = type,
			LoadScene = scene,
			MapPoint = Kit.Obj("MapPoint" + scene, worldMap.transform, x, y).transform,
			Thumbnail = Kit.Mat("Thumbnail" + scene),
		};
	}
}
