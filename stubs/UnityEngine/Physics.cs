// Stand-in for the Unity engine: plain physics. Rigidbodies move by their velocity (with gravity),
// CharacterController.Move stops on top, under or beside solid box colliders, and overlapping
// triggers send OnTriggerEnter, OnTriggerStay and OnTriggerExit to the scripts of both objects.
// Written for this project; not the engine's code.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Impulse = 1 }

	[Flags]
	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public struct Bounds
	{
		public Vector3 center;
		public Vector3 extents;

		public Bounds(Vector3 center, Vector3 size) { this.center = center; extents = size * 0.5f; }

		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }

		public bool Intersects(Bounds o)
		{
			return min.x <= o.max.x && max.x >= o.min.x && min.y <= o.max.y && max.y >= o.min.y && min.z <= o.max.z && max.z >= o.min.z;
		}
	}

	public class Collider : Component
	{
		bool mEnabled = true;
		public bool isTrigger;
		public bool enabled { get { return mEnabled; } set { mEnabled = value; } }

		/// <summary>The world box around the collider.</summary>
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }

		/// <summary>A local box turned and scaled into a world box around it.</summary>
		internal Bounds WorldBox(Vector3 localCenter, Vector3 localSize)
		{
			Vector3 e = Vector3.Scale(localSize, transform.lossyScale) * 0.5f;
			Quaternion r = transform.rotation;
			Vector3 ax = r * Vector3.right, ay = r * Vector3.up, az = r * Vector3.forward;
			Vector3 ext = new Vector3(
				Math.Abs(ax.x * e.x) + Math.Abs(ay.x * e.y) + Math.Abs(az.x * e.z),
				Math.Abs(ax.y * e.x) + Math.Abs(ay.y * e.y) + Math.Abs(az.y * e.z),
				Math.Abs(ax.z * e.x) + Math.Abs(ay.z * e.y) + Math.Abs(az.z * e.z));
			return new Bounds(transform.TransformPoint(localCenter), ext * 2);
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;

		public override Bounds bounds { get { return WorldBox(center, size); } }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;

		public override Bounds bounds { get { return WorldBox(center, Vector3.one * radius * 2); } }
	}

	public class CharacterController : Collider
	{
		public Vector3 center = Vector3.zero;
		public float height = 2;
		public float radius = 0.5f;
		public float stepOffset = 0.3f;

		public override Bounds bounds
		{
			get { return WorldBox(center, new Vector3(radius * 2, Math.Max(height, radius * 2), radius * 2)); }
		}

		/// <summary>
		/// Moves by motion: sideways first, stepping onto a solid box's top within stepOffset or else
		/// stopping at its side; then a downward move stops on top of a solid box, which grounds it.
		/// </summary>
		public CollisionFlags Move(Vector3 motion)
		{
			Vector3 start = transform.position;
			Bounds b = bounds;
			float up = 0;
			CollisionFlags flags = Physics.Side(gameObject, b, ref motion.x, ref up, stepOffset) ? CollisionFlags.Sides : CollisionFlags.None;
			b.center += new Vector3(motion.x, up, motion.z);
			float bottom = b.min.y, top = b.max.y;
			float dy = motion.y;
			if (dy <= 0)
			{
				float? floor = Physics.Floor(gameObject, b, bottom, bottom + dy);
				if (floor.HasValue)
				{
					dy = floor.Value - bottom;
					flags |= CollisionFlags.Below;
				}
			}
			else
			{
				float? ceiling = Physics.Ceiling(gameObject, b, top, top + dy);
				if (ceiling.HasValue)
				{
					dy = ceiling.Value - top;
					flags |= CollisionFlags.Above;
				}
			}
			transform.position = start + new Vector3(motion.x, up + dy, motion.z);
			return flags;
		}
	}

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public bool useGravity = true;
		public float mass = 1;
		public float drag;

		/// <summary>An impulse changes the velocity at once.</summary>
		public void AddForce(Vector3 force, ForceMode mode)
		{
			velocity += force / mass;
		}

		internal void Step(float dt)
		{
			if (dt <= 0)
				return;
			if (useGravity)
				velocity += Physics.gravity * dt;
			velocity *= Math.Max(0, 1 - drag * dt);
			Vector3 motion = velocity * dt;
			Collider own = GetComponent<Collider>();
			if (own != null && !own.isTrigger && motion.y <= 0)
			{
				Bounds b = own.bounds;
				b.center += new Vector3(motion.x, 0, motion.z);
				float? floor = Physics.Floor(gameObject, b, b.min.y, b.min.y + motion.y);
				if (floor.HasValue)
				{
					motion.y = floor.Value - b.min.y;
					velocity.y = 0;
				}
			}
			transform.position += motion;
		}
	}

	public static class Physics
	{
		public static Vector3 gravity = new Vector3(0, -9.81f, 0);

		static HashSet<long> touching = new HashSet<long>();
		static readonly Dictionary<long, KeyValuePair<Collider, Collider>> pairs = new Dictionary<long, KeyValuePair<Collider, Collider>>();

		internal static void Reset()
		{
			touching.Clear();
			pairs.Clear();
		}

		static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in Engine.AllLive)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && !c.destroyed && (!(c is Collider) || ((Collider)(object)c).enabled))
							list.Add((T)c);
			return list;
		}

		/// <summary>The highest top of a solid box under the moving box that the move reaches.</summary>
		internal static float? Floor(GameObject self, Bounds moving, float bottom, float newBottom)
		{
			return Surface(self, moving, bottom, newBottom, true);
		}

		/// <summary>The lowest underside of a solid box above the moving box that the move reaches.</summary>
		internal static float? Ceiling(GameObject self, Bounds moving, float top, float newTop)
		{
			return Surface(self, moving, top, newTop, false);
		}

		/// <summary>
		/// Shortens a sideways move dx of the box to the nearest side of a solid box ahead of it
		/// (true when one stops it); a box whose top is within step of the bottom is stepped onto
		/// instead (up).
		/// </summary>
		internal static bool Side(GameObject self, Bounds moving, ref float dx, ref float up, float step)
		{
			bool stopped = false;
			foreach (BoxCollider box in Live<BoxCollider>())
			{
				if (box.isTrigger || box.gameObject == self || dx == 0)
					continue;
				Bounds s = box.bounds;
				bool ahead = dx > 0 ? moving.max.x <= s.min.x + 0.01f && moving.max.x + dx > s.min.x : moving.min.x >= s.max.x - 0.01f && moving.min.x + dx < s.max.x;
				if (!ahead || moving.min.y >= s.max.y - 0.01f || moving.max.y <= s.min.y + 0.01f || moving.min.z > s.max.z || moving.max.z < s.min.z)
					continue;
				if (s.max.y - moving.min.y <= step)
					up = Math.Max(up, s.max.y - moving.min.y);
				else
				{
					dx = dx > 0 ? s.min.x - moving.max.x : s.max.x - moving.min.x;
					stopped = true;
				}
			}
			return stopped;
		}

		static float? Surface(GameObject self, Bounds moving, float edge, float newEdge, bool down)
		{
			float sign = down ? 1 : -1;
			float? best = null;
			foreach (BoxCollider box in Live<BoxCollider>())
			{
				if (box.isTrigger || box.gameObject == self)
					continue;
				Bounds s = box.bounds;
				if (!OverlapXZ(moving, s))
					continue;
				float face = down ? s.max.y : s.min.y;
				if (sign * (edge - face) >= -0.01f && sign * (newEdge - face) <= 0 && (!best.HasValue || sign * (face - best.Value) > 0))
					best = face;
			}
			return best;
		}

		static bool OverlapXZ(Bounds a, Bounds b)
		{
			return a.min.x < b.max.x && a.max.x > b.min.x && a.min.z <= b.max.z && a.max.z >= b.min.z;
		}

		/// <summary>Moves rigidbodies, then sends the trigger messages of this frame.</summary>
		internal static void Step()
		{
			foreach (Rigidbody body in Live<Rigidbody>())
				body.Step(Time.deltaTime);

			List<Collider> colliders = Live<Collider>();
			HashSet<long> now = new HashSet<long>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					Collider a = colliders[i], b = colliders[j];
					if (!(a.isTrigger || b.isTrigger) || a.gameObject == b.gameObject || !(Moves(a) || Moves(b)))
						continue;
					if (!a.bounds.Intersects(b.bounds))
						continue;
					long key = Key(a, b);
					now.Add(key);
					pairs[key] = new KeyValuePair<Collider, Collider>(a, b);
					Send(a, b, touching.Contains(key) ? "OnTriggerStay" : "OnTriggerEnter");
				}
			foreach (long key in touching)
				if (!now.Contains(key))
				{
					KeyValuePair<Collider, Collider> pair = pairs[key];
					pairs.Remove(key);
					if (pair.Key.gameObject.activeInHierarchy && pair.Value.gameObject.activeInHierarchy && !pair.Key.destroyed && !pair.Value.destroyed)
						Send(pair.Key, pair.Value, "OnTriggerExit");
				}
			touching = now;
		}

		/// <summary>Trigger messages need a rigidbody or character controller on one side.</summary>
		static bool Moves(Collider c) { return c is CharacterController || c.GetComponent<Rigidbody>() != null; }

		static long Key(Collider a, Collider b)
		{
			int x = a.GetInstanceID(), y = b.GetInstanceID();
			return x < y ? ((long)x << 32) | (uint)y : ((long)y << 32) | (uint)x;
		}

		static void Send(Collider a, Collider b, string message)
		{
			foreach (Component c in a.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && a.gameObject.activeInHierarchy)
					Engine.Call((MonoBehaviour)c, message, b);
			foreach (Component c in b.gameObject.components.ToArray())
				if (c is MonoBehaviour && !c.destroyed && b.gameObject.activeInHierarchy)
					Engine.Call((MonoBehaviour)c, message, a);
		}
	}
}
