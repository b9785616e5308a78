// Stand-in for the Unity engine: time, level loading, keyboard, log, PlayerPrefs, screen, and the
// GUI, gizmo and movie calls (which draw and play nothing). Written for this project; not the
// engine's code.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class Time
	{
		static float mTimeScale = 1;

		public static float deltaTime { get; private set; }
		/// <summary>Scaled game time since the run began.</summary>
		public static float time { get; private set; }
		public static float timeSinceLevelLoad { get; private set; }
		public static int frameCount { get; private set; }

		/// <summary>0 pauses scaled time; Update still runs.</summary>
		public static float timeScale { get { return mTimeScale; } set { mTimeScale = value; } }

		internal static void NextFrame()
		{
			frameCount++;
			deltaTime = Engine.FrameTime * mTimeScale;
			time += deltaTime;
			timeSinceLevelLoad += deltaTime;
		}

		internal static void LevelLoaded() { timeSinceLevelLoad = 0; }

		internal static void Reset()
		{
			mTimeScale = 1;
			deltaTime = 0;
			time = 0;
			timeSinceLevelLoad = 0;
			frameCount = 0;
		}
	}

	public static class Application
	{
		public static int loadedLevel { get; internal set; }

		/// <summary>The level loads at the end of this frame.</summary>
		public static void LoadLevel(int index) { Engine.RequestLoad(index); }
	}

	public enum KeyCode
	{
		Q = 113, W = 119,
		Joystick1Button0 = 350, Joystick1Button1, Joystick1Button2, Joystick1Button3, Joystick1Button4,
		Joystick1Button5, Joystick1Button7 = 357,
		Joystick2Button0 = 370, Joystick2Button1, Joystick2Button2, Joystick2Button3, Joystick2Button4,
		Joystick2Button5, Joystick2Button7 = 377,
		Joystick3Button0 = 390, Joystick3Button1, Joystick3Button2, Joystick3Button3, Joystick3Button4,
		Joystick3Button5, Joystick3Button7 = 397,
		Joystick4Button0 = 410, Joystick4Button1, Joystick4Button2, Joystick4Button3, Joystick4Button4,
		Joystick4Button5, Joystick4Button7 = 417
	}

	/// <summary>Keys the host holds; a key is down in the frame it was first held.</summary>
	public static class Input
	{
		static readonly HashSet<KeyCode> wanted = new HashSet<KeyCode>();
		static HashSet<KeyCode> held = new HashSet<KeyCode>();
		static HashSet<KeyCode> before = new HashSet<KeyCode>();

		/// <summary>Host call: holds or releases a key from the next frame on.</summary>
		public static void SetKey(KeyCode key, bool down)
		{
			if (down)
				wanted.Add(key);
			else
				wanted.Remove(key);
		}

		public static bool GetKeyDown(KeyCode key) { return held.Contains(key) && !before.Contains(key); }

		internal static void NextFrame()
		{
			before = held;
			held = new HashSet<KeyCode>(wanted);
		}

		internal static void Reset()
		{
			wanted.Clear();
			held.Clear();
			before.Clear();
		}
	}

	public static class Debug
	{
		public static void Log(object message) { Engine.Log(message == null ? "Null" : message.ToString()); }
		public static void LogError(object message) { Engine.Log("ERROR: " + (message == null ? "Null" : message.ToString())); }
	}

	/// <summary>Settings kept in a file the host names; Save writes them out.</summary>
	public static class PlayerPrefs
	{
		static string path;
		static Dictionary<string, string> values;

		/// <summary>Host setting: the file the settings live in.</summary>
		public static string FilePath
		{
			get { return path; }
			set { path = value; values = null; }
		}

		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
				{
					values = new Dictionary<string, string>();
					if (path != null && File.Exists(path))
						foreach (string line in File.ReadAllLines(path))
						{
							int tab = line.IndexOf('\t');
							if (tab > 0)
								values[line.Substring(0, tab)] = line.Substring(tab + 1);
						}
				}
				return values;
			}
		}

		public static float GetFloat(string key, float defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static int GetInt(string key, int defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue;
		}

		public static string GetString(string key, string defaultValue)
		{
			string v;
			return Values.TryGetValue(key, out v) ? v : defaultValue;
		}

		public static void SetFloat(string key, float value) { Values[key] = value.ToString("R", CultureInfo.InvariantCulture); }
		public static void SetInt(string key, int value) { Values[key] = value.ToString(CultureInfo.InvariantCulture); }
		public static void SetString(string key, string value) { Values[key] = value; }

		public static void Save()
		{
			if (path == null)
				return;
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, string> pair in Values)
				lines.Add(pair.Key + "\t" + pair.Value);
			File.WriteAllLines(path, lines);
		}
	}

	public static class Screen
	{
		public static int width { get { return 1920; } }
		public static int height { get { return 1080; } }
	}

	/// <summary>Draws nothing; the labels of the last frame are kept so the host can print them.</summary>
	public static class GUI
	{
		public static readonly List<string> labels = new List<string>();

		public static void Label(Rect position, string text) { labels.Add(text); }
		public static void DrawTexture(Rect position, Texture image) { }
	}

	/// <summary>Editor drawing: draws nothing.</summary>
	public static class Gizmos
	{
		public static Color color;
		public static void DrawSphere(Vector3 center, float radius) { }
		public static void DrawWireSphere(Vector3 center, float radius) { }
		public static void DrawCube(Vector3 center, Vector3 size) { }
		public static void DrawWireCube(Vector3 center, Vector3 size) { }
		public static void DrawLine(Vector3 from, Vector3 to) { }
	}

	public enum FullScreenMovieControlMode { Hidden }
	public enum FullScreenMovieScalingMode { Fill }

	/// <summary>Plays no movie.</summary>
	public static class Handheld
	{
		public static bool PlayFullScreenMovie(string path, Color bgColor, FullScreenMovieControlMode controlMode, FullScreenMovieScalingMode scalingMode)
		{
			return true;
		}
	}
}

namespace UnityEngine.UI
{
	// The game names this namespace and uses nothing in it.
	internal static class Empty { }
}
