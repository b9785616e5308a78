using System.Collections.Generic;
using InControl;
using UnityEngine;
using Xunit;

// The results scene (5) as the example builds it, with Global as a finished match leaves it.
// Score rows are kills, deaths, blocks, points. The emblem sorts are stable (four entries) and
// each is reversed, so the orders below are the ones FinalScorePickup.Start walks through.
[Collection("Engine")]
public class ResultsTests
{
	static readonly string[] Stats = { "Kills", "Deaths", "Blocks", "Points" };
	static readonly bool[] All = { true, true, true, true };

	static void Results(int[,] scores, bool[] playing = null, uint[] jumps = null,
		WinState.GameType mode = WinState.GameType.Deathmatch, int[] teams = null)
	{
		Harness.Fresh(5, before: () =>
		{
			Global.playerScores = scores;
			Global.playingPlayers = playing ?? All;
			Global.playerAmountPlaying = 2;
			Global.playerJumps = jumps ?? new uint[4];
			Global.playingGametype = mode;
			Global.playerTeams = teams ?? new[] { 0, 0, 1, 1 };
			Global.playingMap = 2;
			// The menu hands on the four pads in their slots.
			for (int i = 0; i < 4; i++)
				Host.Pads[i].playerIndex = i;
			Global.inputDevices = new List<InputDevice>(Host.Pads);
			Global.avatars = new[] { AvatarManager.avatarType.Squid, AvatarManager.avatarType.Bat,
				AvatarManager.avatarType.Lion, AvatarManager.avatarType.NewPanda };
		});
		Host.Wait(0.1f);
	}

	static Transform Obj(string name) { return Host.FindAny(name).transform; }

	/// <summary>The players (1-4) that the emblem or a copy of it stands over.</summary>
	static int[] Holders(string emblem)
	{
		List<int> holders = new List<int>();
		foreach (GameObject go in Engine.SceneObjects)
			if (go.name == emblem || go.name == emblem + "(Clone)")
				for (int p = 1; p <= 4; p++)
					if (go.transform.position == Obj("Player" + p).FindChild("Pos").position)
						holders.Add(p);
		holders.Sort();
		return holders.ToArray();
	}

	[Fact]
	public void TableAvatarsPodiumByPointsAndTheCrownOnTheTopScorer()
	{
		int[,] s = { { 2, 3, 1, 2 }, { 5, 1, 0, 5 }, { 3, 2, 2, 3 }, { 0, 0, 0, 0 } };
		Results(s, playing: new[] { true, true, true, false });

		for (int p = 0; p < 4; p++)
			for (int c = 0; c < 4; c++)
				Assert.Equal(s[p, c].ToString(), Obj("P" + (p + 1) + Stats[c]).GetComponent<TextMesh>().text);
		string[] icons = { "Squid", "Bat", "Lion", "NewPanda" };
		for (int p = 0; p < 4; p++)
			Assert.Equal(icons[p], Obj("P" + (p + 1)).GetComponent<Renderer>().material.name);

		// Podium: P2 (5), P3 (3), P1 (2); P4 did not play and is hidden.
		int[] podium = { 2, 3, 1 };
		for (int place = 0; place < 3; place++)
			Assert.Equal(Obj("Place" + (place + 1)).position, Obj("Player" + podium[place]).position);
		Assert.False(Obj("Player4").gameObject.activeInHierarchy);

		Assert.Equal(new[] { 2 }, Holders("Crown"));
		// One emblem each: P2 also leads the K/D, so nobody gets it; P1 died most, P3 blocked most.
		Assert.Empty(Holders("BestKD"));
		Assert.Equal(new[] { 1 }, Holders("MostDeaths"));
		Assert.Equal(new[] { 3 }, Holders("MostBlocks"));
	}

