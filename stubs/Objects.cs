// Stand-in for Unity's engine (not Unity's code): objects, components, the transform hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool destroyed;
		string objectName;

		public virtual string name { get => objectName; set => objectName = value; }

		// Unity's null rule: a destroyed object compares equal to null.
		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.destroyed, bn = b is null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !(o is null) && !o.destroyed;
		public override bool Equals(object o) => o is Object other ? this == other : o is null && this == null;
		public override int GetHashCode() => id;
		public override string ToString() => name;

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			GameObject source = original as GameObject ?? ((Component)(Object)original).gameObject;
			var map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			GameObject copy = Cloner.CloneTree(source, null, map);
			foreach (var pair in map.ToArray())
				if (pair.Key is Component c && !(c is Transform))
					Cloner.CopyFields(c, (Component)pair.Value, map);
			copy.name = source.name + "(Clone)";
			copy.transform.localPosition = position;
			copy.transform.localRotation = rotation;
			return (T)map[original];
		}

		public static void Destroy(Object obj, float t = 0)
		{
			if (obj) Engine.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			// Marks the root of whatever object was given; Unity applies DontDestroyOnLoad only to
			// root objects and warns for a child instead of keeping its root.
			go.transform.root.gameObject.keep = true;
		}

		public static T FindObjectOfType<T>() where T : Object => FindObjectsOfType<T>().FirstOrDefault();
		public static T[] FindObjectsOfType<T>() where T : Object => Engine.SceneComponents(typeof(T)).Cast<T>().ToArray();
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool active = true, keep, prefab;
		public string tag = "Untagged";
		public Transform transform { get; }

		public GameObject(string name = "New Game Object")
		{
			this.name = name;
			Engine.Register(this);
			transform = new Transform();
			Attach(transform);
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			Engine.Register(c);
		}

		public bool activeSelf => active;
		public bool activeInHierarchy => active && (transform.parentT is null || transform.parentT.gameObject.activeInHierarchy);
		/// <summary>
		/// Only the flag changes; Unity also calls OnEnable or OnDisable on the object's behaviours
		/// when this changes its state.
		/// </summary>
		public void SetActive(bool value) => active = value;
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			return c;
		}

		public T GetComponent<T>() => components.OfType<T>().FirstOrDefault();
		public Component GetComponent(Type type) => components.FirstOrDefault(type.IsInstanceOfType);
		public T[] GetComponents<T>() => components.OfType<T>().ToArray();
		public T GetComponentInChildren<T>() => GetComponentsInChildren<T>().FirstOrDefault();
		public T GetComponentInParent<T>() => (T)(object)GetComponentInParent(typeof(T));
		/// <summary>
		/// Inactive objects on the way up are searched too, whereas Unity's GetComponentInParent
		/// without includeInactive returns only components on active objects.
		/// </summary>
		public Component GetComponentInParent(Type type)
		{
			for (Transform t = transform; !(t is null); t = t.parentT)
			{
				Component c = t.gameObject.GetComponent(type);
				if (!(c is null)) return c;
			}
			return null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			var found = new List<T>();
			void Walk(GameObject g)
			{
				if (!g.activeInHierarchy) return;
				found.AddRange(g.components.OfType<T>());
				foreach (Transform child in g.transform.children) Walk(child.gameObject);
			}
			Walk(this);
			return found.ToArray();
		}

		/// <summary>Calls the method on every MonoBehaviour here that has it, private ones too.</summary>
		public void SendMessage(string methodName, object value = null)
		{
			// With no MonoBehaviour that has the method, nothing happens and nothing is reported;
			// Unity's default options log an error when the message has no receiver.
			foreach (MonoBehaviour b in components.OfType<MonoBehaviour>().ToArray())
			{
				var m = Engine.Method(b.GetType(), methodName);
				if (m != null) Engine.Run(b, m, m.GetParameters().Length == 0 ? null : new[] { value });
			}
		}

		public static GameObject Find(string name) => Engine.SceneObjects().FirstOrDefault(g => g.name == name);
		public static GameObject FindGameObjectWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
		public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects().Where(g => g.tag == tag).ToArray();
	}

	public class Component : Object
	{
		internal GameObject go;
		public GameObject gameObject => go;
		public Transform transform => go.transform;
		public string tag { get => go.tag; set => go.tag = value; }
		public override string name { get => go.name; set => go.name = value; }
		public bool CompareTag(string t) => go.tag == t;
		public T GetComponent<T>() => go.GetComponent<T>();
		public Component GetComponent(Type type) => go.GetComponent(type);
		public T[] GetComponents<T>() => go.GetComponents<T>();
		public T GetComponentInChildren<T>() => go.GetComponentInChildren<T>();
		public T[] GetComponentsInChildren<T>() => go.GetComponentsInChildren<T>();
		public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
	}

	public class Behaviour : Component
	{
		public bool enabled = true;
		internal bool started;
		/// <summary>What the engine does when this first runs in the scene.</summary>
		internal virtual void Begin() { }
	}

	public class MonoBehaviour : Behaviour
	{
		internal override void Begin()
		{
			var m = Engine.Method(GetType(), "Start");
			if (m != null) Engine.Run(this, m, null);
		}

		public Coroutine StartCoroutine(IEnumerator routine) => Engine.StartRoutine(this, routine);
		public static void print(object message) => Debug.Log(message);
	}

	public class Transform : Component
	{
		Vector3 localPos;
		Quaternion localRot = Quaternion.identity;
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get => localPos; set => localPos = value; }
		public Quaternion localRotation { get => localRot; set => localRot = value; }

		public Vector3 position
		{
			get => parentT is null ? localPos : parentT.position + parentT.rotation * localPos;
			set => localPos = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * (value - parentT.position);
		}

		public Quaternion rotation
		{
			get => parentT is null ? localRot : parentT.rotation * localRot;
			set => localRot = parentT is null ? value : Quaternion.Inverse(parentT.rotation) * value;
		}

		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 up => rotation * Vector3.up;

		/// <summary>Setting it keeps the world pose.</summary>
		public Transform parent
		{
			get => parentT;
			set
			{
				Vector3 p = position;
				Quaternion r = rotation;
				SetParentLocal(value);
				position = p;
				rotation = r;
			}
		}

		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			if (worldPositionStays) parent = p;
			else SetParentLocal(p);
		}

		internal void SetParentLocal(Transform p)
		{
			parentT?.children.Remove(this);
			parentT = p;
			p?.children.Add(this);
		}

		public Transform root => parentT is null ? this : parentT.root;
		public void Translate(Vector3 v) => position += rotation * v;
		public void Rotate(Vector3 axis, float angle) => localRot = localRot * Quaternion.AngleAxis(angle, axis);
		/// <summary>
		/// With no scale on these transforms, this is only position plus rotated point, whereas
		/// Unity also applies the object's scale.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) => position + rotation * p;
		public Vector3 InverseTransformDirection(Vector3 d) => Quaternion.Inverse(rotation) * d;
		public Vector3 InverseTransformPoint(Vector3 p) => Quaternion.Inverse(rotation) * (p - position);
	}

	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
	public class RequireComponent : Attribute
	{
		/// <summary>
		/// The type is ignored: AddComponent adds no required component here, unlike Unity, which
		/// adds it along with the component.
		/// </summary>
		public RequireComponent(Type type) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class RangeAttribute : Attribute
	{
		public RangeAttribute(float min, float max) { }
	}

	[AttributeUsage(AttributeTargets.Field)]
	public class SerializeField : Attribute { }

	public class Coroutine
	{
		internal IEnumerator routine;
		internal MonoBehaviour owner;
		internal object wait;
		internal int frame;
		internal double until;
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class WaitForEndOfFrame { }

	public class AsyncOperation
	{
		public bool isDone { get; internal set; }
		public float progress { get; internal set; }
	}
}
