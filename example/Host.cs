// The host's part, as the engine would play it: the build's scenes made in code, four gamepads
// driven by an input script, the frame loop, and `show` to read the screen. No game logic here.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using InControl;
using UnityEngine;

public static class Host
{
	/// <summary>The four gamepads; a pad counts only while attached.</summary>
	public static readonly InputDevice[] Pads = new InputDevice[4];

	static bool started;
	static bool wired;

	/// <summary>Registers the build's scenes and the pads; the settings live in prefsPath.</summary>
	public static void Setup(string prefsPath)
	{
		Engine.Reset();
		InputManager.Reset();
		PlayerPrefs.FilePath = prefsPath;
		if (!wired)
		{
			Engine.BeforeFrame += InputManager.Update;
			wired = true;
		}
		Engine.Scenes.Clear();
		Engine.Scenes[0] = MenuScene.Build;
		Engine.Scenes[5] = ResultsScene.Build;
		foreach (int match in new[] { 1, 4, 6, 7, 8 })
		{
			int scene = match;
			Engine.Scenes[scene] = () => ArenaScene.Build(scene);
		}
		Engine.Scenes[2] = () =>
		{
			ArenaScene.Build(2);
			MapFeatures.Build();
			Kit.Add<GUIJump>(Kit.Obj("GUIJump"));
		};
		Engine.Scenes[3] = () =>
		{
			ArenaScene.Build(3);
			MapFeatures.Build();
		};
		Engine.Scenes[9] = ToolsScene.Build;
		for (int i = 0; i < 4; i++)
			Pads[i] = new InputDevice("Pad " + (i + 1));
		started = false;
	}

	public static void Load(int scene)
	{
		started = true;
		Engine.LoadLevelNow(scene);
	}

	/// <summary>The run starts at scene 0 unless the script loaded another first.</summary>
	static void EnsureStarted()
	{
		if (!started)
			Load(0);
	}

	public static void Attach(int pad) { InputManager.AttachDevice(Pads[pad - 1]); }
	public static void Detach(int pad) { InputManager.DetachDevice(Pads[pad - 1]); }

	public static void Pad(int pad, string control, float value)
	{
		Pads[pad - 1].SetControl((InputControlType)Enum.Parse(typeof(InputControlType), control), value);
	}

	public static void Key(string name, bool down) { Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), name), down); }

	public static void Wait(float seconds)
	{
		EnsureStarted();
		Engine.Run(seconds);
	}

	/// <summary>The screen's words: every active TextMesh with text, by object name, and GUI labels.</summary>
	public static string Show()
	{
		StringBuilder sb = new StringBuilder();
		foreach (GameObject go in Engine.SceneObjects)
		{
			TextMesh t = go.activeInHierarchy ? go.GetComponent<TextMesh>() : null;
			if (t != null && t.text != string.Empty)
				sb.Append(go.name).Append(": ").Append(t.text.Replace("\n", " / ")).Append('\n');
		}
		foreach (string label in GUI.labels)
			sb.Append("GUI: ").Append(label).Append('\n');
		return sb.ToString();
	}

	public static GameObject FindAny(string name)
	{
		foreach (GameObject go in Engine.SceneObjects)
			if (go.name == name)
				return go;
		return null;
	}

	/// <summary>
	/// One object: active, position, rotation, material, text, volume, playing clips and their speed,
	/// its sprite's animation and frame, and particles.
	/// </summary>
	public static string Show(string name)
	{
		GameObject go = FindAny(name);
		if (go == null)
			return name + ": not in the scene\n";
		StringBuilder sb = new StringBuilder(name);
		sb.Append(" active=").Append(go.activeInHierarchy).Append(" position=").Append(go.transform.position);
		if (go.transform.rotation != Quaternion.identity)
			sb.Append(" rotation=").Append(go.transform.rotation.eulerAngles);
		Renderer r = go.GetComponent<Renderer>();
		if (r != null)
			sb.Append(" material=").Append(r.material == null ? "none" : r.material.name).Append(r.enabled ? "" : " (hidden)");
		TextMesh t = go.GetComponent<TextMesh>();
		if (t != null)
			sb.Append(" text=\"").Append(t.text.Replace("\n", " / ")).Append('"');
		AudioSource au = go.GetComponent<AudioSource>();
		if (au != null)
			sb.Append(" volume=").Append(au.volume.ToString("0.###", CultureInfo.InvariantCulture));
		Animation a = go.GetComponent<Animation>();
		if (a != null)
		{
			List<string> playing = new List<string>();
			foreach (AnimationState s in a)
				if (s.enabled)
					playing.Add(s.name + " speed " + s.speed.ToString(CultureInfo.InvariantCulture));
			sb.Append(" playing=[").Append(string.Join(", ", playing)).Append(']');
		}
		foreach (GameObject o in Engine.SceneObjects)
			if (o.GetComponent<SpriteManager>() != null)
				foreach (Sprite sp in o.GetComponent<SpriteManager>().Sprites)
					if (sp.client == go && !sp.hidden)
						sb.Append(" sprite=").Append(sp.CurrentAnimation).Append(" frame ").Append(sp.CurrentFrame);
		ParticleSystem ps = go.GetComponent<ParticleSystem>();
		if (ps != null)
			sb.Append(" particles=").Append(ps.isPlaying ? "playing" : "stopped");
		return sb.Append('\n').ToString();
	}

	/// <summary>
	/// Runs an input script, one command a line (# starts a comment): load N, attach P, detach P,
	/// pad P CONTROL VALUE, key NAME 0|1, wait SECONDS, show, show NAME, seed N.
	/// </summary>
	public static void RunScript(TextReader script, TextWriter output)
	{
		TextWriter previous = Engine.Out;
		Engine.Out = output;
		try
		{
			string line;
			while ((line = script.ReadLine()) != null)
			{
				int hash = line.IndexOf('#');
				string[] w = (hash >= 0 ? line.Substring(0, hash) : line).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
				if (w.Length == 0)
					continue;
				switch (w[0])
				{
					case "load": Load(int.Parse(w[1])); break;
					case "attach": Attach(int.Parse(w[1])); break;
					case "detach": Detach(int.Parse(w[1])); break;
					case "pad": Pad(int.Parse(w[1]), w[2], float.Parse(w[3], CultureInfo.InvariantCulture)); break;
					case "key": Key(w[1], w[2] == "1"); break;
					case "wait": Wait(float.Parse(w[1], CultureInfo.InvariantCulture)); break;
					case "seed": UnityEngine.Random.InitState(int.Parse(w[1])); break;
					case "show":
						EnsureStarted();
						output.Write(w.Length > 1 ? Show(w[1]) : Show());
						break;
					default: output.WriteLine("unknown command: " + line.Trim()); break;
				}
			}
		}
		finally
		{
			Engine.Out = previous;
		}
	}
}
