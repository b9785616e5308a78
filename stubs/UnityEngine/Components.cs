// Stand-in for the Unity engine: the plain state of renderers, materials, text, animations, audio,
// particles and cameras. Nothing is drawn or heard; what is set or computed can be read back.
// Written for this project; not the engine's code.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Material : Object
	{
		public Color color = Color.white;

		public Material(string name) { this.name = name; }
	}

	public class Texture : Object { }

	public class Texture2D : Texture
	{
		public Texture2D(string name) { this.name = name; }
	}

	public class Renderer : Component
	{
		bool mEnabled = true;
		Material mMaterial;

		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }
		public Material material { get { return mMaterial; } set { mMaterial = value; } }
	}

	public class MeshRenderer : Renderer { }

	public class TrailRenderer : Renderer
	{
		public float time = 0.3f;
	}

	public class TextMesh : Component
	{
		public string text = string.Empty;
		public Color color = Color.white;
	}

	public class ParticleSystem : Component
	{
		bool playing;
		public float emissionRate = 10;

		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
		public void Clear() { }
	}

	public enum WrapMode { Once = 1, Loop = 2 }

	public sealed class AnimationState
	{
		public string name;
		public float speed = 1;
		public float time;
		public float length;
		public bool enabled;
		public WrapMode wrapMode = WrapMode.Once;
		internal int playedFrame = -1;
	}

	/// <summary>
	/// Clips keep time: a playing clip runs for its length (at its speed) and then stops. A clip the
	/// scene did not give is a blank placeholder of length 0 that ends at the next frame.
	/// </summary>
	public class Animation : Behaviour, IEnumerable
	{
		internal List<AnimationState> states = new List<AnimationState>();

		/// <summary>Plays the first clip when the object wakes (off unless the scene sets it).</summary>
		public bool playAutomatically;
		internal bool woke;

		/// <summary>Host call: gives the component a clip of that length.</summary>
		public AnimationState AddClip(string clipName, float length, bool loop = false)
		{
			AnimationState s = this[clipName];
			s.length = length;
			s.wrapMode = loop ? WrapMode.Loop : WrapMode.Once;
			return s;
		}

		public AnimationState this[string clipName]
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.name == clipName)
						return s;
				AnimationState blank = new AnimationState { name = clipName };
				states.Add(blank);
				return blank;
			}
		}

		public bool isPlaying
		{
			get
			{
				foreach (AnimationState s in states)
					if (s.enabled)
						return true;
				return false;
			}
		}

		public bool IsPlaying(string clipName)
		{
			foreach (AnimationState s in states)
				if (s.name == clipName)
					return s.enabled;
			return false;
		}

		/// <summary>Plays the first clip.</summary>
		public bool Play() { return Play(states.Count > 0 ? states[0].name : string.Empty); }

		/// <summary>Stops the other clips and plays this one; a clip at its end starts over.</summary>
		public bool Play(string clipName)
		{
			AnimationState s = this[clipName];
			foreach (AnimationState other in states)
				if (other != s)
					other.enabled = false;
			if (s.speed >= 0 && s.time >= s.length)
				s.time = 0;
			if (s.speed < 0 && s.time <= 0)
				s.time = s.length;
			s.enabled = true;
			s.playedFrame = Time.frameCount;
			return true;
		}

		public void CrossFade(string clipName) { Play(clipName); }
		public void CrossFade(string clipName, float fadeLength) { Play(clipName); }

		public void Stop()
		{
			foreach (AnimationState s in states)
			{
				s.enabled = false;
				s.time = 0;
			}
		}

		public void Stop(string clipName)
		{
			AnimationState s = this[clipName];
			s.enabled = false;
			s.time = 0;
		}

		internal void Awake()
		{
			if (playAutomatically && states.Count > 0)
				Play();
		}

		internal void Advance(float dt)
		{
			foreach (AnimationState s in states)
			{
				if (!s.enabled || s.playedFrame == Time.frameCount)
					continue;
				s.time += dt * s.speed;
				if (s.wrapMode == WrapMode.Loop)
				{
					if (s.length > 0)
						s.time = Mathf.Repeat(s.time, s.length);
				}
				else if ((s.speed >= 0 && s.time >= s.length) || (s.speed < 0 && s.time <= 0))
				{
					s.enabled = false;
					s.time = 0;
				}
			}
		}

		public IEnumerator GetEnumerator() { return states.ToArray().GetEnumerator(); }
	}

	/// <summary>
	/// A source plays its clip for the clip's length (the host gives it; 0 is a blank clip that ends
	/// at the next frame), or until stopped when it loops.
	/// </summary>
	public class AudioSource : Behaviour
	{
		public float volume = 1;
		public bool loop;
		public float length;
		bool playing;
		float playedFor;
		float delay;

		public bool isPlaying { get { return playing; } }

		public void Play() { PlayDelayed(0); }

		public void PlayDelayed(float seconds)
		{
			playing = true;
			playedFor = 0;
			delay = seconds;
		}

		public void Stop() { playing = false; }

		internal void Advance(float dt)
		{
			if (!playing)
				return;
			if (delay > 0)
			{
				delay -= dt;
				return;
			}
			playedFor += dt;
			if (!loop && playedFor >= length)
				playing = false;
		}
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		/// <summary>The enabled camera on an active object tagged MainCamera.</summary>
		public static Camera main
		{
			get
			{
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera"))
				{
					Camera cam = go.GetComponent<Camera>();
					if (cam != null && cam.enabled)
						return cam;
				}
				return null;
			}
		}

		/// <summary>Pixels from the lower left, with orthographicSize world units above the centre.</summary>
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			float unit = Screen.height / (2 * orthographicSize);
			Vector3 c = transform.position;
			return new Vector3(Screen.width / 2f + (p.x - c.x) * unit, Screen.height / 2f + (p.y - c.y) * unit, p.z - c.z);
		}
	}
}
