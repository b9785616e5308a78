// Stand-in for the Unity engine: the frame loop, scene loading, script messages, coroutines,
// Instantiate and Destroy, driven by a host program. Plain and written for this project; not the
// engine's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// The host's side of the stand-in: scene builders, frames, prefabs and the log. A frame runs
	/// input, Start for new scripts, physics and trigger messages, Update, coroutines, animation and
	/// audio time, LateUpdate, OnGUI, end-of-frame coroutines, Destroy, then a level load that was
	/// asked for.
	/// </summary>
	public static class Engine
	{
		public const float FrameTime = 1f / 60f;

		/// <summary>Scene builders by build index; a builder makes the scene's objects in code.</summary>
		public static readonly Dictionary<int, Action> Scenes = new Dictionary<int, Action>();

		/// <summary>Where Debug.Log and the level loads are printed.</summary>
		public static TextWriter Out = Console.Out;

		/// <summary>Runs first in every frame: the host updates its input devices here.</summary>
		public static event Action BeforeFrame;

		static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> pendingDestroy = new List<KeyValuePair<Object, float>>();
		static readonly Dictionary<Type, Dictionary<string, MethodInfo>> methodCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();
		static bool building;
		static int levelToLoad = -1;

		public static IEnumerable<GameObject> SceneObjects { get { return objects.ToArray(); } }

		/// <summary>Clears every scene object, coroutine, time and input; for tests and a new run.</summary>
		public static void Reset()
		{
			ClearScene();
			Input.Reset();
			Time.Reset();
			levelToLoad = -1;
			Application.loadedLevel = -1;
			building = false;
		}

		/// <summary>Loads a scene now: every scene object goes and the builder for that index runs.</summary>
		public static void LoadLevelNow(int index)
		{
			Action builder;
			if (!Scenes.TryGetValue(index, out builder))
				throw new ArgumentException("Scene " + index + " is not in the build.");
			ClearScene();
			Time.LevelLoaded();
			Application.loadedLevel = index;
			Out.WriteLine("[level " + index + " loaded]");
			building = true;
			try
			{
				builder();
			}
			finally
			{
				building = false;
			}
			foreach (GameObject go in objects.ToArray())
				AwakeObject(go, false);
		}

		static void ClearScene()
		{
			foreach (GameObject go in objects.ToArray())
				MarkDestroyed(go);
			objects.Clear();
			coroutines.Clear();
			pendingDestroy.Clear();
			Physics.Reset();
		}

		/// <summary>
		/// Keeps an object (and its children) as a template outside the scene: it is not found or
		/// updated, and Instantiate makes active copies of it.
		/// </summary>
		public static GameObject Prefab(GameObject go)
		{
			go.isPrefab = true;
			objects.Remove(go);
			foreach (Transform child in go.transform.children)
				Prefab(child.gameObject);
			return go;
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Step()
		{
			Time.NextFrame();
			Input.NextFrame();
			if (BeforeFrame != null)
				BeforeFrame();

			foreach (MonoBehaviour mb in Behaviours())
				if (!mb.started && mb.awoken)
				{
					mb.started = true;
					Call(mb, "Start", null);
				}

			Physics.Step();

			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && IsLive(mb))
					Call(mb, "Update", null);

			foreach (Coroutine co in coroutines.ToArray())
				if (!co.endOfFrame && co.lastStep != Time.frameCount && Time.time >= co.wakeTime)
					Resume(co);

			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components.ToArray())
					{
						Animation anim = c as Animation;
						if (anim != null)
							anim.Advance(Time.deltaTime);
						AudioSource audio = c as AudioSource;
						if (audio != null)
							audio.Advance(Time.deltaTime);
					}

			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && IsLive(mb))
					Call(mb, "LateUpdate", null);

			GUI.labels.Clear();
			// OnGUI is called once a frame here. Unity calls it several times a frame, once for
			// each GUI event, such as layout and repaint.
			foreach (MonoBehaviour mb in Behaviours())
				if (mb.started && IsLive(mb))
					Call(mb, "OnGUI", null);

			foreach (Coroutine co in coroutines.ToArray())
				if (co.endOfFrame)
				{
					co.endOfFrame = false;
					Resume(co);
				}

			foreach (KeyValuePair<Object, float> pair in pendingDestroy.ToArray())
				if (Time.time >= pair.Value)
				{
					pendingDestroy.Remove(pair);
					DestroyNow(pair.Key);
				}

			if (levelToLoad >= 0)
			{
				int level = levelToLoad;
				levelToLoad = -1;
				LoadLevelNow(level);
			}
		}

		/// <summary>Runs frames for that many seconds of frames (60 a second, paused or not).</summary>
		public static void Run(float seconds)
		{
			// Frames are counted at a fixed 60 a second, whatever the real time, unlike Unity,
			// whose frame time follows the actual frame rate.
			int frames = (int)Math.Round(seconds / FrameTime);
			for (int i = 0; i < frames; i++)
				Step();
		}

		internal static void RequestLoad(int index) { levelToLoad = index; }

		internal static void Log(string text) { Out.WriteLine(text); }

		// ---------------------------------------------------------------- objects

		internal static void Register(GameObject go) { objects.Add(go); }

		internal static IEnumerable<GameObject> AllLive { get { return objects; } }

		static List<MonoBehaviour> Behaviours()
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject go in objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is MonoBehaviour && !c.destroyed && ((MonoBehaviour)c).enabled)
							list.Add((MonoBehaviour)c);
			return list;
		}

		static bool IsLive(MonoBehaviour mb)
		{
			return !mb.destroyed && mb.enabled && mb.gameObject.activeInHierarchy;
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && !building && !c.gameObject.isPrefab && c.gameObject.activeInHierarchy)
			{
				mb.awoken = true;
				Call(mb, "Awake", null);
			}
		}

		/// <summary>Awake runs once, when the object is first active in the scene.</summary>
		static void AwakeObject(GameObject go, bool recurse)
		{
			if (go.destroyed || go.isPrefab || !go.activeInHierarchy)
				return;
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.awoken)
				{
					mb.awoken = true;
					// Only Awake is sent here. OnEnable is never sent, while Unity sends OnEnable
					// right after Awake to an enabled script on an active object.
					Call(mb, "Awake", null);
				}
				Animation anim = c as Animation;
				if (anim != null && !anim.woke)
				{
					anim.woke = true;
					anim.Awake();
				}
			}
			if (recurse)
				foreach (Transform child in go.transform.children.ToArray())
					AwakeObject(child.gameObject, true);
		}

		internal static void ActiveChanged(GameObject go)
		{
			if (go.isPrefab || go.destroyed)
				return;
			if (go.activeInHierarchy)
			{
				if (!building)
					AwakeObject(go, true);
			}
			else
				coroutines.RemoveAll(co => !co.owner.gameObject.activeInHierarchy);
		}

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			Component comp = original as Component;
			GameObject source = comp != null ? comp.gameObject : (GameObject)original;
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			bool wasBuilding = building;
			building = true;
			GameObject copy;
			try
			{
				copy = CloneHierarchy(source, null, map);
				copy.name = source.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> pair in map)
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
			}
			finally
			{
				building = wasBuilding;
			}
			if (position.HasValue)
				copy.transform.position = position.Value;
			if (rotation.HasValue)
				copy.transform.rotation = rotation.Value;
			if (!building)
				AwakeObject(copy, true);
			return comp != null ? map[comp] : copy;
		}

		static GameObject CloneHierarchy(GameObject source, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject copy = new GameObject(source.name);
			copy.tag = source.tag;
			copy.activeSelf = source.activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			Transform t = copy.transform;
			if (parent != null)
			{
				t.mParent = parent;
				parent.children.Add(t);
			}
			t.localPosition = source.transform.localPosition;
			t.localRotation = source.transform.localRotation;
			t.localScale = source.transform.localScale;
			foreach (Component c in source.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component cc = (Component)Activator.CreateInstance(c.GetType());
					copy.AttachComponent(cc);
					map[c] = cc;
				}
			foreach (Transform child in source.transform.children)
				CloneHierarchy(child.gameObject, t, map);
			return copy;
		}

		/// <summary>
		/// Copies what the engine would serialize: every field of the engine's own components, and
		/// the public or [SerializeField] fields of scripts. References inside the copied hierarchy
		/// point at the copies.
		/// </summary>
		static void CopyFields(object src, object dst, Dictionary<Object, Object> map)
		{
			bool engineType = src.GetType().Namespace == "UnityEngine";
			for (Type t = src.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					bool serialized = engineType || (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
					if (serialized && !f.IsInitOnly && !typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
		}

		static object CopyValue(object value, Dictionary<Object, Object> map)
		{
			if (value == null)
				return null;
			Object uo = value as Object;
			if (uo != null)
			{
				Object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : uo;
			}
			Type type = value.GetType();
			if (type.IsPrimitive || type.IsEnum || value is string || type.IsValueType)
				return value;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
				for (int i = 0; i < array.Length; i++)
					copy.SetValue(CopyValue(array.GetValue(i), map), i);
				return copy;
			}
			IList list = value as IList;
			if (list != null && type.IsGenericType)
			{
				IList copy = (IList)Activator.CreateInstance(type);
				foreach (object item in list)
					copy.Add(CopyValue(item, map));
				return copy;
			}
			IDictionary dict = value as IDictionary;
			if (dict != null && type.IsGenericType)
			{
				// A generic dictionary is copied into the clone here. Unity's serializer skips
				// dictionaries, so there the clone keeps the value its own field initializer made.
				IDictionary copy = (IDictionary)Activator.CreateInstance(type);
				foreach (DictionaryEntry e in dict)
					copy.Add(e.Key, CopyValue(e.Value, map));
				return copy;
			}
			if (type.IsDefined(typeof(SerializableAttribute), false) || type.Namespace == "UnityEngine")
			{
				object copy = Activator.CreateInstance(type, true);
				CopyFields(value, copy, map);
				return copy;
			}
			return value;
		}

		internal static void Destroy(Object obj, float delay)
		{
			if (ReferenceEquals(obj, null))
				return;
			pendingDestroy.Add(new KeyValuePair<Object, float>(obj, Time.time + delay));
		}

		static void DestroyNow(Object obj)
		{
			if (obj.destroyed)
				return;
			GameObject go = obj as GameObject;
			if (go == null)
			{
				Component c = (Component)obj;
				// Destroying a Transform does nothing here and logs nothing. Unity logs an error
				// instead.
				if (c is Transform)
					return;
				// A script destroyed on its own gets no OnDestroy here, unlike Unity, which sends
				// OnDestroy to a destroyed script whose Awake has run.
				c.destroyed = true;
				c.gameObject.components.Remove(c);
				coroutines.RemoveAll(co => co.owner == c);
				return;
			}
			Transform parent = go.transform.mParent;
			if (parent != null)
				parent.children.Remove(go.transform);
			MarkDestroyed(go);
		}

		static void MarkDestroyed(GameObject go)
		{
			// A child already went with its parent.
			if (go.destroyed)
				return;
			foreach (Transform child in go.transform.children.ToArray())
				MarkDestroyed(child.gameObject);
			// A script that has had its Awake gets OnDestroy, as in the engine.
			foreach (Component c in go.components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				// Scripts get OnDestroy with no OnDisable before it. Unity sends OnDisable first
				// to a script that was enabled.
				if (mb != null && mb.awoken)
					Call(mb, "OnDestroy", null);
				c.destroyed = true;
			}
			go.destroyed = true;
			objects.Remove(go);
			coroutines.RemoveAll(co => co.owner.gameObject == go);
		}

		// ---------------------------------------------------------------- messages

		internal static MethodInfo FindMethod(Type type, string name)
		{
			Dictionary<string, MethodInfo> cache;
			if (!methodCache.TryGetValue(type, out cache))
				methodCache[type] = cache = new Dictionary<string, MethodInfo>();
			MethodInfo found;
			if (!cache.TryGetValue(name, out found))
			{
				for (Type t = type; t != null && found == null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (m.Name == name && m.GetParameters().Length <= 1)
						{
							found = m;
							break;
						}
				cache[name] = found;
			}
			return found;
		}

		internal static object ConvertArg(object value, Type type)
		{
			if (value == null || type.IsInstanceOfType(value))
				return value;
			return Convert.ChangeType(value, type);
		}

		/// <summary>
		/// Calls a script's message method if it has one. An exception is logged and the frame goes
		/// on, as in the engine.
		/// </summary>
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null)
				return false;
			try
			{
				object[] args = m.GetParameters().Length == 0 ? new object[0] : new[] { ConvertArg(arg, m.GetParameters()[0].ParameterType) };
				object result = m.Invoke(mb, args);
				IEnumerator routine = result as IEnumerator;
				if (routine != null)
					StartCoroutine(mb, routine);
			}
			catch (TargetInvocationException e)
			{
				Debug.LogError(e.InnerException);
			}
			return true;
		}

		// ---------------------------------------------------------------- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = owner, routine = routine };
			coroutines.Add(co);
			Resume(co);
			return co;
		}

		static void Resume(Coroutine co)
		{
			if (!coroutines.Contains(co))
				return;
			co.lastStep = Time.frameCount;
			co.wakeTime = 0;
			bool more;
			try
			{
				more = co.routine.MoveNext();
			}
			catch (Exception e)
			{
				Debug.LogError(e);
				more = false;
			}
			if (!more)
			{
				co.done = true;
				coroutines.Remove(co);
				return;
			}
			object current = co.routine.Current;
			// Any other yielded value resumes the routine next frame, including a nested
			// Coroutine. Unity would wait until that coroutine finishes.
			WaitForSeconds wait = current as WaitForSeconds;
			if (wait != null)
				co.wakeTime = Time.time + wait.seconds;
			else if (current is WaitForEndOfFrame)
				co.endOfFrame = true;
		}
	}
}
