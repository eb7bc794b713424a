// Stand-in for Unity's physics engine (not Unity's code, and no physics engine): each fixed step,
// the colliders of moving bodies are tested against the others as boxes and spheres in world
// space; pairs that begin to overlap get OnCollisionEnter or OnTriggerEnter, trigger pairs that
// part get OnTriggerExit, and a moving body that ran into a solid collider goes back to where it was.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Collider : Component
	{
		public bool enabled = true;
		public bool isTrigger;
		public Vector3 center;

		/// <summary>The world box that holds the collider: its own axes turned with the object.</summary>
		public Bounds bounds
		{
			get
			{
				Quaternion q = transform.rotation;
				Vector3 e = Extents, ax = q * Vector3.right, ay = q * Vector3.up, az = q * Vector3.forward;
				var world = new Vector3(
					Math.Abs(ax.x) * e.x + Math.Abs(ay.x) * e.y + Math.Abs(az.x) * e.z,
					Math.Abs(ax.y) * e.x + Math.Abs(ay.y) * e.y + Math.Abs(az.y) * e.z,
					Math.Abs(ax.z) * e.x + Math.Abs(ay.z) * e.y + Math.Abs(az.z) * e.z);
				return new Bounds(transform.TransformPoint(center), world * 2);
			}
		}

		internal virtual Vector3 Extents => Vector3.zero;
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;
		internal override Vector3 Extents => size / 2;
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;
		internal override Vector3 Extents => new Vector3(radius, radius, radius);
	}

	/// <summary>Marks a moving body; a collider belongs to the Rigidbody on its object or a parent.</summary>
	public class Rigidbody : Component { }

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
	}

	public class Collision
	{
		public GameObject gameObject { get; internal set; }
		public ContactPoint[] contacts { get; internal set; }
	}

	public static class Physics
	{
		class Shape
		{
			public Collider collider;
			public Rigidbody body;
			public Bounds box;
			public bool sphere;
		}

		static readonly HashSet<(int, int)> ignored = new HashSet<(int, int)>();
		static Dictionary<(int, int), (Shape a, Shape b)> touching = new Dictionary<(int, int), (Shape, Shape)>();
		static readonly Dictionary<Rigidbody, Vector3> before = new Dictionary<Rigidbody, Vector3>(ReferenceEqualityComparer.Instance);

		static (int, int) Key(Collider a, Collider b) => a.id < b.id ? (a.id, b.id) : (b.id, a.id);

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore = true)
		{
			if (!collider1 || !collider2) return;
			if (ignore) ignored.Add(Key(collider1, collider2));
			else ignored.Remove(Key(collider1, collider2));
		}

		internal static void Reset()
		{
			ignored.Clear();
			touching.Clear();
			before.Clear();
		}

		/// <summary>Where each moving body stands before the step.</summary>
		internal static void Record()
		{
			before.Clear();
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>()) before[body] = body.transform.position;
		}

		static List<Shape> Shapes() =>
			Engine.SceneComponents(typeof(Collider)).Cast<Collider>().Where(c => c.enabled)
				.Select(c => new Shape { collider = c, body = c.GetComponentInParent<Rigidbody>(), box = c.bounds, sphere = c is SphereCollider })
				.ToList();

		static Dictionary<(int, int), (Shape, Shape)> Overlaps(List<Shape> shapes)
		{
			var found = new Dictionary<(int, int), (Shape, Shape)>();
			List<Shape> moving = shapes.Where(s => s.body != null).ToList();
			foreach (Shape m in moving)
				foreach (Shape o in shapes)
				{
					if (ReferenceEquals(m, o) || ReferenceEquals(m.body, o.body)) continue;
					var key = Key(m.collider, o.collider);
					if (found.ContainsKey(key) || ignored.Contains(key) || !Overlap(m, o)) continue;
					found[key] = (m, o);
				}
			return found;
		}

		static bool Overlap(Shape a, Shape b)
		{
			if (a.sphere && b.sphere) return Vector3.Distance(a.box.center, b.box.center) < a.box.extents.x + b.box.extents.x;
			if (a.sphere || b.sphere)
			{
				Shape s = a.sphere ? a : b, box = a.sphere ? b : a;
				return Vector3.Distance(Closest(box.box, s.box.center), s.box.center) < s.box.extents.x;
			}
			Vector3 d = a.box.center - b.box.center, e = a.box.extents + b.box.extents;
			return Math.Abs(d.x) < e.x && Math.Abs(d.y) < e.y && Math.Abs(d.z) < e.z;
		}

		static Vector3 Closest(Bounds b, Vector3 p) => new Vector3(
			Math.Clamp(p.x, b.min.x, b.max.x), Math.Clamp(p.y, b.min.y, b.max.y), Math.Clamp(p.z, b.min.z, b.max.z));

		/// <summary>The contact as the first shape sees it: the normal points from the other toward it.</summary>
		static ContactPoint Contact(Shape self, Shape other)
		{
			Vector3 min = new Vector3(Math.Max(self.box.min.x, other.box.min.x), Math.Max(self.box.min.y, other.box.min.y), Math.Max(self.box.min.z, other.box.min.z));
			Vector3 max = new Vector3(Math.Min(self.box.max.x, other.box.max.x), Math.Min(self.box.max.y, other.box.max.y), Math.Min(self.box.max.z, other.box.max.z));
			Vector3 d = self.box.center - other.box.center, depth = max - min;
			Vector3 normal = depth.x <= depth.y && depth.x <= depth.z ? new Vector3(Math.Sign(d.x), 0, 0)
				: depth.z <= depth.y ? new Vector3(0, 0, Math.Sign(d.z)) : new Vector3(0, Math.Sign(d.y), 0);
			return new ContactPoint { point = (min + max) / 2, normal = normal };
		}

		static void Send(Shape self, string message, object argument)
		{
			GameObject own = self.collider.gameObject, body = self.body?.gameObject;
			own.SendMessage(message, argument);
			if (body != null && !ReferenceEquals(body, own)) body.SendMessage(message, argument);
		}

		static Collision Hit(Shape self, Shape other) => new Collision
		{
			gameObject = other.body != null ? other.body.gameObject : other.collider.gameObject,
			contacts = new[] { Contact(self, other) }
		};

		/// <summary>The physics step, after FixedUpdate.</summary>
		internal static void Simulate()
		{
			List<Shape> shapes = Shapes();
			var now = Overlaps(shapes);
			var blocked = new List<(Shape, Shape)>();
			foreach (var pair in now.Where(p => !touching.ContainsKey(p.Key)).ToArray())
			{
				if (ignored.Contains(pair.Key)) continue;
				(Shape a, Shape b) = pair.Value;
				if (a.collider.isTrigger || b.collider.isTrigger)
				{
					Send(a, "OnTriggerEnter", b.collider);
					Send(b, "OnTriggerEnter", a.collider);
					continue;
				}
				Send(a, "OnCollisionEnter", Hit(a, b));
				Send(b, "OnCollisionEnter", Hit(b, a));
				blocked.Add((a, b));
			}
			foreach (var pair in touching.Where(p => !now.ContainsKey(p.Key) && !ignored.Contains(p.Key)).ToArray())
			{
				(Shape a, Shape b) = pair.Value;
				// Only trigger pairs get an exit message; ended solid contacts send nothing,
				// whereas Unity sends OnCollisionExit, and this stub sends no Stay messages at
				// all.
				if (!(a.collider.isTrigger || b.collider.isTrigger) || !a.collider || !b.collider) continue;
				Send(a, "OnTriggerExit", b.collider);
				Send(b, "OnTriggerExit", a.collider);
			}
			bool moved = false;
			foreach ((Shape a, Shape b) in blocked)
			{
				if (ignored.Contains(Key(a.collider, b.collider))) continue;
				foreach (Shape s in new[] { a, b })
					if (s.body != null && before.TryGetValue(s.body, out Vector3 p))
					{
						// A solid contact puts each moving body back where Record saw it before
						// the step, whereas Unity's solver pushes overlapping bodies apart.
						s.body.transform.position = p;
						moved = true;
					}
			}
			touching = moved ? Overlaps(Shapes()) : now;
		}
	}
}
