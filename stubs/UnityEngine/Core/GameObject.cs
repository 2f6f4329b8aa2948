// Stand-in for Unity's API (not Unity): a scene object holding a Transform and components.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed partial class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool _activeSelf = true;
		internal bool isPrefab;
		internal bool dontDestroy;
		string _tag = "Untagged";

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			_name = name;
			Engine.objects.Add(this);
			Attach(new Transform());
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		/// <summary>
		/// Any string is accepted as a tag here; Unity rejects a tag that is not defined in its tag
		/// manager and logs an error.
		/// </summary>
		public string tag { get { return _tag; } set { _tag = value ?? "Untagged"; } }
		public int layer { get; set; }
		public bool activeSelf { get { return _activeSelf; } }

		// Prefabs (Engine.MakePrefab) are assets: never active in the scene.
		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !_activeSelf || isPrefab) return false;
				Transform p = transform.parent;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		internal bool inPrefab { get { return isPrefab || (transform.parent != null && transform.parent.gameObject.inPrefab); } }

		public bool active { set { SetActive(value); } }

		public void SetActive(bool value)
		{
			if (_activeSelf == value) return;
			Engine.ChangeActive(this, () => _activeSelf = value);
		}

		public bool CompareTag(string tag) { return _tag == tag; }

		// Adds without running messages (used by the ctor and by Instantiate).
		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}

		public Component AddComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return null;
			foreach (RequireComponent rc in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				if (!rc.type.IsAbstract && GetComponent(rc.type) == null) AddComponent(rc.type);
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type) { Type t = Engine.FindType(type); return t == null ? null : GetComponent(t); }
		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component[] GetComponents(Type type) { return Collect(type, false, false).ToArray(); }
		public T[] GetComponents<T>() { return Typed<T>(Collect(typeof(T), false, false)); }

		public Component GetComponentInChildren(Type type)
		{
			List<Component> l = Collect(type, true, false);
			return l.Count > 0 ? l[0] : null;
		}

		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return Collect(type, true, includeInactive).ToArray(); }

		static T[] Typed<T>(List<Component> l)
		{
			T[] a = new T[l.Count];
			for (int i = 0; i < a.Length; i++) a[i] = (T)(object)l[i];
			return a;
		}

		// Own components, then (children) depth first; children skip inactive objects unless asked.
		internal List<Component> Collect(Type type, bool children, bool includeInactive, List<Component> into = null)
		{
			into = into ?? new List<Component>();
			if (children && !includeInactive && !activeInHierarchy) return into;
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) into.Add(c);
			if (children)
				foreach (Transform t in transform.children.ToArray()) t.gameObject.Collect(type, true, includeInactive, into);
			return into;
		}

		/// <summary>
		/// The options argument is ignored, so a missing receiver never logs the error Unity gives
		/// for SendMessageOptions.RequireReceiver.
		/// </summary>
		public void SendMessage(string methodName, object value, SendMessageOptions options) { Engine.SendMessageAll(this, methodName, value); }

		public static GameObject Find(string name)
		{
			int slash = name.IndexOf('/');
			foreach (GameObject go in Engine.LiveObjects)
			{
				if (!go.activeInHierarchy) continue;
				if (slash < 0) { if (go._name == name) return go; continue; }
				if (go._name != name.Substring(0, slash)) continue;
				Transform t = go.transform.Find(name.Substring(slash + 1));
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}

		public static GameObject FindWithTag(string tag)
		{
			GameObject[] all = FindGameObjectsWithTag(tag);
			return all.Length > 0 ? all[0] : null;
		}

		public static GameObject FindGameObjectWithTag(string tag) { return FindWithTag(tag); }

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> l = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects)
				if (go._tag == tag && go.activeInHierarchy) l.Add(go);
			return l.ToArray();
		}
	}
}