	[Fact]
	public void PlayersNotInTheMatchTakeNoCrownOrEmblem()
	{
		// Two-player soccer won by blue: the hidden slots 3 and 4 (team blue) carry blue's points.
		Results(new[,] { { 0, 0, 0, 3 }, { 2, 0, 0, 5 }, { 0, 0, 0, 5 }, { 0, 0, 0, 5 } }, new[] { true, true, false, false },
			mode: WinState.GameType.Soccer, teams: new[] { 0, 1, 1, 1 });
		Assert.Equal(new[] { 2 }, Holders("Crown"));
		// The two players tie on no deaths and the leader holds the crown: nobody.
		Assert.Empty(Holders("MostDeaths"));
	}

	[Fact]
	public void TeamModesColourTheNamePlates()
	{
		Results(new int[4, 4], mode: WinState.GameType.TDM, teams: new[] { 0, 1, 1, 0 });

		for (int p = 0; p < 4; p++)
		{
			Transform plate = Obj("Row" + (p + 1));
			bool red = p == 0 || p == 3;
			Assert.Equal(red, plate.FindChild("Red").GetComponent<Renderer>().enabled);
			Assert.Equal(!red, plate.FindChild("Blue").GetComponent<Renderer>().enabled);
			Assert.Equal(red ? Color.red : new Color(0, 0.5f, 1, 1), plate.FindChild("Player").GetComponent<TextMesh>().color);
		}
	}

	[Fact]
	public void BestKdGoesToTheRatioLeaderUnlessTheNextHasAsManyKills()
	{
		// P1 tops the points (crown); ratios P2 3, P3 2, P1 1 (no deaths: the kills), P4 0.
		Results(new[,] { { 1, 0, 0, 5 }, { 3, 1, 0, 2 }, { 2, 1, 0, 1 }, { 0, 4, 0, 0 } });
		Assert.Equal(new[] { 2 }, Holders("BestKD"));

		// P2 still leads (2 to 1) but P3, next, has as many kills: nobody.
		Results(new[,] { { 0, 0, 0, 5 }, { 2, 1, 0, 2 }, { 2, 2, 0, 1 }, { 0, 4, 0, 0 } });
		Assert.Empty(Holders("BestKD"));
	}

	[Fact]
	public void MostDeathsIsSharedByCopiesOnATieUnlessTheSecondHoldsAnEmblem()
	{
		// P2-P4 tie on 3 deaths: the emblem and two copies.
		Results(new[,] { { 0, 0, 0, 5 }, { 0, 3, 0, 1 }, { 0, 3, 0, 1 }, { 0, 3, 0, 1 } });
		Assert.Equal(new[] { 2, 3, 4 }, Holders("MostDeaths"));
		Assert.Equal(2, Holders("MostDeaths(Clone)").Length);

		// P2 leads a tie on 3 deaths with P1, who holds the crown: nobody gets it.
		Results(new[,] { { 2, 3, 0, 5 }, { 0, 3, 0, 1 }, { 0, 1, 0, 1 }, { 0, 0, 0, 0 } });
		Assert.Empty(Holders("MostDeaths"));
	}

	[Fact]
	public void MostBlocksNeedsAtLeastOneBlock()
	{
		// Crown P1, most deaths P2; by blocks (none) P4 comes first, holding nothing: still nobody.
		Results(new[,] { { 0, 1, 0, 5 }, { 0, 2, 0, 1 }, { 0, 1, 0, 1 }, { 0, 0, 0, 0 } });
		Assert.Equal(new[] { 2 }, Holders("MostDeaths"));
		Assert.Empty(Holders("MostBlocks"));
	}

	[Fact]
	public void MostJumpsIsSharedWithSecondPlaceOnly()
	{
		// Crown P1, no deaths emblem (the tie above); P2, P3 and P4 tie on 7 jumps, in that order.
		Results(new[,] { { 2, 3, 0, 5 }, { 0, 3, 0, 1 }, { 0, 1, 0, 1 }, { 0, 0, 0, 0 } }, jumps: new uint[] { 2, 7, 7, 7 });
		Assert.Equal(new[] { 2, 3 }, Holders("MostJumps"));
	}

