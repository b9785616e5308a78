// Scene 5, the results: the score table on the right, the podium on the left, the emblems parked
// off-screen until FinalScorePickup hands them out, the fade, the music and the disconnect prompt.
// Made in code as a designer would place it; no game logic here.
using UnityEngine;

public static class ResultsScene
{
	static readonly string[] Stats = { "Kills", "Deaths", "Blocks", "Points" };

	public static void Build()
	{
		GameObject cam = Kit.Obj("Main Camera", null, 0, 0, -10);
		cam.tag = "MainCamera";
		Kit.Add<Camera>(cam);
		Kit.Rend(Kit.Obj("Background", null, 0, 0, 10), "ResultsBackground");
		Kit.Text("Title", null, "RESULTS", 0, 4.2f);

		// The table: column headers, then one row a player (name plate, avatar icon, four stats).
		GameObject results = Kit.Obj("Results", null, 1.5f, 2.5f);
		FinalScorePickup pickup = Kit.Add<FinalScorePickup>(results);
		Kit.Text("Columns", results.transform, "Kills   Deaths   Blocks   Points", 3.3f, 0);
		pickup.playerObjects = new GameObject[4];
		TextMesh[][] rows = new TextMesh[4][];
		for (int i = 0; i < 4; i++)
		{
			float y = -1.2f * (i + 1);
			GameObject plate = Kit.Obj("Row" + (i + 1), results.transform, -1.5f, y);
			Kit.Rend(Kit.Obj("Red", plate.transform), "RedTeamPlate").enabled = false;
			Kit.Rend(Kit.Obj("Blue", plate.transform), "BlueTeamPlate").enabled = false;
			Kit.Text("Player", plate.transform, "Player " + (i + 1));
			pickup.playerObjects[i] = plate;
			Kit.Rend(Kit.Obj("P" + (i + 1), results.transform, 0.3f, y), "AvatarIcon");
			rows[i] = new TextMesh[4];
			for (int c = 0; c < 4; c++)
				rows[i][c] = Kit.Text("P" + (i + 1) + Stats[c], results.transform, "0", 1.5f + 1.2f * c, y);
		}
		pickup.player1 = rows[0];
		pickup.player2 = rows[1];
		pickup.player3 = rows[2];
		pickup.player4 = rows[3];
		// In AvatarToMaterial's order: Bat, Lion, NewPanda, Squid.
		pickup.avatars = Kit.Mats("Bat", "Lion", "NewPanda", "Squid");

		// The podium: places 1st-4th, with a crown spot above each.
		FinalScorePickup.Animated a = pickup.animated;
		GameObject podium = Kit.Obj("Podium", null, -5, -3.5f);
		Kit.Rend(podium, "Podium");
		float[,] places = { { 0, 1.5f }, { -1.8f, 0.9f }, { 1.8f, 0.5f }, { 3.4f, 0.1f } };
		for (int i = 0; i < 4; i++)
		{
			a.playerPositions[i] = Kit.Obj("Place" + (i + 1), podium.transform, places[i, 0], places[i, 1]).transform;
			a.crownPositions[i] = Kit.Obj("CrownPos" + (i + 1), podium.transform, places[i, 0], places[i, 1] + 2.2f).transform;
		}

		// The characters standing on the podium (in slot order until the scores place them), each
		// with the spot its emblem goes to.
		for (int i = 0; i < 4; i++)
		{
			Vector3 at = a.playerPositions[i].position;
			GameObject player = Kit.Obj("Player" + (i + 1), null, at.x, at.y, -0.5f);
			Kit.Rend(player, "PodiumCharacter");
			Kit.Anim(player, "Idle", 1f).playAutomatically = true;
			player.GetComponent<Animation>()["Idle"].wrapMode = WrapMode.Loop;
			Kit.Obj("Pos", player.transform, 0, 1.6f);
			a.players[i] = player;
		}

		// The emblems wait below the screen.
		a.crown = Emblem("Crown", -6);
		a.bestKD = Emblem("BestKD", -3);
		a.mostBlocks = Emblem("MostBlocks", 0);
		a.mostDeaths = Emblem("MostDeaths", 3);
		a.mostJumps = Emblem("MostJumps", 6);

		GameObject fade = Kit.Obj("Fade", null, 0, 0, -5);
		Kit.Rend(fade, "Black");
		a.fade = Kit.Anim(fade, "FadeIn", 1f, "FadeOut", 1f);
		a.fade.playAutomatically = true;

		Kit.Text("Hints", null, "X Play again   B Quit   Y New map", 0, -4.5f);

		GameObject music = Kit.Obj("Music");
		music.tag = "Music-A";
		Kit.Add<MusicFade>(music);
		Kit.Sound(music, 150f, true).Play();

		Kit.Rend(Kit.Obj("ControllerDC", null, 0, -9, 1.74f), "ControllerDisconnected");
	}

	static Transform Emblem(string name, float x)
	{
		GameObject go = Kit.Obj(name, null, x, -20, -1);
		Kit.Rend(go, name);
		return go.transform;
	}
}
