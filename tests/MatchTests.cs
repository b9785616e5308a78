// The match scenes, each reached through the menu with scripted pads (Match.Play), then the
// rules they rest on. Players are placed by position to keep the fights short; every action goes
// through the pads.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[Collection("Engine")]
public class MatchTests
{
	/// <summary>
	/// Host.Show renders the screen as text, with lines such as "GameWin(Clone): VICTORY!" or
	/// "Player: Xian Yu\nPoints: 1\n"; most checks below search that text with Contains.
	/// </summary>
	static string Show() { return Host.Show(); }
	/// <summary>
	/// A player counts as dead while its object is inactive; a respawn reactivates it, and the
	/// timed Gone checks rely on that.
	/// </summary>
	static bool Gone(int n) { return !Match.P(n).activeInHierarchy; }
	/// <summary>
	/// Per-player counters are read by field name through Match.Get, with index 0 for player 1 up
	/// to index 3 for player 4.
	/// </summary>
	static int[] Kills() { return Match.Get<int[]>("playerKills"); }
	static int[] Blocks() { return Match.Get<int[]>("playerBlocks"); }
	static bool Playing(string name, string clip) { return Host.FindAny(name).GetComponent<Animation>().IsPlaying(clip); }

	/// <summary>
	/// Leaves the match scene, allowing the given seconds, then requires the expected level, such
	/// as 5 for the results screen in the win tests.
	/// </summary>
	static void WaitForLevel(int level, float seconds)
	{
		Match.Leave(seconds);
		Assert.Equal(level, Application.loadedLevel);
	}

	/// <summary>Pad n dashes right into the player standing 3 to its right.</summary>
	static void KillRight(int n, int victim, float x = -3)
	{
		// Both players stand on the floor line y = -7; with the default x = -3 the victim stands
		// at 0.
		Match.Place(n, x, -7);
		Match.Place(victim, x + 3, -7);
		// The short wait lets the placement settle, so the dash starts from x and crosses the 3
		// units to the victim.
		Host.Wait(0.1f);
		Match.Dash(n, 1);
	}

	[Fact]
	public void MatchStart_TutorialJoin_Countdown_SkinsPadsAbsentPlayersAndScoreUi()
	{
		WinState win = Match.Play(2, 3, tutorial: true);
		Host.Wait(0.5f);
		Assert.True(Playing("Tutorial", "Tut"));
		Assert.True(Playing("FadeIn", "TutDarkenerOpen"));
		Assert.False(Host.FindAny("Pl1").GetComponent<Renderer>().enabled);

		// Pads bound in slot order, skins from the chosen characters, the absent fourth removed.
		for (int n = 1; n <= 3; n++)
			Assert.Same(Host.Pads[n - 1], Match.Db(n).MyInputDevice);
		// Pad n drives player n, and each player's avatar follows the character chosen for that
		// slot.
		Assert.Equal(new[] { AvatarManager.avatarType.NewPanda, AvatarManager.avatarType.Squid, AvatarManager.avatarType.Bat },
			Enumerable.Range(1, 3).Select(n => Match.P(n).GetComponent<AvatarManager>().AvatarType));
		Assert.Equal("Ceto Idle", Match.P(2).GetComponent<AvatarManager>().spriteManagers[2].GetComponent<LinkedSpriteManager>().material.name);
		Assert.True(Gone(4));
		Assert.False(Host.FindAny("P4UI").activeInHierarchy);
		Assert.False(Host.FindAny("RedTeamUI").activeInHierarchy);
		// Before any kill, every shown player starts at zero points and is listed under its
		// character's name.
		Assert.Contains("Player: Xian Yu\nPoints: 0\nPlayer: Ceto\nPoints: 0\nPlayer: Lazarus\nPoints: 0\n", Show());

		// Players join with A; the screen closes once the three have joined.
		Match.Tap(1, "Action1", after: 0.1f);
		// The first player's sprite turns visible as soon as it joins, while the tutorial stays
		// open until all three players have joined.
		Assert.True(Host.FindAny("Pl1").GetComponent<Renderer>().enabled);
		Assert.False(Playing("Tutorial", "TutBack"));
		Match.Tap(2, "Action1", after: 0.1f);
		Match.Tap(3, "Action1", after: 0.1f);
		Assert.True(Playing("Tutorial", "TutBack"));

		// 3-2-1-FIGHT, and only then can the players move.
		string seen = "";
		// The stick is held from the start, so any movement allowed before FIGHT! would show up as
		// canMove being true.
		Host.Pad(1, "LeftStickX", 1);
		// At most 25 polls of 0.25 s, 6.25 s in all; a word is appended only when it differs from
		// the last one seen, so polls reading "3", "3", "2" build "32".
		for (int i = 0; i < 25 && !seen.EndsWith("FIGHT!"); i++)
		{
			Host.Wait(0.25f);
			string word = Show().Split('\n').Where(l => l.StartsWith("CountDown")).Select(l => l.Substring(l.IndexOf(": ") + 2)).LastOrDefault();
			if (word != null && !seen.EndsWith(word))
				seen += word;
			// Movement must stay locked on every poll until FIGHT! appears.
			if (!seen.EndsWith("FIGHT!"))
				Assert.False(Match.P(1).GetComponent<CharacterMoveScript2D>().canMove);
		}
		Assert.Equal("321FIGHT!", seen);
		// With the stick still held, the player must be more than 2 units further right half a
		// second later.
		float x = Match.At(1).x;
		Host.Wait(0.5f);
		Assert.True(Match.At(1).x > x + 2);
	}

