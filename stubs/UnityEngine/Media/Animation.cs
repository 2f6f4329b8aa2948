// Stand-in for Unity's API (not Unity): legacy Animation with named clips, clocks and clip events (no poses are computed).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class AnimationEvent
	{
		public float time;
		public string functionName;
		public string stringParameter;
		public float floatParameter;
		public int intParameter;
	}

	public class AnimationClip : Object
	{
		public float length;
		internal List<AnimationEvent> events = new List<AnimationEvent>();

		public void AddEvent(AnimationEvent evt) { events.Add(evt); }
	}

	public class AnimationState
	{
		public string name;
		public AnimationClip clip;
		public float time;
		public bool enabled;
		internal bool fresh; // just started: events at the start time fire too

		public float length { get { return clip != null ? clip.length : 0f; } }

		internal AnimationState Copy() { return (AnimationState)MemberwiseClone(); }
	}

	public class Animation : Behaviour, IEnumerable
	{
		public AnimationClip clip;
		public bool playAutomatically = true;
		List<AnimationState> states = new List<AnimationState>();
		int owner, started;

		// A clone shares its original's states until it first uses them: give it its own copies.
		List<AnimationState> States
		{
			get
			{
				int id = GetInstanceID();
				if (owner != id)
				{
					owner = id;
					states = states.ConvertAll(s => s.Copy());
				}
				return states;
			}
		}

		public AnimationState this[string name] { get { return States.Find(s => s.name == name); } }

		public void AddClip(AnimationClip clip, string newName)
		{
			RemoveClip(newName);
			States.Add(new AnimationState { name = newName, clip = clip });
			if (this.clip == null) this.clip = clip;
		}

		public void RemoveClip(string clipName) { States.RemoveAll(s => s.name == clipName); }
		public int GetClipCount() { return States.Count; }
		public IEnumerator GetEnumerator() { return States.GetEnumerator(); }

		public bool isPlaying { get { return States.Exists(s => s.enabled); } }

		public bool Play()
		{
			if (clip == null) return false;
			AnimationState s = States.Find(x => x.clip == clip);
			if (s == null) AddClip(clip, clip.name);
			return Play(s != null ? s.name : clip.name);
		}

		// Plays the named clip from its start (unless it is playing already) and stops the others.
		public bool Play(string animation)
		{
			AnimationState s = this[animation];
			if (s == null) return false;
			foreach (AnimationState o in States) if (o != s) o.enabled = false;
			if (!s.enabled) { s.time = 0f; s.fresh = true; }
			s.enabled = true;
			return true;
		}

		public void Rewind() { foreach (AnimationState s in States) s.time = 0f; }

		// One frame: each playing clip's clock runs to its end, and the events it passes call their functions on this object.
		internal void Step(float dt)
		{
			if (started != GetInstanceID())
			{
				started = GetInstanceID();
				if (playAutomatically && !isPlaying) Play();
			}
			foreach (AnimationState s in States.ToArray())
			{
				if (!s.enabled) continue;
				float len = s.length, from = s.time, to = from + dt;
				bool fresh = s.fresh;
				s.fresh = false;
				s.time = Mathf.Min(to, len);
				Fire(s, from, s.time, fresh);
				if (to >= len) { s.enabled = false; s.time = 0f; }
			}
		}

		void Fire(AnimationState s, float from, float to, bool withStart)
		{
			if (s.clip == null) return;
			foreach (AnimationEvent e in s.clip.events.ToArray())
			{
				if (e.time > to || e.time < from || e.time == from && !withStart) continue;
				Engine.SendMessageAll(gameObject, e.functionName, Argument(e));
			}
		}

		// The value the receiving method takes: the event itself, one of its parameters, or nothing.
		object Argument(AnimationEvent e)
		{
			foreach (Component c in gameObject.GetComponents(typeof(MonoBehaviour)))
				for (Type t = c.GetType(); t != null; t = t.BaseType)
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != e.functionName) continue;
						ParameterInfo[] ps = m.GetParameters();
						if (ps.Length == 0) return null;
						Type p = ps[0].ParameterType;
						if (p == typeof(AnimationEvent)) return e;
						if (p == typeof(string)) return e.stringParameter;
						if (p == typeof(float)) return e.floatParameter;
						if (p == typeof(int)) return e.intParameter;
						return null;
					}
			return e;
		}
	}
}
