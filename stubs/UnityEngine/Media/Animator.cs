// Stand-in for Unity's API (not Unity): Animator as a parameter store plus a state table the scene fills in (no blending, no root motion).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		class State { public string name, param, next; public object value; public float length; }

		List<State> states = new List<State>();
		Dictionary<int, object> values = new Dictionary<int, object>();
		HashSet<State> holding = new HashSet<State>(); // states whose condition held at the last check
		State current;
		float time;
		int owner;

		// A clone shares its original's collections until it first uses them: give it its own copies.
		void Own()
		{
			int id = GetInstanceID();
			if (owner == id) return;
			owner = id;
			states = new List<State>(states);
			values = new Dictionary<int, object>(values);
			holding = new HashSet<State>(holding);
		}

		public static int StringToHash(string name)
		{
			uint h = 2166136261;
			foreach (char c in name) h = (h ^ c) * 16777619;
			return (int)h;
		}

		// The scene's state table: the first state added is the default; param/value is the condition that enters it
		// from any state (null value = bool true, bool = equal, int = equal, float = greater than); next is
		// where it goes when its clip ends (else it stays).
		public void AddState(string name, float length, string param = null, object value = null, string next = null)
		{
			Own();
			State s = new State { name = Strip(name), length = length, param = param, value = value, next = next };
			states.Add(s);
			if (current == null) { current = s; time = 0f; }
		}

		static string Strip(string name) { return name != null && name.StartsWith("Base.") ? name.Substring(5) : name; }

		State Find(string name)
		{
			name = Strip(name);
			return states.Find(s => s.name == name);
		}

		void Enter(State s)
		{
			current = s;
			time = 0f;
		}

		public void SetFloat(string name, float value) { SetFloat(StringToHash(name), value); }
		public void SetFloat(int id, float value) { Own(); values[id] = value; }
		public float GetFloat(string name) { return GetFloat(StringToHash(name)); }
		public float GetFloat(int id) { return values.TryGetValue(id, out object o) && o is float f ? f : 0f; }
		public void SetBool(string name, bool value) { SetBool(StringToHash(name), value); }
		public void SetBool(int id, bool value) { Own(); values[id] = value; }
		public bool GetBool(string name) { return GetBool(StringToHash(name)); }
		public bool GetBool(int id) { return values.TryGetValue(id, out object o) && o is bool b && b; }
		public void SetInteger(string name, int value) { SetInteger(StringToHash(name), value); }
		public void SetInteger(int id, int value) { Own(); values[id] = value; }
		public int GetInteger(string name) { return GetInteger(StringToHash(name)); }
		public int GetInteger(int id) { return values.TryGetValue(id, out object o) && o is int i ? i : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			if (current == null) return default(AnimatorStateInfo);
			return new AnimatorStateInfo(current.name);
		}

		bool Holds(State s)
		{
			if (s.param == null) return false;
			int id = StringToHash(s.param);
			switch (s.value)
			{
				case null: return GetBool(id);
				case bool b: return GetBool(id) == b;
				case int i: return GetInteger(id) == i;
				case float f: return GetFloat(id) > f;
				case double d: return GetFloat(id) > d;
				default: return false;
			}
		}

		// One frame: a state whose condition has just become true is entered (the first such, in table order), then the
		// clock runs and a finished clip goes on to its next state.
		internal void Step(float dt)
		{
			Own();
			if (states.Count == 0) return;
			bool entered = false;
			foreach (State s in states)
			{
				bool on = Holds(s), was = holding.Contains(s);
				if (on) holding.Add(s); else holding.Remove(s);
				if (!on || was || entered || s == current) continue;
				Enter(s);
				entered = true;
			}
			time += dt;
			if (current.next != null && time >= current.length)
			{
				State n = Find(current.next);
				if (n != null) Enter(n);
			}
		}
	}

	public struct AnimatorStateInfo
	{
		readonly string name;

		internal AnimatorStateInfo(string name) { this.name = name; }

		public bool IsName(string name) { return this.name != null && (name == this.name || name == "Base." + this.name); }
	}
}