	[Fact]
	public void FourPlayers_AreAllNumberedByTheControllerManager_AndAllMove()
	{
		Match.Play(2, 4);
		// Numbers left to the ControllerManager, whose Start comes next.
		for (int n = 1; n <= 4; n++)
			Match.Db(n).assignedPLayer = Match.P(n).GetComponent<CharacterMoveScript2D>().assignedPLayer = 0;
		// Five seconds outlasts the countdown, which ends at 4.8 s according to the tutorial test.
		Host.Wait(5);
		float[] x = Enumerable.Range(1, 4).Select(n => Match.At(n).x).ToArray();
		for (int n = 1; n <= 4; n++)
			Host.Pad(n, "LeftStickX", 1);
		Host.Wait(0.3f);
		// Every player moved more than one unit right, so each pad reached its own player.
		Assert.All(Enumerable.Range(1, 4), n => Assert.True(Match.At(n).x > x[n - 1] + 1));
	}

	[Fact]
	public void PlayerControl_MoveJumpDashBlockTaunt_PauseResumeQuit()
	{
		Match.Fight(4);
		Assert.False(Playing("Tutorial", "Tut"));
		SpriteAnimationManager sprites = Match.P(1).GetComponent<SpriteAnimationManager>();
		DashAndBlock p1 = Match.Db(1);
		// Player 2 is parked far off at x = 17 so that nothing touches player 1.
		Match.Place(1, -10, -7);
		Match.Place(2, 17, -7);
		Host.Wait(0.5f);
		// Sprite animation 1 plays while the player stands still.
		Assert.True(sprites.IsPlaying(1));

		Host.Pad(1, "LeftStickX", 1);
		Host.Wait(0.5f);
		Assert.True(Match.At(1).x > -8);
		// Running right flips the x scale to -1 and plays animation 2; after the stick is
		// released, animation 1 returns.
		Assert.Equal(-1, Match.P(1).transform.localScale.x);
		Assert.True(sprites.IsPlaying(2));
		Host.Pad(1, "LeftStickX", 0);
		Host.Wait(0.6f);
		Assert.True(sprites.IsPlaying(1));

		Host.Pad(1, "Action1", 1);
		Host.Wait(0.3f);
		// The jump rises above -6 within 0.3 s and plays animation 4; 1.5 s later the player is
		// back on the floor at -7, to two decimals.
		Assert.True(Match.At(1).y > -6);
		Assert.True(sprites.IsPlaying(4));
		Host.Pad(1, "Action1", 0);
		Host.Wait(1.5f);
		Assert.Equal(-7, Match.At(1).y, 2);

		// A dash, none again within the cooldown, then another.
		float x = Match.At(1).x;
		// During the dash isDashing is true and animation 5 plays; afterwards the player is more
		// than 8 units left of where it started.
		Match.Dash(1, -1, 0, 0.1f);
		Assert.True(p1.isDashing() && sprites.IsPlaying(5));
		Host.Wait(0.3f);
		Assert.True(Match.At(1).x < x - 8);
		x = Match.At(1).x;
		// This dash falls inside the cooldown, so x stays within 0.3 of where it was; after 0.8 s
		// more, the next dash goes through.
		Match.Dash(1, 1, 0, 0.3f);
		Assert.InRange(Match.At(1).x, x - 0.3f, x + 0.3f);
		Host.Wait(0.8f);
		Match.Dash(1, 1, 0, 0.3f);
		Assert.True(Match.At(1).x > x + 8);

		// A block: shield up for a second, then a second of cooldown.
		Host.Wait(1);
		// LeftBumper raises the shield and spawns the character's shield object for one second.
		Match.Tap(1, "LeftBumper", after: 0.1f);
		Assert.True(p1.isBlocking());
		Assert.NotNull(Host.FindAny("XianYuShield(Clone)"));
		Host.Wait(1);
		Assert.False(p1.isBlocking());
		// Action3 also blocks, but here it is refused because the cooldown second has not passed;
		// one second later it is accepted.
		Match.Tap(1, "Action3", after: 0.1f);
		Assert.False(p1.isBlocking());
		Host.Wait(1);
		Match.Tap(1, "Action3", after: 0.1f);
		Assert.True(p1.isBlocking());
		// The 1.5 s lets that block and its cooldown end before the taunt starts.
		Host.Wait(1.5f);

		// A taunt on the ground holds the player for two seconds.
		Match.Tap(1, "Action4", after: 0.1f);
		Assert.True(p1.IsTaunting());
		Assert.NotNull(Host.FindAny("XianYuTaunt(Clone)"));
		x = Match.At(1).x;
		// The stick is held right during the taunt: x is unchanged to one decimal after 1 s, and
		// the player moves freely after 2.2 s in all.
		Host.Pad(1, "LeftStickX", 1);
		Host.Wait(1);
		Assert.Equal(x, Match.At(1).x, 1);
		Host.Wait(1.2f);
		Assert.False(p1.IsTaunting());
		Assert.True(Match.At(1).x > x + 1);
		Host.Pad(1, "LeftStickX", 0);

		// Start pauses (nothing moves), A resumes, Start again and B quits to the menu.
		WinState win = Harness.Find<WinState>("WinState");
		// Command on pad 2 pauses the match, so pausing is not tied to the player who is moving;
		// timeScale 0 freezes everything, and the following stick push changes nothing.
		Match.Tap(2, "Command", after: 0.1f);
		Assert.True(win.paused);
		Assert.Equal(0, Time.timeScale);
		x = Match.At(1).x;
		Host.Pad(1, "LeftStickX", 1);
		Host.Wait(0.5f);
		Assert.Equal(x, Match.At(1).x);
		Host.Pad(1, "LeftStickX", 0);
		// A on pad 1 resumes play and restores timeScale to 1.
		Match.Tap(1, "Action1", after: 0.1f);
		Assert.False(win.paused);
		Assert.Equal(1, Time.timeScale);
		// Command followed by B quits to level 0, restores timeScale to 1 and leaves no player
		// marked as playing.
		Match.Tap(1, "Command", after: 0.1f);
		Match.Tap(1, "Action2", after: 0.1f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new bool[4], Global.playingPlayers);
	}

