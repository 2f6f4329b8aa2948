// Stand-in for Unity's API (not Unity): the frame loop the host drives, message dispatch, coroutines,
// Instantiate, deferred Destroy and level loading.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<MonoBehaviour> pending = new List<MonoBehaviour>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> destroyQueue = new List<KeyValuePair<Object, double>>();
		static readonly Dictionary<(Type, string), MethodInfo> methods = new Dictionary<(Type, string), MethodInfo>();
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);
		internal static string pendingLevel;
		static AsyncOperation pendingOp;
		static bool inFrame, building;

		// The host builds the named scene (called by level loads, after the old scene is destroyed).
		public static Action<string> SceneBuilder;
		// Where Debug.Log writes.
		public static Action<string> Log = Console.WriteLine;
		// Set by Application.Quit.
		public static bool QuitRequested;
		// Scene names by build index, for LoadLevel(int) and loadedLevel (optional, set by the host).
		public static readonly List<string> LevelNames = new List<string>();
		// The last exception a script threw (it is logged, and the frame goes on as in Unity).
		public static Exception LastError;
		public static float FrameTime = 1f / 60f;

		public static IEnumerable<GameObject> LiveObjects
		{
			get
			{
				foreach (GameObject go in objects.ToArray())
					if (!go.destroyed && !go.inPrefab) yield return go;
			}
		}

		// Prefabs are assets: kept out of the loop, Find and physics; Instantiate makes scene copies.
		public static void MakePrefab(GameObject go) { ChangeActive(go, () => go.isPrefab = true); }

		public static void SetLoadedLevel(string name, int index) { Application.loadedLevelName = name; Application.loadedLevel = index; }

		public static void Step()
		{
			inFrame = true;
			try
			{
				AwakePending();
				Time.frameCount++;
				Time.delta = FrameTime * Time.timeScale;
				Time.now += Time.delta;
				RunStarts();
				Time.fixedAcc += Time.delta;
				// At most eight FixedUpdate passes run per Step, and any time left over stays in
				// fixedAcc for the next Step; Unity limits this catch-up with
				// Time.maximumDeltaTime instead of a fixed count.
				for (int n = 0; n < 8 && Time.fixedDeltaTime > 0f && Time.fixedAcc >= Time.fixedDeltaTime - 1e-6; n++)
				{
					Time.fixedAcc -= Time.fixedDeltaTime;
					Time.inFixed = true;
					Broadcast("FixedUpdate");
					Hooks.FixedStep(Time.fixedDeltaTime);
					Time.inFixed = false;
				}
				RunStarts();
				Broadcast("Update");
				Hooks.FrameStep(Time.deltaTime);
				Resume(null);
				Broadcast("LateUpdate");
				Hooks.GUIStep();
				Broadcast("OnGUI", GUI.ResetState);
				Resume(typeof(WaitForEndOfFrame));
				for (int n = 0; n < 16 && ProcessDestroys(); n++) { }
				if (pendingLevel != null)
				{
					string level = pendingLevel;
					AsyncOperation op = pendingOp;
					pendingLevel = null;
					pendingOp = null;
					LoadLevel(level);
					if (op != null) op.isDone = true;
				}
			}
			finally
			{
				Time.inFixed = false;
				Input.EndFrame();
				inFrame = false;
			}
		}

		// Destroys everything at once (no messages) and clears time, input and pending loads.
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				go.destroyed = true;
				foreach (Component c in go.components) c.destroyed = true;
			}
			objects.Clear();
			behaviours.Clear();
			pending.Clear();
			coroutines.Clear();
			destroyQueue.Clear();
			pendingLevel = null;
			pendingOp = null;
			inFrame = building = QuitRequested = false;
			LastError = null;
			Application.loadedLevelName = "";
			Application.loadedLevel = 0;
			Time.Reset();
			Input.Reset();
			Screen.Reset();
			Hooks.ResetMedia();
			Physics.Reset();
		}

		// Loads a scene now: destroys all but DontDestroyOnLoad objects, builds it, wakes it.
		public static void LoadLevel(string name)
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && go.transform._parent == null && !go.dontDestroy && !go.inPrefab) DestroyNow(go);
			destroyQueue.RemoveAll(d => d.Key.destroyed);
			int index = LevelNames.FindIndex(n => string.Equals(n, name, StringComparison.OrdinalIgnoreCase));
			// A name missing from LevelNames is still passed to SceneBuilder and reported as build
			// index 0; Unity refuses to load a scene that is not in the build settings.
			SetLoadedLevel(index >= 0 ? LevelNames[index] : name, Math.Max(index, 0));
			building = true;
			try { SceneBuilder?.Invoke(name); }
			finally { building = false; }
			AwakePending();
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awakened && mb.go.activeInHierarchy) Call(mb, "OnLevelWasLoaded", Application.loadedLevel);
		}

		internal static void RequestLoad(string name, AsyncOperation op) { pendingLevel = name; pendingOp = op; }

		// Awake, Main and OnEnable for the components added while building, whose object is active.
		public static void AwakePending()
		{
			while (pending.Count > 0)
			{
				MonoBehaviour[] list = pending.ToArray();
				pending.Clear();
				foreach (MonoBehaviour mb in list)
				{
					if (!mb.pending || mb.destroyed) continue;
					mb.pending = false;
					if (mb.go.activeInHierarchy) Wake(mb);
				}
			}
		}

		static void Wake(MonoBehaviour mb)
		{
			mb.pending = false;
			if (mb.awakened) return;
			mb.awakened = true;
			Call(mb, "Awake", null);
			if (!mb.destroyed) Call(mb, "Main", null);
			if (!mb.destroyed && mb._enabled && mb.go.activeInHierarchy && !mb.enableFired)
			{
				mb.enableFired = true;
				Call(mb, "OnEnable", null);
			}
		}

		internal static void ComponentAdded(Component c)
		{
			if (!(c is MonoBehaviour mb)) return;
			if (!inFrame || building) { mb.pending = true; pending.Add(mb); return; }
			AwakePending();
			if (mb.go.activeInHierarchy) Wake(mb);
		}

		internal static void EnabledChanged(MonoBehaviour mb)
		{
			if (!mb.awakened || mb.destroyed || !mb.go.activeInHierarchy) return;
			if (mb._enabled && !mb.enableFired) { mb.enableFired = true; Call(mb, "OnEnable", null); }
			else if (!mb._enabled && mb.enableFired) { mb.enableFired = false; Call(mb, "OnDisable", null); }
		}

		static List<GameObject> Subtree(GameObject go, List<GameObject> into = null)
		{
			into = into ?? new List<GameObject>();
			into.Add(go);
			foreach (Transform t in go.transform.children.ToArray()) Subtree(t.go, into);
			return into;
		}

		// Applies a change of active state or parent and sends OnEnable/OnDisable (or Awake) where activeInHierarchy changed.
		internal static void ChangeActive(GameObject root, Action change)
		{
			List<GameObject> tree = Subtree(root);
			bool[] before = new bool[tree.Count];
			for (int i = 0; i < tree.Count; i++) before[i] = tree[i].activeInHierarchy;
			change();
			for (int i = 0; i < tree.Count; i++)
			{
				bool after = tree[i].activeInHierarchy;
				if (after == before[i]) continue;
				foreach (Component c in tree[i].components.ToArray())
				{
					if (!(c is MonoBehaviour mb) || mb.destroyed) continue;
					if (after)
					{
						if (mb.pending) continue;
						if (!mb.awakened) Wake(mb);
						else if (mb._enabled && !mb.enableFired) { mb.enableFired = true; Call(mb, "OnEnable", null); }
					}
					else
					{
						if (mb.enableFired) { mb.enableFired = false; Call(mb, "OnDisable", null); }
						StopCoroutines(mb);
					}
				}
			}
		}

		static bool Runs(MonoBehaviour mb) { return !mb.destroyed && mb.started && mb._enabled && mb.go.activeInHierarchy; }

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (!mb.destroyed && mb.awakened && !mb.started && mb._enabled && mb.go.activeInHierarchy && !Doomed(mb))
				{
					mb.started = true;
					Call(mb, "Start", null);
				}
		}

		// Destroyed before it started (a singleton's second copy destroys itself in Awake): it never starts.
		static bool Doomed(MonoBehaviour mb)
		{
			return destroyQueue.Exists(d => d.Value <= Time.now + 1e-6 && ((object)d.Key == mb || (object)d.Key == mb.go));
		}

		// before: run ahead of each call (each script's OnGUI starts with a fresh GUI color and matrix).
		static void Broadcast(string message, Action before = null)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray())
				if (Runs(mb) && FindMethod(mb.GetType(), message) != null)
				{
					before?.Invoke();
					Call(mb, message, null);
				}
		}

		// The message method by name, whatever its access, with 0 or 1 parameter (the 1-parameter form preferred).
		static MethodInfo FindMethod(Type type, string name)
		{
			if (methods.TryGetValue((type, name), out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (m.Name != name || m.IsGenericMethodDefinition) continue;
					int n = m.GetParameters().Length;
					if (n == 1 || (n == 0 && found == null)) found = m;
				}
			methods[(type, name)] = found;
			return found;
		}

		// Calls the message if the script has it; an IEnumerator result runs as a coroutine.
		internal static bool Call(MonoBehaviour mb, string name, object arg)
		{
			MethodInfo m = FindMethod(mb.GetType(), name);
			if (m == null) return false;
			object[] args = null;
			ParameterInfo[] ps = m.GetParameters();
			if (ps.Length == 1)
			{
				Type pt = ps[0].ParameterType;
				args = new[] { arg != null && pt.IsInstanceOfType(arg) ? arg : pt.IsValueType ? Activator.CreateInstance(pt) : null };
			}
			try
			{
				if (m.Invoke(mb, args) is IEnumerator e) StartCoroutine(mb, e);
			}
			catch (TargetInvocationException ex) { Report(ex.InnerException, mb.GetType().Name + "." + name); }
			return true;
		}

		static void Report(Exception ex, string where)
		{
			LastError = ex;
			string trace = ex.StackTrace ?? "";
			int nl = trace.IndexOf('\n');
			Log(ex.GetType().Name + " in " + where + ": " + ex.Message + " " + (nl > 0 ? trace.Substring(0, nl) : trace).Trim());
		}

		// SendMessage to every script of the object (also disabled ones); false when none has the method.
		internal static bool SendMessageAll(GameObject go, string message, object arg)
		{
			bool any = false;
			foreach (Component c in go.components.ToArray())
				if (c is MonoBehaviour mb && !mb.destroyed && Call(mb, message, arg)) any = true;
			return any;
		}

		// A component type by class name: the engine's types first, then every loaded assembly.
		internal static Type FindType(string name)
		{
			if (types.TryGetValue(name, out Type t)) return t;
			List<Assembly> asms = new List<Assembly> { typeof(Engine).Assembly };
			asms.AddRange(AppDomain.CurrentDomain.GetAssemblies());
			foreach (Assembly a in asms)
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException ex) { all = ex.Types; }
				foreach (Type c in all)
					if (c != null && (c.Name == name || c.FullName == name) && typeof(Component).IsAssignableFrom(c))
						return types[name] = c;
			}
			return null;
		}

		internal static Coroutine StartCoroutine(MonoBehaviour mb, IEnumerator routine)
		{
			if (routine == null) return null;
			// A destroyed owner or an inactive object gets null and nothing is logged; Unity logs
			// an error when a coroutine is started on an inactive object.
			if (mb.destroyed || !mb.go.activeInHierarchy) return null;
			Coroutine co = new Coroutine { owner = mb, routine = routine };
			coroutines.Add(co);
			Advance(co);
			return co;
		}

		// Runs the coroutine to its next yield and records what it waits for.
		static void Advance(Coroutine co)
		{
			while (!co.done)
			{
				bool more;
				try { more = co.routine.MoveNext(); }
				catch (Exception ex) { Report(ex, co.owner.GetType().Name + " coroutine"); more = false; }
				if (co.done) return;
				if (!more)
				{
					co.done = true;
					coroutines.Remove(co);
					foreach (Coroutine p in co.waiters.ToArray())
						if (p.wait == co) Advance(p);
					return;
				}
				object y = co.routine.Current;
				co.wait = y;
				co.frame = Time.frameCount + 1;
				if (y is WaitForSeconds w) co.wakeAt = Time.now + w.seconds - 1e-5;
				if (y is Coroutine inner)
				{
					if (inner.done) continue;
					inner.waiters.Add(co);
				}
				return;
			}
		}

		// Resumes the coroutines waiting for this point of the frame (null: after Update; null, WaitForSeconds, AsyncOperation).
		static void Resume(Type kind)
		{
			foreach (Coroutine co in coroutines.ToArray())
			{
				if (co.done) continue;
				if (co.owner.destroyed) { co.done = true; coroutines.Remove(co); continue; }
				object w = co.wait;
				bool ready;
				if (kind != null) ready = w != null && w.GetType() == kind;
				else if (w is WaitForEndOfFrame || w is Coroutine) ready = false;
				else if (w is AsyncOperation op) ready = op.isDone;
				else ready = Time.frameCount >= co.frame && (!(w is WaitForSeconds) || Time.now >= co.wakeAt);
				if (ready) Advance(co);
			}
		}

		internal static void StopCoroutines(MonoBehaviour mb)
		{
			foreach (Coroutine co in coroutines.ToArray())
				if (co.owner == (object)mb)
				{
					co.done = true;
					coroutines.Remove(co);
				}
		}

		internal static void ScheduleDestroy(Object o, float t) { destroyQueue.Add(new KeyValuePair<Object, double>(o, Time.now + t)); }

		static bool ProcessDestroys()
		{
			List<Object> due = new List<Object>();
			destroyQueue.RemoveAll(d =>
			{
				if (d.Value > Time.now + 1e-6) return false;
				due.Add(d.Key);
				return true;
			});
			foreach (Object o in due) DestroyNow(o);
			return due.Count > 0;
		}

		internal static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			// Destroying a Transform is silently ignored here; Unity refuses it and logs an error.
			if (o is Transform) return;
			if (o is GameObject root)
			{
				List<GameObject> tree = Subtree(root);
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.enableFired) { mb.enableFired = false; Call(mb, "OnDisable", null); }
				foreach (GameObject g in tree)
					foreach (Component c in g.components.ToArray())
						if (c is MonoBehaviour mb && mb.awakened && !mb.destroyed) Call(mb, "OnDestroy", null);
				root.transform._parent?.children.Remove(root.transform);
				foreach (GameObject g in tree)
				{
					g.destroyed = true;
					foreach (Component c in g.components) Forget(c);
					objects.Remove(g);
				}
				return;
			}
			if (o is MonoBehaviour m)
			{
				if (m.enableFired) { m.enableFired = false; Call(m, "OnDisable", null); }
				if (m.awakened) Call(m, "OnDestroy", null);
			}
			if (o is Component comp) { Forget(comp); comp.go.components.Remove(comp); }
			o.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.destroyed = true;
			if (!(c is MonoBehaviour mb)) return;
			StopCoroutines(mb);
			behaviours.Remove(mb);
			pending.Remove(mb);
		}

		internal static Object Instantiate(Object original, Vector3? position, Quaternion rotation)
		{
			if (!original) throw new ArgumentNullException(nameof(original));
			GameObject src = original as GameObject ?? (original as Component)?.go;
			if (src == null) return original.CloneAsset();
			AwakePending();
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject clone = CloneTree(src, null, map, made);
			Transform st = src.transform, ct = clone.transform;
			ct.localPosition = position ?? st.position;
			ct.localRotation = position.HasValue ? rotation : st.rotation;
			ct.localScale = st.localScale;
			foreach (KeyValuePair<Object, Object> kv in map)
				if (kv.Key is Component sc && !(sc is Transform)) CopyFields(sc, (Component)kv.Value, map);
			foreach (GameObject g in made)
				foreach (Component c in g.components.ToArray())
					if (c is MonoBehaviour mb && !mb.destroyed && !mb.awakened && g.activeInHierarchy) Wake(mb);
			return map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject g = new GameObject(parent == null ? src._name + "(Clone)" : src._name);
			g.tag = src.tag;
			g.layer = src.layer;
			// A prefab root whose own active flag is off still clones as active here; Unity gives
			// an inactive prefab an inactive instance.
			g._activeSelf = src._activeSelf || (parent == null && src.isPrefab);
			map[src] = g;
			map[src.transform] = g.transform;
			made.Add(g);
			if (parent != null)
			{
				Transform t = g.transform, s = src.transform;
				t.localPosition = s.localPosition;
				t.localRotation = s.localRotation;
				t.localScale = s.localScale;
				t._parent = parent;
				parent.children.Add(t);
			}
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					g.Attach(n);
					map[c] = n;
				}
			foreach (Transform child in src.transform.children) CloneTree(child.go, g.transform, map, made);
			return g;
		}

		// Copies the fields Unity would copy: every field of engine components; the serialized fields
		// of scripts (public, not [NonSerialized], of a serializable type).
		static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
		{
			bool engine = src.GetType().Assembly == typeof(Engine).Assembly;
			for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					// Scripts copy only their public serializable fields here; Unity also copies
					// private fields marked SerializeField.
					if (!engine && (NotSerialized(f) || !f.IsPublic || !Serializable(f.FieldType))) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, 0));
				}
			if (src is Behaviour b) ((Behaviour)dst)._enabled = b._enabled;
		}

