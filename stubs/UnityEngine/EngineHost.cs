// Stands in for the Unity player loop: the host (the example and the tests) drives frames, scene loads,
// prefabs, key presses, triggers and collisions. Messages are found by name on the component's type.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> objects = new List<GameObject>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly Dictionary<string, Object> resources = new Dictionary<string, Object>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, float>> timedDestroys = new List<KeyValuePair<Object, float>>();
		static readonly List<Object> pendingDestroys = new List<Object>();
		static readonly List<MonoBehaviour> deferred = new List<MonoBehaviour>();
		static readonly Dictionary<(Type, string, int), MethodInfo> methods = new Dictionary<(Type, string, int), MethodInfo>();
		internal static string pendingScene;
		internal static bool quitPending;
		/// <summary>Set at the end of a frame in which the game called Application.Quit.</summary>
		public static bool QuitRequested { get; private set; }
		static int deferDepth;

		/// <summary>Exceptions thrown by messages, invokes and coroutines (logged and swallowed, as Unity does).</summary>
		public static readonly List<Exception> Exceptions = new List<Exception>();
		/// <summary>Run by Reset, for stand-ins that keep static state; subscriptions survive resets.</summary>
		public static event Action OnReset;
		/// <summary>Run each frame after the Updates, for stand-ins that advance with frame time.</summary>
		public static event Action OnUpdate;

		class Invocation { public MonoBehaviour target; public string method; public float due, repeat; public bool cancelled; }

		public static void Reset(string persistentDataPath)
		{
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && (object)g.transform._parent == null) DestroyNow(g);
			objects.Clear(); behaviours.Clear(); scenes.Clear(); resources.Clear(); invokes.Clear(); coroutines.Clear();
			timedDestroys.Clear(); pendingDestroys.Clear(); deferred.Clear(); Exceptions.Clear();
			pendingScene = null; deferDepth = 0; quitPending = QuitRequested = false;
			Time.Reset(); Input.Reset();
			Application.persistentDataPath = persistentDataPath;
			PlayerPrefs.Load();
			if (OnReset != null) OnReset();
		}

		public static void RegisterScene(string name, Action build) { scenes[name] = build; }
		public static void RegisterPrefab(string resourcesPath, Object prefab) { resources[resourcesPath] = Asset(prefab); }
		/// <summary>Marks an object tree as an asset (a prefab): no messages, not in the scene, kept over scene loads.</summary>
		public static T Asset<T>(T obj) where T : Object
		{
			GameObject go = obj as GameObject ?? (obj is Component ? ((Component)(Object)obj).gameObject : null);
			if ((object)go == null) return obj;
			go.asset = true;
			foreach (GameObject g in Tree(go, true)) foreach (Component c in g.components) if (c is MonoBehaviour) ((MonoBehaviour)c).isOn = false;
			return obj;
		}
		public static IEnumerable<GameObject> AllObjects { get { return objects.FindAll(g => g.Live).ToArray(); } }
		public static GameObject FindObject(string name) { return objects.Find(g => g.Live && g.name == name); }
		public static void PressKey(KeyCode key) { Input.Press(key); }

		public static void Build(Action create)
		{
			deferDepth++;
			try { create(); }
			finally { deferDepth--; }
			if (deferDepth > 0) return;
			MonoBehaviour[] list = deferred.ToArray();
			deferred.Clear();
			foreach (MonoBehaviour b in list) Wake(b);
		}

		public static void LoadSceneNow(string name)
		{
			pendingScene = null;
			foreach (GameObject g in objects.ToArray())
				if (!g.destroyed && (object)g.transform._parent == null && !g.asset && !g.keep) DestroyNow(g);
			objects.RemoveAll(g => g.destroyed);
			Action build;
			if (!scenes.TryGetValue(name, out build)) { Debug.LogError("Scene '" + name + "' couldn't be loaded: no builder registered."); return; }
			Build(build);
		}

		public static void Frames(int n, float dt = 1f / 30f) { for (int i = 0; i < n; i++) Frame(dt); }
		public static void RunSeconds(float s, float dt = 1f / 30f) { Frames((int)Math.Ceiling(s / dt - 1e-4), dt); }

		public static void Frame(float dt = 1f / 30f)
		{
			Time.Advance(dt);
			Input.BeginFrame();
			behaviours.RemoveAll(b => b.destroyed);
			for (bool again = true; again; )
			{
				again = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
					if (!b.started && b.isOn && !b.destroyed) { b.started = again = true; Call(b, "Start"); }
			}
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.started && b.isOn && !b.destroyed) Call(b, "Update");
			if (OnUpdate != null) OnUpdate();
			RunInvokes();
			foreach (Coroutine co in coroutines.ToArray())
				if (!co.done && co.frame < Time.frameCount && Time.time >= co.until) Step(co);
			coroutines.RemoveAll(c => c.done);
			foreach (KeyValuePair<Object, float> d in timedDestroys.ToArray())
				if (d.Value <= Time.time) { timedDestroys.Remove(d); Destroy(d.Key, 0f); }
			while (pendingDestroys.Count > 0)
			{
				Object o = pendingDestroys[0];
				pendingDestroys.RemoveAt(0);
				DestroyNow(o);
			}
			objects.RemoveAll(g => g.destroyed);
			Input.EndFrame();
			if (quitPending) { quitPending = false; QuitRequested = true; SendMessageToAll("OnApplicationQuit"); }
			if (pendingScene != null) LoadSceneNow(pendingScene);
		}

		public static void SendMessageToAll(string method, params object[] args)
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.destroyed && b.awoken && b.gameObject.activeInHierarchy) Call(b, method, args);
		}
		public static void Send(GameObject go, string method, params object[] args)
		{
			foreach (Component c in go.components.ToArray()) if (c is MonoBehaviour && !c.destroyed) Call((MonoBehaviour)c, method, args);
		}
		public static void Trigger(Component area, Collider other) { Send(area.gameObject, "OnTriggerEnter", other); }
		public static void Collide(GameObject receiver, GameObject other) { Send(receiver, "OnCollisionEnter", new Collision(other)); }

		// ---- messages ----
		static MethodInfo FindMethod(Type type, string name, int argc)
		{
			(Type, string, int) key = (type, name, argc);
			MethodInfo found;
			if (methods.TryGetValue(key, out found)) return found;
			for (Type k = type; found == null && k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					int n = m.GetParameters().Length;
					if (m.Name == name && (n == argc || n == 0) && (found == null || n == argc)) found = m;
				}
			methods[key] = found;
			return found;
		}

		internal static bool Call(MonoBehaviour b, string name, params object[] args)
		{
			MethodInfo m = FindMethod(b.GetType(), name, args.Length);
			if (m == null) return false;
			try { m.Invoke(b, m.GetParameters().Length == 0 ? null : args); }
			catch (TargetInvocationException e) { Report(e.InnerException ?? e, b, name); }
			return true;
		}

		static void Report(Exception e, MonoBehaviour b, string where)
		{
			Exceptions.Add(e);
			Debug.LogError(e.GetType().Name + " in " + b.GetType().Name + "." + where + ": " + e.Message + "\n" + e.StackTrace);
		}

		internal static void Added(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			behaviours.Add(b);
			Wake(b);
		}

		static void Wake(MonoBehaviour b)
		{
			if (b.destroyed || !b.gameObject.Live || !b.gameObject.activeInHierarchy) return;
			if (deferDepth > 0) { deferred.Add(b); return; }
			if (!b.awoken) { b.awoken = true; Call(b, "Awake"); }
			if (b.enabled && !b.isOn && !b.destroyed && b.gameObject.activeInHierarchy) { b.isOn = true; Call(b, "OnEnable"); }
		}

		static void Sleep(MonoBehaviour b) { if (b.isOn) { b.isOn = false; Call(b, "OnDisable"); } }

		internal static IEnumerable<GameObject> Tree(GameObject root, bool includeInactive)
		{
			List<GameObject> r = new List<GameObject>();
			AddTree(root, includeInactive, r, true);
			return r;
		}
		static void AddTree(GameObject g, bool all, List<GameObject> r, bool top)
		{
			if (!top && !all && !g.activeInHierarchy) return;
			r.Add(g);
			foreach (Transform c in g.transform.children.ToArray()) AddTree(c.gameObject, all, r, false);
		}

		internal static void ActiveChanged(GameObject go, bool nowActive)
		{
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			foreach (GameObject g in Tree(go, true))
				if (ReferenceEquals(g, go) || g.activeInHierarchy == nowActive)
					foreach (Component c in g.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
			foreach (MonoBehaviour b in list)
				if (nowActive) Wake(b);
				else { Sleep(b); StopCoroutines(b, null); }
		}

		internal static void EnabledChanged(Behaviour bh)
		{
			MonoBehaviour b = bh as MonoBehaviour;
			if (b == null || (object)b.gameObject == null) return;
			if (b.enabled) Wake(b); else Sleep(b);
		}

		// ---- destruction ----
		internal static void Destroy(Object o, float t)
		{
			if ((object)o == null || o.destroyed) return;
			if (t > 0f) timedDestroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
			else if (!pendingDestroys.Contains(o)) pendingDestroys.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			// Destroying a Transform does nothing here, without the error Unity logs when a
			// transform component is destroyed.
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if ((object)go != null)
			{
				List<GameObject> tree = new List<GameObject>(Tree(go, true));
				List<MonoBehaviour> list = new List<MonoBehaviour>();
				foreach (GameObject g in tree) foreach (Component c in g.components) if (c is MonoBehaviour) list.Add((MonoBehaviour)c);
				foreach (MonoBehaviour b in list) Sleep(b);
				foreach (MonoBehaviour b in list) if (b.awoken && !b.destroyed) Call(b, "OnDestroy");
				foreach (GameObject g in tree) { g.destroyed = true; foreach (Component c in g.components) Kill(c); }
				if ((object)go.transform._parent != null) go.transform._parent.children.Remove(go.transform);
			}
			else if (o is Component && !(o is Transform))
			{
				Component c = (Component)o;
				MonoBehaviour b = c as MonoBehaviour;
				if (b != null) { Sleep(b); if (b.awoken) Call(b, "OnDestroy"); }
				Kill(c);
				c.gameObject.components.Remove(c);
			}
			else if (!(o is Transform)) o.destroyed = true;
		}

		static void Kill(Component c)
		{
			c.destroyed = true;
			MonoBehaviour b = c as MonoBehaviour;
			if (b == null) return;
			CancelInvoke(b, null);
			StopCoroutines(b, null);
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original)
		{
			if ((object)original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject src = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if ((object)src == null)
			{
				Object copy = original.ShallowCopy();
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<Component> pairs = new List<Component>();
			GameObject root = CopyTree(src, null, map, pairs);
			root.name = src.name + "(Clone)";
			for (int i = 0; i < pairs.Count; i += 2) CopyFields(pairs[i], pairs[i + 1], map);
			for (int i = 1; i < pairs.Count; i += 2) if (pairs[i] is MonoBehaviour) { behaviours.Add((MonoBehaviour)pairs[i]); Wake((MonoBehaviour)pairs[i]); }
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map, List<Component> pairs)
		{
			GameObject go = new GameObject(src.name);
			go.tag = src.tag;
			go.activeSelfField = src.activeSelfField;
			Transform t = go.transform, st = src.transform;
			map[src] = go;
			map[st] = t;
			if ((object)parent != null) { t._parent = parent; parent.children.Add(t); }
			t.localPosition = st.localPosition;
			t.localRotation = st.localRotation;
			t.localScale = st.localScale;
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component d = (Component)Activator.CreateInstance(c.GetType(), true);
				go.Attach(d);
				map[c] = d;
				pairs.Add(c);
				pairs.Add(d);
			}
			foreach (Transform ch in st.children) CopyTree(ch.gameObject, t, map, pairs);
			return go;
		}

		static void CopyFields(Component src, Component dst, Dictionary<object, object> map)
		{
			// Unity copies only serialised fields (public or marked [SerializeField]) and never
			// delegates or dictionaries; here every instance field not marked [NonSerialized] is
			// copied, so private fields carry over and a dictionary ends up shared by the original
			// and the clone.
			for (Type k = src.GetType(); k != typeof(Component); k = k.BaseType)
				if (k != typeof(MonoBehaviour)) foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Delegate).IsAssignableFrom(f.FieldType))
						f.SetValue(dst, RemapDelegate((Delegate)f.GetValue(src), map));
					else if (!f.IsDefined(typeof(NonSerializedAttribute), false))
						f.SetValue(dst, Remap(f.GetValue(src), map));
		}

		/// <summary>What a prefab wires to its own components (a button's click) points at the copy; other handlers are dropped.</summary>
		static Delegate RemapDelegate(Delegate d, Dictionary<object, object> map)
		{
			Delegate result = null;
			object m;
			if (d != null)
				foreach (Delegate e in d.GetInvocationList())
					if (e.Target is Object && map.TryGetValue(e.Target, out m)) result = Delegate.Combine(result, Delegate.CreateDelegate(d.GetType(), m, e.Method));
			return result;
		}

		static object Remap(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Array a = v as Array;
			if (a != null)
			{
				Array c = (Array)a.Clone();
				if (a.Rank == 1 && !a.GetType().GetElementType().IsValueType)
					for (int i = 0; i < c.Length; i++) c.SetValue(Remap(a.GetValue(i), map), i);
				return c;
			}
			Type t = v.GetType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (object e in (IList)v) l.Add(Remap(e, map));
				return l;
			}
			if (t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && t.Assembly != typeof(object).Assembly)
			{
				// [Serializable] classes are copied by value, as Unity serialises them.
				object c = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(t);
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					f.SetValue(c, Remap(f.GetValue(v), map));
				return c;
			}
			return v;
		}

		// ---- Invoke ----
		internal static void Invoke(MonoBehaviour b, string name, float delay, float repeat)
		{
			if (FindMethod(b.GetType(), name, 0) == null) { Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + name + " couldn't be called."); return; }
			invokes.Add(new Invocation { target = b, method = name, due = Time.time + delay, repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour b, string name)
		{
			foreach (Invocation i in invokes) if (ReferenceEquals(i.target, b) && (name == null || i.method == name)) i.cancelled = true;
			invokes.RemoveAll(i => i.cancelled);
		}

		static void RunInvokes()
		{
			List<Invocation> due = invokes.FindAll(i => i.due <= Time.time);
			due.Sort((x, y) => x.due.CompareTo(y.due));
			foreach (Invocation i in due)
			{
				if (i.cancelled || i.target.destroyed) continue;
				if (i.repeat < 0f) invokes.Remove(i);
				else i.due = Math.Max(i.due + i.repeat, Time.time);
				Call(i.target, i.method);
			}
		}

		// ---- coroutines ----
		internal static Coroutine StartCoroutine(MonoBehaviour b, IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!b.gameObject.activeInHierarchy)
			{
				Debug.LogWarning("Coroutine couldn't be started because the the game object '" + b.name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine { owner = b, root = routine };
			co.stack.Push(routine);
			coroutines.Add(co);
			Step(co);
			return co;
		}

		static void Step(Coroutine co)
		{
			co.frame = Time.frameCount;
			while (!co.done)
			{
				IEnumerator top = co.stack.Peek();
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { co.done = true; Report(e, co.owner, "coroutine"); return; }
				if (!more) { co.stack.Pop(); if (co.stack.Count == 0) co.done = true; continue; }
				object cur = top.Current;
				if (cur is IEnumerator) { co.stack.Push((IEnumerator)cur); continue; }
				// A Coroutine yielded here, as in yield return StartCoroutine(...), is not an
				// IEnumerator and so waits only one frame, whereas Unity waits until that
				// coroutine finishes.
				co.until = cur is WaitForSeconds ? Time.time + ((WaitForSeconds)cur).seconds : Time.time;
				return;
			}
		}

		internal static void StopCoroutines(MonoBehaviour b, IEnumerator routine)
		{
			foreach (Coroutine co in coroutines)
				if (ReferenceEquals(co.owner, b) && (routine == null || ReferenceEquals(co.root, routine))) co.done = true;
		}
	}
}
