// Test helper for the match scenes: a match reached as players reach it, through the menu with
// scripted pads, and the few moves the match tests repeat.
using System;
using System.IO;
using UnityEngine;

public static class Match
{
	/// <summary>The menu's maps in their order on the map screen, by scene.</summary>
	static readonly int[] MapScenes = { 1, 2, 3, 4, 6, 7, 8 };

	/// <summary>
	/// Starts the game at the menu with pads 1..N, the tutorial screen on or off and any saved
	/// options ("Key\tvalue" lines, as the options screen saves them); pad 1 opens the main menu and
	/// chooses Play, pad k joins and locks character k-1, pad 1 presses Start, browses to the map and
	/// confirms. Returns the match's WinState once the map has loaded.
	/// </summary>
	public static WinState Play(int scene, int pads = 2, bool tutorial = false, string options = "")
	{
		string prefs = Path.Combine(Path.GetTempPath(), "match-" + Guid.NewGuid() + ".prefs");
		File.WriteAllText(prefs, "ShowTut\t" + (tutorial ? "true" : "false") + "\n" + options);
		Harness.Fresh(0, prefs);
		for (int i = 1; i <= pads; i++)
			Host.Attach(i);
		return Choose(scene, pads);
	}

	/// <summary>The same from the menu's title with pads 1..N attached, as after leaving a match.</summary>
	public static WinState Choose(int scene, int pads)
	{
		Tap(1, "Action4");
		Tap(1, "Action1", 0.8f);
		for (int i = 1; i <= pads; i++)
		{
			for (int r = 1; r < i; r++)
				Tap(i, "LeftStickX", 1, 0.4f);
			Tap(i, "Action1");
		}
		Tap(1, "Action4", 0.1f);
		for (int i = 0; i < 300 && Harness.Find<Animation>("MapScreenMap").isPlaying; i++)
			Host.Wait(Engine.FrameTime);
		for (int r = Array.IndexOf(MapScenes, scene); r > 0; r--)
			Tap(1, "LeftStickX", 1, 0.4f);
		Tap(1, "Action1", after: 0.1f);
		Leave();
		return Harness.Find<WinState>("WinState");
	}

	/// <summary>Plays the map with the tutorial off and runs through the countdown to FIGHT.</summary>
	public static WinState Fight(int scene, int pads = 2, string options = "")
	{
		WinState win = Play(scene, pads, false, options);
		Host.Wait(5);
		return win;
	}

	/// <summary>Runs frames until another level has loaded, for at most that many seconds.</summary>
	public static void Leave(float seconds = 5)
	{
		int from = Application.loadedLevel;
		for (int i = 0; i < seconds * 60 && Application.loadedLevel == from; i++)
			Host.Wait(Engine.FrameTime);
	}

	/// <summary>One press (held 0.1 s), then time for the move lock or the screen's clip to end.</summary>
	public static void Tap(int pad, string control, float value = 1, float after = 0.6f) { Tap(new[] { pad }, control, value, after); }

	/// <summary>The same press on several pads at once.</summary>
	public static void Tap(int[] pads, string control, float value = 1, float after = 0.6f)
	{
		foreach (int p in pads)
			Host.Pad(p, control, value);
		Host.Wait(0.1f);
		foreach (int p in pads)
			Host.Pad(p, control, 0);
		Host.Wait(after);
	}

	public static GameObject P(int n) { return Host.FindAny("Player" + n); }

	public static DashAndBlock Db(int n) { return P(n).GetComponent<DashAndBlock>(); }

	public static Vector3 At(int n) { return P(n).transform.position; }

	/// <summary>Puts a player at x, y (a spawn height stands on what is below).</summary>
	public static void Place(int n, float x, float y) { P(n).transform.position = new Vector3(x, y, ArenaScene.Depth); }

	/// <summary>Pad n dashes: RB with the stick held that way.</summary>
	public static void Dash(int n, float x, float y = 0, float after = 0.5f)
	{
		Host.Pad(n, "LeftStickX", x);
		Host.Pad(n, "LeftStickY", y);
		Host.Pad(n, "RightBumper", 1);
		Host.Wait(0.05f);
		Host.Pad(n, "RightBumper", 0);
		Host.Pad(n, "LeftStickX", 0);
		Host.Pad(n, "LeftStickY", 0);
		Host.Wait(after);
	}

	/// <summary>A private field of the match's WinState.</summary>
	public static T Get<T>(string field) { return Harness.Field<T>(Harness.Find<WinState>("WinState"), field); }
}