	[Fact]
	public void Deathmatch_KillScoresAndRespawnsAfterTwoSeconds_HalfwayBeam_WinThenResults()
	{
		// The text sets the deathmatch score to win to 3 with a tab-separated key and value; the
		// key is the same name the menu saves to PlayerPrefs.
		WinState win = Match.Fight(2, 2, "DMScore\t3\n");
		KillRight(1, 2);
		// After the kill, player 2's object and its P2 UI turn off, player 1 gains a point and a
		// kill, player 2 gains a death, and the dash hit effect is spawned.
		Assert.True(Gone(2));
		Assert.False(Host.FindAny("P2").activeInHierarchy);
		Assert.Equal(new[] { 1, 0, 0, 0 }, win.playerWins);
		Assert.Equal(new[] { 1, 0, 0, 0 }, Kills());
		Assert.Equal(new[] { 0, 1, 0, 0 }, win.playerDeaths);
		Assert.Contains("Player: Xian Yu\nPoints: 1\n", Show());
		Assert.NotNull(Host.FindAny("DashHitEffect(Clone)"));
		// Player 2 is still dead 1.3 s after the kill and back by 1.6 s.
		Host.Wait(1.3f);
		Assert.True(Gone(2));
		Host.Wait(0.3f);
		Assert.False(Gone(2));

		KillRight(1, 2);
		// The second of three points is the halfway mark, where Beam plays Pulse.
		Assert.True(Playing("Beam", "Pulse"));
		// Two seconds cover the respawn and the dash cooldown before the last kill.
		Host.Wait(2);

		KillRight(1, 2);
		// The third point reaches the score of 3: victory and the end fade, then the camera zooms
		// below size 6, the music is silenced and level 2 stays loaded until WaitForLevel reaches
		// the results.
		Assert.Contains("GameWin(Clone): VICTORY!", Show());
		Assert.True(Playing("FadeIn", "TutDarkernerEnd"));
		Host.Wait(2.5f);
		Assert.True(Camera.main.orthographicSize < 6);
		Assert.Equal(0, Harness.Find<AudioSource>("Music").volume);
		Assert.Equal(2, Application.loadedLevel);
		WaitForLevel(5, 3);
		// winningPlayer is zero-based, so 0 is player 1.
		Assert.Equal(0, Global.winningPlayer);
		Assert.Equal(new[] { 3, 0, 0, 3 }, new[] { Global.playerScores[0, 0], Global.playerScores[0, 1], Global.playerScores[0, 2], Global.playerScores[0, 3] });
		Assert.Equal(3, Global.playerScores[1, 1]);
	}

