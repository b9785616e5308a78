// Small helpers the scene builders share: what a designer places in the editor, made in code.
// Art and sound are blank placeholders named after what they stand for.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Kit
{
	/// <summary>An object under parent (or at the root) at a local position.</summary>
	public static GameObject Obj(string name, Transform parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent;
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	public static T Add<T>(GameObject go) where T : Component, new() { return go.AddComponent<T>(); }

	public static Material Mat(string name) { return new Material(name); }

	public static Material[] Mats(params string[] names)
	{
		Material[] mats = new Material[names.Length];
		for (int i = 0; i < names.Length; i++)
			mats[i] = Mat(names[i]);
		return mats;
	}

	/// <summary>A renderer showing a placeholder material.</summary>
	public static Renderer Rend(GameObject go, string material = null)
	{
		Renderer r = go.AddComponent<MeshRenderer>();
		r.material = material == null ? null : Mat(material);
		return r;
	}

	/// <summary>A text object (with its renderer, as in the engine).</summary>
	public static TextMesh Text(string name, Transform parent, string text = "", float x = 0, float y = 0, float z = 0)
	{
		GameObject go = Obj(name, parent, x, y, z);
		Rend(go);
		TextMesh t = go.AddComponent<TextMesh>();
		t.text = text;
		return t;
	}

	/// <summary>An Animation with clips given as name, length pairs: Anim(go, "Open", 0.5f, ...).</summary>
	public static Animation Anim(GameObject go, params object[] clips)
	{
		Animation a = go.GetComponent<Animation>() ?? go.AddComponent<Animation>();
		for (int i = 0; i + 1 < clips.Length; i += 2)
			a.AddClip((string)clips[i], Convert.ToSingle(clips[i + 1]));
		return a;
	}

	/// <summary>A sound source with a blank clip of that length; tagged when a tag is given.</summary>
	public static AudioSource Sound(GameObject go, float length = 0.5f, bool loop = false)
	{
		AudioSource s = go.AddComponent<AudioSource>();
		s.length = length;
		s.loop = loop;
		return s;
	}

	/// <summary>Several sound objects under parent.</summary>
	public static AudioSource[] Sounds(string name, Transform parent, int count, string tag = "Action-A")
	{
		AudioSource[] list = new AudioSource[count];
		for (int i = 0; i < count; i++)
		{
			GameObject go = Obj(name + i, parent);
			go.tag = tag;
			list[i] = Sound(go);
		}
		return list;
	}

	public static ParticleSystem Particles(GameObject go) { return go.AddComponent<ParticleSystem>(); }

	/// <summary>A template kept out of the scene for Instantiate; made by the given setup.</summary>
	public static GameObject Prefab(string name, Action<GameObject> setup = null)
	{
		GameObject go = new GameObject(name);
		if (setup != null)
			setup(go);
		return Engine.Prefab(go);
	}

	/// <summary>A blank effect that removes itself after a while, as the designer's effects do.</summary>
	public static GameObject Effect(string name, float life = 1f)
	{
		return Prefab(name, go =>
		{
			Particles(go);
			go.AddComponent<DieOverTime>().time = life;
		});
	}

	public static Texture2D Tex(string name) { return new Texture2D(name); }

	public static T[] Fill<T>(int count, Func<int, T> make)
	{
		T[] list = new T[count];
		for (int i = 0; i < count; i++)
			list[i] = make(i);
		return list;
	}
}