#pragma warning disable SYSLIB0050
		static bool NotSerialized(FieldInfo f) { return f.IsNotSerialized; }
#pragma warning restore SYSLIB0050

		static bool Serializable(Type t)
		{
			if (t.IsValueType || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			return t.IsClass && !t.IsGenericType && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false);
		}

		// References into the cloned hierarchy point at the clone; arrays, lists and serializable classes are copied.
		static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
		{
			if (v == null) return null;
			if (v is Object o) return map.TryGetValue(o, out Object m) ? m : o;
			Type t = v.GetType();
			if (t.IsValueType || v is string || v is Delegate || depth > 6) return v;
			if (v is Array a)
			{
				Array c = (Array)a.Clone();
				if (a.Rank == 1 && !t.GetElementType().IsValueType)
					for (int i = 0; i < c.Length; i++) c.SetValue(CopyValue(a.GetValue(i), map, depth + 1), i);
				return c;
			}
			if (t.IsGenericType && v is IList list && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IList n = (IList)Activator.CreateInstance(t);
				foreach (object x in list) n.Add(CopyValue(x, map, depth + 1));
				return n;
			}
			if (t.IsGenericType && v is IDictionary dict && t.GetConstructor(Type.EmptyTypes) != null)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				foreach (DictionaryEntry e in dict) n[e.Key] = CopyValue(e.Value, map, depth + 1);
				return n;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false)) return v;
			object copy = memberwiseClone.Invoke(v, null);
			// Every instance field of a [Serializable] class is deep-copied, including private and
			// dictionary fields; Unity's serializer copies only its public and SerializeField
			// fields, and no dictionaries.
			for (Type b = t; b != null && b != typeof(object); b = b.BaseType)
				foreach (FieldInfo f in b.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
			return copy;
		}
	}
}