	[Fact]
	public void BlockedDash_BashesTheDasherBack_AndCountsABlockForTheBlocker()
	{
		WinState win = Match.Fight(2);
		Match.Place(1, -3, -7);
		Match.Place(2, 0, -7);
		Host.Wait(0.1f);
		// Player 2 raises its shield just before the dash arrives.
		Match.Tap(2, "LeftBumper", after: 0.1f);
		Match.Dash(1, 1, 0, 0.3f);
		// The dasher, who started at -3, is knocked back past -5; the blocker survives, player 2
		// gets one block, and nobody gets a kill or a death.
		Assert.True(Match.At(1).x < -5);
		Assert.False(Gone(2));
		Host.Wait(0.5f);
		Assert.Equal(new[] { 0, 1, 0, 0 }, Blocks());
		Assert.Equal(new int[4], Kills());
		Assert.Equal(new int[4], win.playerDeaths);
	}

	[Fact]
	public void DashAndBlockSounds_AnyOfTheThreeCanPlay_ASingleOnePlaysEveryTime()
	{
		Match.Fight(2);
		DashAndBlock p1 = Match.Db(1);
		Match.Place(1, -5, -7);
		Match.Place(2, 17, -7);
		HashSet<AudioSource> heard = new HashSet<AudioSource>();
		// The eight rounds alternate the dash direction, so player 1 stays near x = -5; each round
		// collects whichever dash sound and block sound are playing.
		for (int i = 0; i < 8; i++)
		{
			Match.Dash(1, i % 2 == 0 ? 1 : -1, 0, 0.1f);
			heard.UnionWith(p1.DashSounds.Where(s => s.isPlaying));
			Host.Wait(1.2f);
			Match.Tap(1, "LeftBumper", after: 0.1f);
			heard.UnionWith(p1.BlockSounds.Where(s => s.isPlaying));
			Host.Wait(2);
		}
		// Six distinct sources means that each of the three dash sounds and each of the three
		// block sounds played at least once.
		Assert.Equal(6, heard.Count);

		// Each array is cut to one sound, so the pick has exactly one sound to choose.
		p1.DashSounds = p1.DashSounds.Take(1).ToArray();
		p1.BlockSounds = p1.BlockSounds.Take(1).ToArray();
		// Run with a time limit, so the test fails rather than hangs if the pick spins.
		Assert.True(System.Threading.Tasks.Task.Run(() =>
		{
			for (int i = 0; i < 2; i++)
			{
				Match.Dash(1, i == 0 ? 1 : -1, 0, 0.1f);
				// With a single sound in each array, that sound must play on every dash and on
				// every block.
				Assert.True(p1.DashSounds[0].isPlaying);
				Host.Wait(1.2f);
				Match.Tap(1, "LeftBumper", after: 0.1f);
				Assert.True(p1.BlockSounds[0].isPlaying);
				Host.Wait(2);
			}
		}).Wait(20000));
	}

	[Fact]
	public void TwoDashes_Clash_BothAreBashedBackAndNobodyDies()
	{
		WinState win = Match.Fight(2);
		Match.Place(1, -3, -7);
		Match.Place(2, 3, -7);
		Host.Wait(0.1f);
		// Both players push toward each other and press dash in the same 0.05 s, so the two dashes
		// meet in the middle.
		Host.Pad(1, "LeftStickX", 1);
		Host.Pad(2, "LeftStickX", -1);
		Host.Pad(1, "RightBumper", 1);
		Host.Pad(2, "RightBumper", 1);
		Host.Wait(0.05f);
		for (int n = 1; n <= 2; n++)
		{
			Host.Pad(n, "RightBumper", 0);
			Host.Pad(n, "LeftStickX", 0);
		}
		Host.Wait(0.8f);
		// Each player ends up outside its start, player 1 below -4 and player 2 above 4: both were
		// bashed back, nobody died, and no block was counted.
		Assert.True(Match.At(1).x < -4 && Match.At(2).x > 4);
		Assert.False(Gone(1) || Gone(2));
		Assert.Equal(new int[4], win.playerDeaths);
		Assert.Equal(new int[4], win.playerWins);
		Assert.Equal(new int[4], Blocks());
	}

