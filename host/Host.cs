// The host's part of Unity: a fresh run in a scene, the frames, the input script and what is printed.
// Script lines: wait N | axis NAME VALUE (NAME may have spaces: Mouse X) | button NAME down|up | key NAME down|up | mouse X Y
// | mousebutton N down|up | show OBJECTNAME | # comment
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;

public static class Host
{
	public static Action<string> Out = Console.WriteLine;
	public static int Errors;
	static List<string> lastGui_ = new List<string>();

	// Starts a fresh run in the named scene (the game's first scene when null).
	public static void Boot(string scene)
	{
		Engine.Reset();
		// One seed for every run, so a script prints the same each time.
		UnityEngine.Random.seed = 1;
		Errors = 0;
		lastGui_.Clear();
		Engine.Log = s => Out("log: " + s);
		Engine.SceneBuilder = Scenes.Build;
		Engine.LoadLevel(scene ?? Scenes.First);
	}

	// Runs n frames, printing the GUI text whenever what is drawn changes.
	public static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.QuitRequested; i++)
		{
			Engine.Step();
			if (!GUI.Drawn.SequenceEqual(lastGui_))
			{
				lastGui_ = new List<string>(GUI.Drawn);
				Out(string.Format(CultureInfo.InvariantCulture, "gui at {0:0.00}s: {1}", Time.time, string.Join(" | ", lastGui_)));
			}
		}
	}

	public static void Run(IEnumerable<string> lines)
	{
		foreach (string raw in lines)
		{
			string[] w = raw.Trim().Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
			if (w.Length == 0 || w[0].StartsWith("#")) continue;
			if (Engine.QuitRequested) break;
			bool down = w.Length > 2 && w[2] == "down";
			switch (w[0])
			{
				case "wait": Frames(int.Parse(w[1])); break;
				case "axis": Input.SetAxis(string.Join(" ", w.Skip(1).Take(w.Length - 2)), Num(w[w.Length - 1])); break;
				case "button": Input.SetButton(w[1], down); break;
				case "key": Input.SetKey(w[1], down); break;
				case "mouse": Input.SetMousePosition(new Vector3(Num(w[1]), Num(w[2]), 0)); break;
				case "mousebutton": Input.SetMouseButton(int.Parse(w[1]), down); break;
				case "show": Out(Show(string.Join(" ", w.Skip(1)))); break;
				default: Out("host: unknown script line: " + raw); Errors = 1; break;
			}
		}
		if (Engine.QuitRequested) Out("quit");
	}

	static float Num(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	// An object's position and the plain fields (numbers, flags, states, FSM states) of its scripts.
	public static string Show(string name)
	{
		GameObject go = GameObject.Find(name);
		if (go == null) return "show: no active object named " + name;
		var lines = new List<string> { string.Format("show {0}: position {1} rotation {2} active {3}", name, go.transform.position, go.transform.eulerAngles, go.activeInHierarchy) };
		foreach (MonoBehaviour b in go.GetComponents(typeof(MonoBehaviour)))
		{
			var fields = new List<string>();
			for (Type t = b.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object v = f.GetValue(b);
					if (v is FSM fsm) v = "state " + fsm.curr_;
					else if (!(v is string || v is bool || v is Enum || v is Vector3 || (v != null && v.GetType().IsPrimitive))) continue;
					fields.Add(f.Name + "=" + Convert.ToString(v, CultureInfo.InvariantCulture));
				}
			lines.Add("  " + b.GetType().Name + (b.enabled ? "" : " (disabled)") + ": " + string.Join(", ", fields));
		}
		return string.Join(Environment.NewLine, lines);
	}
}

// Prints each watched value when it changes, one line a change: line_ is its format (the time, what, the value);
// with quiet_ a first value "-" is not printed.
public class Watcher : MonoBehaviour
{
	public string line_;
	public bool quiet_;
	protected readonly Dictionary<string, string> last_ = new Dictionary<string, string>();
	readonly List<KeyValuePair<string, Func<string>>> watches_ = new List<KeyValuePair<string, Func<string>>>();

	public void Add(string what, Func<string> value) { watches_.Add(new KeyValuePair<string, Func<string>>(what, value)); }

	protected void Note(string what, string value)
	{
		bool seen = last_.TryGetValue(what, out string was);
		last_[what] = value;
		if (seen ? was != value : !quiet_ || value != "-") Host.Out(string.Format(CultureInfo.InvariantCulture, line_, Time.time, what, value));
	}

	protected virtual void LateUpdate()
	{
		foreach (var w in watches_)
		{
			string value;
			try { value = w.Value(); }
			catch (Exception e) { value = e.GetType().Name; }
			Note(w.Key, value);
		}
	}
}
