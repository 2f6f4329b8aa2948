// Stand-in for Unity's API (not Unity): components, behaviours and scripts (MonoBehaviour) with coroutines.
using System;
using System.Collections;

namespace UnityEngine
{
	public partial class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go?.transform; } }
		public string tag { get { return go.tag; } set { go.tag = value; } }

		// Obsolete Unity 4 setter: activates or deactivates the GameObject.
		public bool active { set { go.SetActive(value); } }

		public bool CompareTag(string tag) { return go.CompareTag(tag); }
		public Component GetComponent(Type type) { return go.GetComponent(type); }
		public Component GetComponent(string type) { return go.GetComponent(type); }
		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component[] GetComponents(Type type) { return go.GetComponents(type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public Component GetComponentInChildren(Type type) { return go.GetComponentInChildren(type); }
		public Component[] GetComponentsInChildren(Type type) { return go.GetComponentsInChildren(type); }
		public void SendMessage(string methodName, object value, SendMessageOptions options) { go.SendMessage(methodName, value, options); }
	}

	public class Behaviour : Component
	{
		internal bool _enabled = true;

		// For scripts, a change fires OnEnable/OnDisable at once.
		public bool enabled
		{
			get { return _enabled; }
			set
			{
				if (_enabled == value) return;
				_enabled = value;
				if (this is MonoBehaviour mb) Engine.EnabledChanged(mb);
			}
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool pending, awakened, started, enableFired;

		public static void print(object message) { Debug.Log(message); }

		/// <summary>
		/// This stub starts a coroutine only from an IEnumerator, unlike Unity, which also accepts
		/// a method name given as a string.
		/// </summary>
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public Coroutine StartCoroutine_Auto(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
	}
}