	[Fact]
	public void Respawn_TakesTheSpawnPointFarthestFromTheOthers()
	{
		Match.Fight(2, 3);
		// Player 3 is parked at (15, -1); with x = -17, player 1 dashes from -17 and the victim
		// stands at -14.
		Match.Place(3, 15, -1);
		KillRight(1, 2, -17);
		Host.Wait(1.3f);
		// The rule is recomputed here: for each SpawnPoint take the distance to the nearer of
		// players 1 and 3, then pick the point with the largest such distance.
		Vector3 best = GameObject.FindGameObjectsWithTag("SpawnPoint").Select(s => s.transform.position)
			.OrderByDescending(s => Mathf.Min(Vector3.Distance(s, Match.At(1)), Vector3.Distance(s, Match.At(3)))).First();
		// The expected point is fixed for this map, so a change in the rule or in the spawn
		// positions shows up here.
		Assert.Equal(new Vector3(-5, 5, 13.5f), best);
		Host.Wait(0.3f);
		// By 1.6 s after the kill, player 2 stands on that spawn point, to one decimal.
		Assert.Equal(best.x, Match.At(2).x, 1);
		Assert.Equal(best.y, Match.At(2).y, 1);
	}

	[Fact]
	public void GameplayOptions_MultiplyThePlayersValues_FlipTheMap_AndSetTheScoreToWin()
	{
		// Two players without the tutorial; the tab-separated lines set each gameplay multiplier,
		// the flipped map and the team deathmatch score to win.
		WinState win = Match.Play(3, 2, false, "JumpHeight\t1.5\nDashLength\t2\nDashCD\t0.5\nBlockBash\t2\nGravity\t2\nFlipped\ttrue\nTDMScore\t7\n");
		// Five seconds let the countdown finish, so the multipliers are already applied to the
		// spawned player.
		Host.Wait(5);
		CharacterMotor motor = Match.P(1).GetComponent<CharacterMotor>();
		DashAndBlock db = Match.Db(1);
		Assert.Equal(new[] { 3f, 4.5f }, new[] { motor.jumping.baseHeight, motor.jumping.extraHeight });
		Assert.Equal(new[] { 0.5f, 0.5f, 2f }, new[] { db.DashValues.DashDuration, db.DashValues.DashStunDuration, db.BlockValues.BlockDuration });
		Assert.Equal(40, motor.movement.gravity);
		// On the flipped map, the map's rotation turns the right vector to x = -1.
		Assert.Equal(-1, (GameObject.Find("GameMap").transform.rotation * Vector3.right).x, 3);
		Assert.Equal(7, win.ScoreToWin);
	}

	[Fact]
	public void TeamDeathmatch_KillsOnlyAcrossTeams_WipedTeamLosesTheRound_FirstToTheScoreWins()
	{
		WinState win = Match.Fight(3, 4, "TDMScore\t2\n");
		// Players 1 and 2 form team 0, and players 3 and 4 form team 1.
		Assert.Equal(new[] { 0, 0, 1, 1 }, Enumerable.Range(1, 4).Select(n => Match.Db(n).team));
		for (int round = 1; round <= 2; round++)
		{
			// Player 4 is kept away so that only the placed victim is hit.
			Match.Place(4, 15, -1);
			// A dash into teammate 2 kills nobody, and teamWins still holds the previous round's
			// count.
			KillRight(1, 2);
			Assert.False(Gone(2));
			Assert.Equal(new[] { round - 1, 0 }, Match.Get<int[]>("teamWins"));
			// Player 2 is moved aside and the dash cooldown waited out before the two cross-team
			// kills.
			Match.Place(2, -15, -1);
			Host.Wait(1);
			KillRight(1, 3);
			Assert.True(Gone(3));
			Host.Wait(1);
			KillRight(1, 4);
			// Wiping out team 1 wins the round for team 0: player 1 has round × 2 kills, teamWins
			// is [round, 0], and the red UI shows round points.
			Assert.True(Gone(4));
			Assert.Equal(new[] { round * 2, 0, 0, 0 }, Kills());
			Assert.Equal(new[] { round, 0 }, Match.Get<int[]>("teamWins"));
			Assert.Equal(round.ToString(), Host.FindAny("RedTeamUI").transform.FindChild("1Player/points").GetComponent<TextMesh>().text);
			if (round == 1)
			{
				Assert.Contains("RoundWin(Clone): ROUND WON!", Show());
				// Player 3 is still gone 3.2 s after the round win; by 3.7 s both of team 1 are
				// back on blue spawn points and player 1 is on a red one.
				Host.Wait(3.2f);
				Assert.True(Gone(3));
				Host.Wait(0.5f);
				Assert.False(Gone(3) || Gone(4));
				Assert.Contains(Match.At(3), GameObject.FindGameObjectsWithTag("Spawn/Blue").Select(s => s.transform.position));
				Assert.Contains(Match.At(1), GameObject.FindGameObjectsWithTag("Spawn/Red").Select(s => s.transform.position));
			}
		}
		// The second round reaches the score of 2, which wins the match.
		Assert.Contains("GameWin(Clone): VICTORY!", Show());
		WaitForLevel(5, 5.5f);
		Assert.Equal(2, Global.playerScores[1, 3]);
	}

