// Stand-in for the Unity engine's scene objects: Object, GameObject, Component, Transform, Behaviour,
// MonoBehaviour, colliders and the audio source. Not the engine; just enough for the game's scripts
// to run on the frames of Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		public string name { get; set; }
		internal bool destroyed;

		public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;
		public static bool operator ==(Object a, Object b) => (!a && !b) || ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public override bool Equals(object o) => base.Equals(o);
		public override int GetHashCode() => base.GetHashCode();

		/// <summary>Copies a GameObject with its children and components; references inside it point at the copy.</summary>
		public static Object Instantiate(Object original)
		{
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var copy = Clone((GameObject)original, null, map);
			foreach (var pair in map)
				if (pair.Key is Component from && !(from is Transform))
				{
					foreach (var f in from.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
						f.SetValue(pair.Value, Remap(f.GetValue(from), map));
					if (from is Behaviour b) ((Behaviour)pair.Value).enabledSelf = b.enabledSelf;
				}
			copy.name = original.name + "(Clone)";
			if (copy.activeSelf) Engine.Wake(copy);
			return copy;
		}

		static GameObject Clone(GameObject from, Transform parent, Dictionary<object, object> map)
		{
			var copy = new GameObject(from.name) { tag = from.tag, activeSelf = from.activeSelf };
			map[from] = copy;
			map[from.transform] = copy.transform;
			copy.transform.localPosition = from.transform.localPosition;
			copy.transform.parent = parent;
			foreach (var c in from.components)
				if (!(c is Transform)) map[c] = copy.Attach(c.GetType());
			foreach (var child in from.transform.children.ToArray()) Clone(child.gameObject, copy.transform, map);
			return copy;
		}

		static object Remap(object value, Dictionary<object, object> map)
		{
			if (value is Object && map.TryGetValue(value, out var mapped)) return mapped;
			if (!(value is IList list)) return value;
			var copy = value is Array a ? Array.CreateInstance(a.GetType().GetElementType(), a.Length) : (IList)Activator.CreateInstance(value.GetType());
			for (int i = 0; i < list.Count; i++)
				if (copy.IsFixedSize) copy[i] = Remap(list[i], map); else copy.Add(Remap(list[i], map));
			return copy;
		}

		/// <summary>Removes a GameObject and its children from the scene at once.</summary>
		public static void Destroy(Object obj)
		{
			if (!obj) return;
			var go = (GameObject)obj;
			if (go.activeInHierarchy) Engine.SendTree(go, "OnDisable");
			Engine.Forget(go);
			go.transform.parent = null;
		}
	}

	public class GameObject : Object
	{
		public string tag = "Untagged";
		public bool activeSelf { get; internal set; } = true;
		public Transform transform { get; }
		internal readonly List<Component> components = new List<Component>();

		public GameObject(string name)
		{
			this.name = name;
			transform = (Transform)Attach(typeof(Transform));
			Engine.roots.Add(this);
		}

		public bool activeInHierarchy => activeSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

		public T AddComponent<T>() where T : Component
		{
			var c = (T)Attach(typeof(T));
			if (c is Behaviour b && Engine.running && activeInHierarchy) Engine.Wake(b);
			return c;
		}

		/// <summary>Adds a component without waking it. Null public lists and arrays start empty, as the serializer leaves them.</summary>
		internal Component Attach(Type type)
		{
			var c = (Component)Activator.CreateInstance(type);
			c.gameObject = this;
			foreach (var f in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
				if (f.GetValue(c) == null && f.FieldType.IsArray)
					f.SetValue(c, Array.CreateInstance(f.FieldType.GetElementType(), 0));
				else if (f.GetValue(c) == null && f.FieldType.IsGenericType && f.FieldType.GetGenericTypeDefinition() == typeof(List<>))
					f.SetValue(c, Activator.CreateInstance(f.FieldType));
			components.Add(c);
			if (c is Behaviour b) Engine.behaviours.Add(b);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (var c in components)
				if (c is T t) return t;
			return default;
		}

		public Component GetComponent(Type type) => components.Find(type.IsInstanceOfType);

		public T[] GetComponents<T>() => components.OfType<T>().ToArray();

		/// <summary>Turning an object on wakes its scripts that never woke and sends OnEnable; turning it off sends OnDisable.</summary>
		public void SetActive(bool value)
		{
			if (activeSelf == value) return;
			bool was = activeInHierarchy;
			if (!value && was) Engine.SendTree(this, "OnDisable");
			activeSelf = value;
			if (!was && activeInHierarchy) Engine.Wake(this);
		}

		/// <summary>The first active object of that name, as the engine's Find.</summary>
		public static GameObject Find(string name)
		{
			foreach (var root in Engine.roots.ToArray())
			{
				var found = Find(root, name);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Find(GameObject go, string name)
		{
			if (!go.activeSelf) return null;
			if (go.name == name) return go;
			foreach (var child in go.transform.children)
			{
				var found = Find(child.gameObject, name);
				if (found != null) return found;
			}
			return null;
		}
	}

	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;

		public T GetComponent<T>() => gameObject.GetComponent<T>();

		/// <summary>Looks on this object, then depth first over its active children.</summary>
		public T GetComponentInChildren<T>()
		{
			var own = GetComponent<T>();
			if (own != null) return own;
			foreach (var child in transform.children)
				if (child.gameObject.activeSelf)
				{
					var found = child.GetComponentInChildren<T>();
					if (found != null) return found;
				}
			return default;
		}

		public bool CompareTag(string tag) => gameObject.tag == tag;
	}

	public class Transform : Component
	{
		public Vector3 localPosition;
		internal readonly List<Transform> children = new List<Transform>();
		Transform parentTransform;

		public Transform parent
		{
			get => parentTransform;
			set
			{
				if (parentTransform != null) parentTransform.children.Remove(this); else Engine.roots.Remove(gameObject);
				parentTransform = value;
				if (value != null) value.children.Add(this); else if (!gameObject.destroyed) Engine.roots.Add(gameObject);
			}
		}

		public Vector3 position
		{
			get => parent == null ? localPosition : parent.position + localPosition;
			set => localPosition = parent == null ? value : value - parent.position;
		}

		public int childCount => children.Count;
		public Transform GetChild(int index) => children[index];

		/// <summary>Turns the position by angle degrees about axis through point.</summary>
		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Vector3 k = axis.normalized, v = position - point;
			float r = angle * (float)Math.PI / 180f, cos = (float)Math.Cos(r), sin = (float)Math.Sin(r);
			position = point + v * cos + Vector3.Cross(k, v) * sin + k * (Vector3.Dot(k, v) * (1 - cos));
		}
	}

	public class Behaviour : Component
	{
		internal bool enabledSelf = true, awake, started;

		/// <summary>Turning it off sends OnDisable, turning it back sends OnEnable.</summary>
		public bool enabled
		{
			get => enabledSelf;
			set
			{
				if (enabledSelf == value) return;
				enabledSelf = value;
				if (awake && gameObject.activeInHierarchy) Engine.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		/// <summary>Runs the routine to its first yield now; Engine resumes it on later frames.</summary>
		public void StartCoroutine(IEnumerator routine) => Engine.Resume(new Engine.Routine { owner = this, body = routine });
	}

	public class Collider : Behaviour { }

	public class BoxCollider : Collider
	{
		public Vector3 size = new Vector3(1, 1, 1);
	}

	public class Sprite : Object { }

	public class AudioClip : Object { }

	/// <summary>A device: it keeps what it was told to play and plays nothing.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float pitch = 1f;
		public bool isPlaying { get; private set; }

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void PlayOneShot(AudioClip clip) { }
	}

	public class WaitForSeconds
	{
		internal readonly float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class HideInInspector : Attribute { }
}