	[Fact]
	public void XReplaysTheMapBQuitsToTheMenuYOpensMapSelectForThePad()
	{
		int[,] s = { { 3, 1, 0, 3 }, { 1, 3, 0, 1 }, { 0, 0, 0, 0 }, { 0, 0, 0, 0 } };
		bool[] two = { true, true, false, false };

		// X during the fade-in is ignored; after it, the music fades out with the screen and the
		// same map loads again with the same players.
		Results(s, two, jumps: new uint[] { 4, 3, 0, 0 });
		Host.Attach(1);
		Match.Tap(1, "Action3", after: 0.1f);
		Host.Wait(1);
		Assert.Equal(5, Application.loadedLevel);
		Match.Tap(1, "Action3", after: 0.1f);
		Assert.True(Obj("Music").GetComponent<AudioSource>().volume < 1);
		Match.Leave(3);
		Assert.Equal(2, Application.loadedLevel);
		Assert.Equal(two, Global.playingPlayers);
		Assert.Equal(3, Global.playerScores[0, 3]);
		// The replay counts its own jumps: only the landing on its spawn points.
		Host.Wait(Engine.FrameTime);
		Assert.Equal(new uint[] { 1, 1, 0, 0 }, Global.playerJumps);

		// B: the match is forgotten, back to the menu.
		Results(s, two);
		Host.Attach(2);
		Host.Wait(1);
		Match.Tap(2, "Action2", after: 0.1f);
		Match.Leave(3);
		Assert.Equal(0, Application.loadedLevel);
		Assert.Equal(new bool[4], Global.playingPlayers);
		Assert.Equal(new int[4, 4], Global.playerScores);
		Assert.Equal(0, Global.playingMap);
		Assert.Equal(0, Global.playerAmountPlaying);
		Assert.False(Global.playNewMap);

		// Y from pad 3: the menu opens map select for that pad, keeping the players; a later B
		// does not change where the screen goes.
		Results(s, two);
		Host.Attach(1);
		Host.Attach(3);
		Host.Wait(1);
		Match.Tap(3, "Action4", after: 0.1f);
		Match.Tap(1, "Action2", after: 0.1f);
		Match.Leave(3);
		Assert.Equal(0, Application.loadedLevel);
		Assert.True(Global.playNewMap);
		Assert.Same(Host.Pads[2], Global.playerThatPressedSelectNewMap);
		Assert.Equal(two, Global.playingPlayers);
		Assert.Equal(2, Global.playingMap);
		Host.Wait(0.1f);
		MenuScript menu = Harness.Find<MenuScript>("Menu");
		Assert.Equal(3, Harness.Field<int>(menu, "menuIndex"));
		Assert.Same(Host.Pads[2], Harness.Field<InControl.InputDevice>(menu, "playerThatPressedOptions2"));
	}

	[Fact]
	public void YFromAPadThatDidNotPlay_ThatPadChoosesTheMap_AndEachPlayerKeepsHisPad()
	{
		// Three play a one-kill deathmatch; pad 4, attached, is not in it and presses Y on the results.
		Match.Fight(2, 3, "DMScore\t1\n");
		Host.Attach(4);
		Match.Place(1, -3, -7);
		Match.Place(2, 0, -7);
		Host.Wait(0.1f);
		Match.Dash(1, 1);
		Match.Leave(8);
		Host.Wait(1.5f);
		Match.Tap(4, "Action4", after: 0.1f);
		Match.Leave(3);
		Host.Wait(1);
		Match.Tap(1, "LeftStickX", 1, 0.4f);
		Assert.Equal("LION'S DEN", Obj("MapName").GetComponent<TextMesh>().text);
		Match.Tap(4, "LeftStickX", 1, 0.4f);
		Assert.Equal("BAMBOO FOREST", Obj("MapName").GetComponent<TextMesh>().text);
		Match.Tap(4, "Action1", after: 0.1f);
		Match.Leave(3);
		Assert.Equal(2, Application.loadedLevel);
		Host.Wait(Engine.FrameTime);
		for (int n = 1; n <= 3; n++)
			Assert.Same(Host.Pads[n - 1], Match.Db(n).MyInputDevice);
	}
}