	[Fact]
	public void TeamSpawns_TheFirstPickCanBeSpawnZero()
	{
		Match.Play(3);
		UnityEngine.Random.InitState(1); // the match's first draw (red's, for player 1) is then 0
		// One frame passes so that the spawn draw uses that seed.
		Host.Wait(Engine.FrameTime);
		Assert.Equal(GameObject.FindGameObjectsWithTag("Spawn/Red")[0].transform.position, Match.At(1));
	}

	[Fact]
	public void KingOfTheHill_LoneCaptureCountsDown_ContestPauses_CaptureScoresAndMovesTheHill()
	{
		// The king-of-the-hill score to win is set to 2.
		WinState win = Match.Fight(1, 2, "KOTHScore\t2\n");
		GameObject hill = GameObject.Find("Hill(Clone)");
		Vector3 h = hill.transform.position;
		// The hill sits on one of the HillSpawn points, which share the scene's z of 13.5.
		Assert.Contains(new Vector3(h.x, h.y, 13.5f), GameObject.FindGameObjectsWithTag("HillSpawn").Select(s => s.transform.position));
		Match.Place(1, h.x, h.y);
		Match.Place(2, -17, -7);
		Host.Wait(1);
		// After one second alone on the hill the count reads 4.0, so a full capture takes about
		// five seconds, which the 5.2 s wait for the second capture relies on.
		Assert.Contains("P1: P1\nCrystalCount: 4.0\n", Show());

		// A second player contests the hill: the count stops until he leaves.
		Match.Place(2, h.x + 1, h.y);
		Host.Wait(0.2f);
		// The remaining time is read once both players stand on the hill; two seconds later it has
		// not changed, the hill shows its contested material and the count text is hidden.
		float left = Match.Db(1).KOTHTimeRemaining;
		Host.Wait(2);
		Assert.Equal(left, Match.Db(1).KOTHTimeRemaining);
		Assert.Equal("Hill contested", hill.GetComponent<Renderer>().material.name);
		Assert.DoesNotContain("CrystalCount", Show());
		Match.Place(2, -17, -7);
		// Once player 2 leaves, waiting left - 0.2 s and then 0.4 s more straddles the end of the
		// count: no point before it, one point after it.
		Host.Wait(left - 0.2f);
		Assert.Equal(new int[4], win.playerWins);
		Host.Wait(0.4f);
		Assert.Equal(new[] { 1, 0, 0, 0 }, win.playerWins);
		Assert.Contains("Player: Xian Yu\nPoints: 1\n", Show());
		Assert.Contains("RoundWin(Clone): ROUND WON!", Show());
		// The captured hill is destroyed, and Unity's == null is true for destroyed objects.
		Assert.True(hill == null);

		// After the round a new hill, and everyone back at a spawn point.
		Host.Wait(4.2f);
		// 4.2 s after the round, the camera is back at position (0, 1, -20) with size 14.
		Assert.Equal((new Vector3(0, 1, -20), 14f), (Camera.main.transform.position, Camera.main.orthographicSize));
		hill = GameObject.Find("Hill(Clone)");
		Assert.NotNull(hill);
		// Player 2 has been put back on a spawn point.
		Assert.Contains(Match.At(2), GameObject.FindGameObjectsWithTag("SpawnPoint").Select(s => s.transform.position));
		Match.Place(1, hill.transform.position.x, hill.transform.position.y);
		// 5.2 s alone on the new hill completes the second capture and wins the match.
		Host.Wait(5.2f);
		Assert.Contains("GameWin(Clone): VICTORY!", Show());
		WaitForLevel(5, 5.5f);
		Assert.Equal(2, Global.playerScores[0, 3]);
	}

