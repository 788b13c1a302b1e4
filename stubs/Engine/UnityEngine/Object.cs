// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour and Transform.
// Life cycle messages (Awake, OnEnable, Start, Update, OnDisable, OnDestroy) are sent by Host, as Unity does.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string _name;
		internal bool destroyed;

		public virtual string name { get { return _name; } set { _name = value; } }

		public static Object Instantiate(Object original) { return Host.Clone(original, null); }

		/// <summary>
		/// The rotation is ignored here, unlike Unity, which gives the clone that rotation.
		/// </summary>
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Host.Clone(original, position); }

		public static void Destroy(Object obj) {
			if (obj != null)
				Host.destroyQueue.Add(obj);
		}

		public static void DontDestroyOnLoad(Object obj) {
			// This marks the root of any object's hierarchy, unlike Unity, which applies
			// DontDestroyOnLoad only to root objects and warns for others.
			GameObject go = obj is Component ? ((Component)obj).gameObject : obj as GameObject;
			if (go != null)
				go.transform.root.gameObject.keep = true;
		}

		// Unity's fake null: a destroyed object equals null.
		public static bool operator ==(Object a, Object b) {
			bool a_null = ReferenceEquals(a, null) || a.destroyed;
			bool b_null = ReferenceEquals(b, null) || b.destroyed;
			if (a_null || b_null)
				return a_null && b_null;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public override bool Equals(object other) { return other is Object ? this == (Object)other : base.Equals(other); }

		public override int GetHashCode() { return base.GetHashCode(); }

		/// <summary>
		/// This gives just the name, while Unity adds the type in parentheses.
		/// </summary>
		public override string ToString() { return name; }
	}

	public sealed class GameObject : Object
	{
		internal bool prefabRoot, keep, active = true;
		internal readonly List<Component> components = new List<Component>();
		/// <summary>
		/// Any string is accepted as a tag here, unlike Unity, which throws for a tag not defined
		/// in the project.
		/// </summary>
		public string tag = "Untagged";
		public Transform transform { get; private set; }
		public GameObject gameObject { get { return this; } }

		public GameObject() : this("New Game Object") {}

		public GameObject(string name) : this(name, true) {}

		internal GameObject(string name, bool in_scene) {
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			components.Add(transform);
			if (in_scene)
				Host.roots.Add(this);
		}

		internal bool IsPrefab { get { return transform.root.gameObject.prefabRoot; } }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy {
			get {
				if (!active || destroyed)
					return false;
				Transform p = transform.parent;
				return ReferenceEquals(p, null) ? !prefabRoot : p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value) {
			if (active == value)
				return;
			bool was = activeInHierarchy;
			active = value;
			if (was != activeInHierarchy)
				Host.SetLive(this, !was);
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type) {
			return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type) {
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			components.Add(c);
			if (activeInHierarchy)
				Host.Activate(c);
			return c;
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) {
			List<T> result = new List<T>();
			Host.Walk(this, go => {
				if (includeInactive || go.activeInHierarchy)
					result.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
			});
			return result.ToArray();
		}

		public static GameObject Find(string name) {
			if (name.Contains("/")) {
				string[] parts = name.Trim('/').Split('/');
				GameObject go = Host.roots.FirstOrDefault(r => r.name == parts[0] && r.activeInHierarchy);
				for (int i = 1; i < parts.Length && go != null; i++) {
					Transform t = go.transform.Find(parts[i]);
					go = t != null && t.gameObject.activeInHierarchy ? t.gameObject : null;
				}
				return go;
			}
			return Host.Live().FirstOrDefault(go => go.name == name);
		}

		public static GameObject FindGameObjectWithTag(string tag) {
			return Host.Live().FirstOrDefault(go => go.tag == tag);
		}
	}

	public class Component : Object
	{
		internal bool awoken, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentsInChildren<T>(includeInactive); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		public bool enabled {
			get { return _enabled; }
			set {
				if (_enabled == value)
					return;
				_enabled = value;
				if (awoken && gameObject.activeInHierarchy)
					Host.Send(this, value ? "OnEnable" : "OnDisable");
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Host.StartCoroutine(this, routine); }

		public void StopAllCoroutines() { Host.StopCoroutines(this); }
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal readonly List<Transform> children = new List<Transform>();

		/// <summary>
		/// This is a stored value that ignores the parent, unlike Unity's world position, which
		/// moves with it.
		/// </summary>
		public Vector3 position { get; set; }

		public Transform parent { get { return _parent; } set { SetParent(value); } }

		public Transform root { get { return ReferenceEquals(_parent, null) ? this : _parent.root; } }

		public Transform GetChild(int index) { return children[index]; }

		/// <summary>
		/// Only direct children are searched here, unlike Unity, which also follows paths such as
		/// "a/b".
		/// </summary>
		public Transform Find(string name) { return children.FirstOrDefault(c => c.name == name); }

		public void SetParent(Transform p, bool worldPositionStays = true) {
			GameObject go = gameObject;
			bool was = go.activeInHierarchy;
			if (!ReferenceEquals(_parent, null))
				_parent.children.Remove(this);
			else
				Host.roots.Remove(go);
			_parent = p;
			if (!ReferenceEquals(p, null))
				p.children.Add(this);
			else if (!go.prefabRoot)
				Host.roots.Add(go);
			if (was != go.activeInHierarchy)
				Host.SetLive(go, !was);
		}

		public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }
	}
}