	[Fact]
	public void CrystalHunt_DropsCarriedPlusOne_NearestPicksUp_BankedOnlyWhenCarried()
	{
		WinState win = Match.Fight(4, 2, "CHScore\t2\n");
		// The crystals are re-read on every call, because picking one up removes it from the
		// scene.
		GameObject[] crystals() { return Engine.SceneObjects.Where(g => g.name == "Crystal(Clone)").ToArray(); }
		void pickUp(int n)
		{
			// pickUp steps player n 0.6 above the first remaining crystal, up to five times, and
			// stops as soon as none are left.
			for (int i = 0; i < 5 && crystals().Length > 0; i++)
			{
				Vector3 c = crystals()[0].transform.position;
				Match.Place(n, c.x, c.y + 0.6f);
				Host.Wait(0.05f);
			}
		}

		// Player 2 carried nothing, so dropping carried plus one leaves a single crystal.
		KillRight(1, 2);
		Assert.Single(crystals());
		Host.Wait(2);
		pickUp(1);
		Assert.Equal(1, Match.Db(1).crystals);
		Assert.Contains("P1: P1\nCrystalCount: 1\n", Show());
		Host.Wait(1);
		// Player 1 carried one crystal, so its death drops two and resets its count to zero.
		KillRight(2, 1);
		Assert.Equal(2, crystals().Length);
		Assert.Equal(0, Match.Db(1).crystals);
		Host.Wait(2);
		pickUp(2);
		Assert.Equal(2, Match.Db(2).crystals);
		Assert.Empty(crystals());

		// The first hill comes 20 s in; only carried crystals score there.
		Host.Wait(19.6f - Time.timeSinceLevelLoad);
		Assert.Null(win.currentHeadHunterHill);
		Host.Wait(0.6f);
		Vector3 h = win.currentHeadHunterHill.transform.position;
		// Player 1 carries nothing, so standing on the hill scores nothing.
		Match.Place(1, h.x, h.y);
		Host.Wait(0.5f);
		Assert.Equal(new int[4], win.playerWins);
		// Player 2 arrives carrying 2 and banks both, which reaches the score of 2; its count
		// drops to zero and winningPlayer becomes 1, that is player 2.
		Match.Place(2, h.x + 1, h.y);
		Host.Wait(0.1f);
		Assert.Equal(new[] { 0, 2, 0, 0 }, win.playerWins);
		Assert.Equal(0, Match.Db(2).crystals);
		Assert.Contains("Player: Ceto\nPoints: 2\n", Show());
		WaitForLevel(5, 5.5f);
		Assert.Equal(1, Global.winningPlayer);
	}

	[Fact]
	public void Soccer_DashStrikesBlockStops_GoalCreditedToTheStriker_FirstTeamToTheScoreWins()
	{
		WinState win = Match.Fight(6);
		Rigidbody ball = GameObject.Find("Ball").GetComponent<Rigidbody>();
		// This is where the ball returns after a goal, and each later goal starts by checking it.
		Vector3 back = new Vector3(0, -4, 13.5f);

		// A block stops the ball.
		Match.Place(1, -3, -7);
		Match.Place(2, 8, -7);
		Host.Wait(0.5f);
		// Player 1's dash strikes the ball above x velocity 10; player 2, holding block, stops it
		// between x 6 and 8.
		Match.Dash(1, 1, 0, 0.1f);
		Assert.True(ball.velocity.x > 10);
		Host.Pad(2, "LeftBumper", 1);
		Host.Wait(1);
		Host.Pad(2, "LeftBumper", 0);
		Assert.Equal(Vector3.zero, ball.velocity);
		Assert.True(ball.transform.position.x > 6 && ball.transform.position.x < 8);

		// Blue's striker puts it in the red goal: a goal for red, credited to player 2.
		Match.Place(2, ball.transform.position.x - 2, -7);
		// Player 2 is placed 2 left of the ball and waits out its dash cooldown before striking
		// right.
		Host.Wait(1.2f);
		Match.Dash(2, 1, 0, 2);
		// The goal counts for team 0 in aliveTeams, but the kill and the ball's owner are player
		// 2.
		Assert.Equal(new[] { 1, 0 }, Match.Get<int[]>("aliveTeams"));
		Assert.Equal(new[] { 0, 1, 0, 0 }, Kills());
		Assert.Equal(2, ball.GetComponent<CrystalScript>().GetPlayer());
		Assert.Contains("Name: Player1\npoints: 1\nshadow: 1\n", Show());
		Assert.Contains("RoundWin(Clone): ROUND WON!", Show());

		// Red's striker scores until red has 15.
		for (int goal = 2; goal <= 15; goal++)
		{
			Assert.Equal(back.x, ball.transform.position.x, 1);
			Match.Place(1, -2, -7);
			Host.Wait(1);
			Match.Dash(1, 1, 0, 2);
		}
		Assert.Equal(new[] { 14, 1, 0, 0 }, Kills());
		Assert.Contains("GameWin(Clone): VICTORY!", Show());
		WaitForLevel(5, 5.5f);
		Assert.Equal(15, Global.playerScores[0, 3]);
		Assert.Equal(0, Global.playerScores[1, 3]);
	}

	[Fact]
	public void Juggernaut_HitsCountDownTheTargetsTen_TheLastHitKillsAndScores()
	{
		WinState win = Match.Fight(7);
		KillRight(1, 2);
		// A single hit leaves the target between 1 and 9 of its ten hits.
		int hits = Match.Db(2).GetJuggerHits();
		Assert.InRange(hits, 1, 9);
		Assert.False(Gone(2));
		// Up to five more dashes, 0.8 s apart to clear the cooldown; the counter never rises, and
		// the loop stops once player 2 dies.
		for (int i = 0; i < 5 && !Gone(2); i++)
		{
			Host.Wait(0.8f);
			Assert.True(Match.Db(2).GetJuggerHits() <= hits);
			hits = Match.Db(2).GetJuggerHits();
			KillRight(1, 2);
		}
		Assert.True(Gone(2));
		// The last hit takes the count to zero or below, kills player 2 and scores a point for
		// player 1, whose team is then 1.
		Assert.True(Match.Db(2).GetJuggerHits() <= 0);
		Assert.Equal(new[] { 1, 0, 0, 0 }, win.playerWins);
		Assert.Equal(new[] { 1, 0, 0, 0 }, Kills());
		Assert.Contains("Player: Xian Yu\nPoints: 1\n", Show());
		Assert.Equal(1, Match.Db(1).team);
	}

	[Fact]
	public void Tutorial_TargetsCanBeDashed_EveryPlayerIsKilledEachGameTimerTime()
	{
		WinState win = Match.Fight(8);
		// No player UI is shown here, and a dash into player 2 from -19 kills nobody.
		Assert.False(Host.FindAny("P1UI").activeInHierarchy);
		KillRight(1, 2, -19);
		Assert.False(Gone(2));
		Assert.Equal(new int[4], win.playerWins);

		GameObject target = GameObject.Find("Target1");
		// Target1 is dashed from 3 units to its left; it disappears and gives player 1 a point.
		Match.Place(1, target.transform.position.x - 3, -7);
		Host.Wait(1);
		Match.Dash(1, 1);
		Assert.False(target.activeInHierarchy);
		Assert.Equal(new[] { 1, 0, 0, 0 }, win.playerWins);

		// 30 s after FIGHT (at 4.8 s): the last five seconds clear the names, then everyone falls.
		Host.Wait(29.5f - Time.timeSinceLevelLoad);
		Assert.Contains("P1: P1\n", Show());
		Host.Wait(1);
		Assert.DoesNotContain("P1: P1\n", Show());
		Assert.False(Gone(1) || Gone(2));
		// Clone takes a snapshot of the counts, so the later check compares against the values
		// before the fall and not the live array.
		int[] deaths = (int[])win.playerDeaths.Clone();
		Host.Wait(5);
		Assert.True(Gone(1) && Gone(2));
		Assert.Equal(new[] { deaths[0] + 1, deaths[1] + 1 }, win.playerDeaths.Take(2));
	}

	[Fact]
	public void APadLostInAMatch_ShowsTheMessageAndPauses_AReturnsToTheMenu()
	{
		WinState win = Match.Fight(2);
		Transform message = Host.FindAny("UserChange").transform;
		// The UserChange message rests off screen, above y = 50.
		Assert.True(message.position.y > 50);
		Host.Detach(2);
		Host.Wait(0.1f);
		// Unplugging pad 2 brings the message on screen, pauses the match with Error set and stops
		// time.
		Assert.Equal(new Vector3(-3.6f, -5, -10.8f), message.position);
		Assert.True(win.paused && win.Error);
		Assert.Equal(0, Time.timeScale);
		// Command does not lift the error pause; A goes back to the menu, restores time and clears
		// the playing players.
		Match.Tap(1, "Command", after: 0.1f);
		Assert.True(win.paused);
		Match.Tap(1, "Action1", after: 0.1f);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(1, Time.timeScale);
		Assert.Equal(new bool[4], Global.playingPlayers);
	}
}
