// Stand-in for the Unity engine: the player loop (messages, coroutines, Invoke, Destroy, scenes) and the host's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UnityEngine
{
	public static class EngineHost
	{
		/// <summary>
		/// Each frame adds exactly this step to game time (times Time.timeScale) and to real time,
		/// so 50 frames make one second; in Unity the frame time follows the actual frame rate and
		/// real time follows the wall clock.
		/// </summary>
		public const float Step = 0.02f;
		public static event Action Resetting;
		public static string PrefsFile = Environment.GetEnvironmentVariable("PLAYERPREFS_FILE") ?? "playerprefs.json";

		internal static double time, realtime;
		internal static int frame;
		internal static bool buildingAsset;
		internal static string activeScene = "";
		internal static readonly List<string> sceneOrder = new List<string>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>(StringComparer.OrdinalIgnoreCase);
		internal static readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>(StringComparer.OrdinalIgnoreCase);
		static readonly List<GameObject> live = new List<GameObject>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<Invocation> invokes = new List<Invocation>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static List<Action> nextFrame = new List<Action>();
		static List<Component> deferred;
		internal static string pendingScene;
		internal static AsyncOperation pendingOperation;

		class Invocation { public MonoBehaviour owner; public string method; public double at; public float repeat; }

		// ---- host controls ----
		public static void RegisterScene(string name, Action build) { scenes[name] = build; sceneOrder.Add(name); }
		public static void RegisterPrefab(string name, GameObject prefab) { MakeAsset(prefab); prefabs[name] = prefab; }
		public static GameObject Prefab(string name, Action<GameObject> build)
		{
			buildingAsset = true;
			try { var root = new GameObject(name); build(root); RegisterPrefab(name, root); return root; }
			finally { buildingAsset = false; }
		}
		public static void LoadFirstScene(string name) { LoadNow(name); }
		public static void NextFrame(Action a) { nextFrame.Add(a); }
		public static void Frames(int n) { for (int i = 0; i < n; i++) Frame(); }
		public static string SceneName { get { return activeScene; } }

		public static void Reset()
		{
			foreach (GameObject go in live.ToArray()) { go.destroyed = true; go.components.ForEach(c => c.destroyed = true); }
			live.Clear(); routines.Clear(); invokes.Clear(); doomed.Clear(); nextFrame.Clear();
			scenes.Clear(); sceneOrder.Clear(); prefabs.Clear();
			time = realtime = 0; frame = 0; activeScene = ""; pendingScene = null; deferred = null;
			Time.timeScale = 1f;
			Input.Clear();
			PlayerPrefs.Reload();
			Resetting?.Invoke();
		}

		public static void Broadcast(string method, params object[] args)
		{
			foreach (GameObject go in live.ToArray())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
						if (!m.destroyed) Call(m, method, args, out _);
		}

		public static void KeyDown(KeyCode key) { Input.Press(key, true); }
		public static void KeyUp(KeyCode key) { Input.Press(key, false); }
		public static void Key(KeyCode key) { KeyDown(key); Frame(); KeyUp(key); Frame(); }
		public static void SetAxis(string axis, float value) { Input.axes[axis] = value; }

		public static void Click(GameObject go)
		{
			var data = new PointerEventData(EventSystem.current) { pointerPress = go };
			foreach (IPointerClickHandler h in go.GetComponents<IPointerClickHandler>())
				if (!(h is Behaviour b) || b.isActiveAndEnabled) Guard(() => h.OnPointerClick(data));
		}
		public static void Hover(GameObject go, bool enter)
		{
			var data = new PointerEventData(EventSystem.current) { pointerEnter = go };
			foreach (Component c in go.GetComponents<Component>())
				Guard(() => { if (enter) (c as IPointerEnterHandler)?.OnPointerEnter(data); else (c as IPointerExitHandler)?.OnPointerExit(data); });
		}
		public static void Type(GameObject go, string text)
		{
			InputField field = go.GetComponent<InputField>();
			field.text = text;
		}

		public static GameObject Find(string path)
		{
			foreach (GameObject root in live.Where(g => g.transform.parent == null && g.activeInHierarchy))
			{
				string[] parts = path.Split('/', 2);
				if (root.name != parts[0]) continue;
				Transform t = parts.Length == 1 ? root.transform : root.transform.Find(parts[1]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		public static string PathOf(GameObject go) { return go.transform.parent == null ? go.name : PathOf(go.transform.parent.gameObject) + "/" + go.name; }

		// The screen as text: each active Text and InputField with its path.
		public static List<string> Describe()
		{
			var lines = new List<string>();
			foreach (GameObject go in live.Where(g => g.transform.parent == null && g.activeInHierarchy).ToArray())
				foreach (Graphic g in go.GetComponentsInChildren<Graphic>())
				{
					if (g is Text t && t.enabled && !(t.transform.parent != null && t.transform.parent.GetComponent<InputField>() != null))
						lines.Add(PathOf(t.gameObject) + ": " + t.text);
					if (g.GetComponent<InputField>() is InputField f && f.enabled && g == f.GetComponent<Graphic>())
						lines.Add(PathOf(f.gameObject) + " [" + f.text + "]");
				}
			return lines;
		}

		// ---- the frame ----
		public static void Frame()
		{
			frame++;
			time += Step * Time.timeScale;
			realtime += Step;
			Input.BeginFrame();
			List<Action> now = nextFrame;
			nextFrame = new List<Action>();
			foreach (Action a in now) Guard(a);
			StartPending();
			// FixedUpdate runs exactly once per frame, even while Time.timeScale is 0; Unity runs
			// it as many times per frame as fixed time steps have passed, which can be none, and
			// not at all when the time scale is 0.
			Each("FixedUpdate");
			Physics.Simulate(Step * Time.timeScale);
			StartPending();
			Each("Update");
			RunRoutines(false);
			RunInvokes();
			Each("LateUpdate");
			// OnGUI is called once per frame; Unity calls it at least twice per frame, for layout
			// and repaint, and again for each input event.
			Each("OnGUI");
			RunRoutines(true);
			foreach (var d in doomed.Where(d => d.Value <= time + 1e-6).ToArray()) { doomed.Remove(d); DestroyNow(d.Key); }
			if (pendingScene != null) { string s = pendingScene; pendingScene = null; LoadNow(s); }
		}

		static void StartPending()
		{
			bool any = true;
			while (any)
			{
				any = false;
				foreach (MonoBehaviour m in Behaviours())
					if (m.awoken && !m.started && m.enabled)
					{
						m.started = any = true;
						Call(m, "Start", new object[0], out _);
					}
			}
		}

		static IEnumerable<MonoBehaviour> Behaviours()
		{
			foreach (GameObject go in live.ToArray())
				if (go.activeInHierarchy)
					foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
						if (!m.destroyed && go.activeInHierarchy) yield return m;
		}

		// As in Unity, a behaviour switched on during this pass gets the message from the next frame on.
		static void Each(string message)
		{
			foreach (MonoBehaviour m in Behaviours().Where(m => m.started && m.enabled).ToArray())
				if (m.enabled && !m.destroyed && m.gameObject.activeInHierarchy) Call(m, message, new object[0], out _);
		}

		// ---- messages ----
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();
		internal static MethodInfo[] Methods(Type type, string name)
		{
			if (!methods.TryGetValue((type, name), out MethodInfo[] found))
			{
				var list = new List<MethodInfo>();
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && list.Count == 0; t = t.BaseType)
					list.AddRange(t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Where(mi => mi.Name == name));
				methods[(type, name)] = found = list.ToArray();
			}
			return found;
		}

		internal static bool Call(MonoBehaviour m, string name, object[] args, out object result)
		{
			result = null;
			MethodInfo[] found = Methods(m.GetType(), name);
			if (found.Length == 0) return false;
			MethodInfo mi = found.FirstOrDefault(f => f.GetParameters().Length == args.Length) ?? found.FirstOrDefault(f => f.GetParameters().Length == 0) ?? found[0];
			int n = mi.GetParameters().Length;
			object[] pass = n == args.Length ? args : n == 0 ? new object[0] : args.Concat(new object[n]).Take(n).ToArray();
			try
			{
				object r = mi.Invoke(m, pass);
				result = r is IEnumerator e ? StartRoutine(m, e) : r;
			}
			catch (TargetInvocationException ex) { Debug.LogException(ex.InnerException); }
			catch (ArgumentException ex) { Debug.LogException(ex); }
			return true;
		}

		internal static bool Send(GameObject go, string method, object value)
		{
			if (!go.activeInHierarchy) return false;
			bool any = false;
			foreach (MonoBehaviour m in go.components.OfType<MonoBehaviour>().ToArray())
				if (!m.destroyed) any |= Call(m, method, value == null ? new object[0] : new[] { value }, out _);
			return any;
		}

		internal static void Guard(Action a)
		{
			try { a(); }
			catch (Exception ex) { Debug.LogException(ex); }
		}

		// ---- life cycle ----
		internal static void Register(GameObject go) { if (!go.asset) live.Add(go); }
		internal static IEnumerable<GameObject> Live() { return live.Where(g => !g.destroyed).ToArray(); }

		internal static void MakeAsset(GameObject go)
		{
			go.asset = true;
			live.Remove(go);
			foreach (Transform c in go.transform.children) MakeAsset(c.gameObject);
		}

		internal static void Added(Component c)
		{
			if (c.owner.asset) return;
			if (deferred != null) deferred.Add(c);
			else if (c.owner.activeInHierarchy) Wake(c);
		}

		static void Wake(Component c)
		{
			if (!(c is MonoBehaviour m) || m.destroyed || !m.gameObject.activeInHierarchy) return;
			if (!m.awoken)
			{
				m.awoken = true;
				Call(m, "Awake", new object[0], out _);
			}
			if (m.enabled && m.gameObject.activeInHierarchy && !m.destroyed) Call(m, "OnEnable", new object[0], out _);
		}

		static IEnumerable<GameObject> Subtree(GameObject go)
		{
			yield return go;
			foreach (Transform c in go.transform.children.ToArray())
				if (c.gameObject.active)
					foreach (GameObject g in Subtree(c.gameObject)) yield return g;
		}

		internal static void ActiveChanged(GameObject go, bool was)
		{
			bool now = go.activeInHierarchy;
			if (was == now || go.asset || deferred != null) return;
			foreach (GameObject g in Subtree(go).ToArray())
				foreach (Component c in g.components.ToArray())
				{
					if (now) Wake(c);
					else if (c is MonoBehaviour m && m.awoken && m.enabled)
					{
						StopRoutines(m, r => true);
						Call(m, "OnDisable", new object[0], out _);
					}
				}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (!(b is MonoBehaviour m) || m.owner == null || !m.gameObject.activeInHierarchy || m.gameObject.asset || deferred != null) return;
			if (!m.awoken) Wake(m);
			else Call(m, m.enabled ? "OnEnable" : "OnDisable", new object[0], out _);
		}

		internal static void QueueDestroy(Object obj, double at) { doomed.Add(new KeyValuePair<Object, double>(obj, at)); }

		/// <summary>
		/// A Transform given here is only flagged destroyed while its GameObject stays live; Unity
		/// refuses to destroy a Transform and logs an error instead.
		/// </summary>
		internal static void DestroyNow(Object obj)
		{
			if (!obj) return;
			if (obj is GameObject go)
			{
				foreach (GameObject g in Subtree(go).Concat(go.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject)).Distinct().ToArray())
				{
					foreach (Component c in g.components.ToArray()) Kill(c);
					g.destroyed = true;
					live.Remove(g);
				}
				go.transform.parent?.children.Remove(go.transform);
			}
			else if (obj is Component c && !(c is Transform)) { Kill(c); c.owner.components.Remove(c); }
			else obj.destroyed = true;
		}

		static void Kill(Component c)
		{
			if (c is MonoBehaviour m && m.awoken && !m.destroyed)
			{
				if (m.enabled && m.gameObject.activeInHierarchy) Call(m, "OnDisable", new object[0], out _);
				Call(m, "OnDestroy", new object[0], out _);
				StopRoutines(m, r => true);
				invokes.RemoveAll(i => i.owner == m);
			}
			c.destroyed = true;
		}

		// ---- scenes ----
		internal static void Load(string name, AsyncOperation op)
		{
			if (!scenes.ContainsKey(name)) { Debug.LogError("Scene '" + name + "' couldn't be loaded"); return; }
			pendingScene = name;
			pendingOperation = op;
		}

		static void LoadNow(string name)
		{
			Action build = scenes[name];
			foreach (GameObject root in live.Where(g => g.transform.parent == null && !g.keep).ToArray()) DestroyNow(root);
			doomed.RemoveAll(d => !d.Key);
			activeScene = sceneOrder.First(s => string.Equals(s, name, StringComparison.OrdinalIgnoreCase));
			deferred = new List<Component>();
			try { build(); }
			finally
			{
				List<Component> wake = deferred;
				deferred = null;
				foreach (Component c in wake) Wake(c);
			}
			if (pendingOperation != null) { pendingOperation.isDone = true; pendingOperation = null; }
			Broadcast("OnLevelWasLoaded", sceneOrder.IndexOf(activeScene));
		}

		// ---- Instantiate ----
		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent)
		{
			GameObject source = original as GameObject ?? (original as Component)?.gameObject;
			if (source == null) return original.Copy();
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			bool outer = deferred == null;
			if (outer) deferred = new List<Component>();
			GameObject copy;
			try
			{
				copy = CloneTree(source, map);
				foreach (var pair in map.ToArray())
					if (pair.Key is Component from && !(from is Transform) || pair.Key is RectTransform) CopyFields((Component)pair.Key, (Component)pair.Value, map);
				copy.name = source.name + "(Clone)";
				if (parent != null) copy.transform.SetParent(parent, false);
				if (position.HasValue) copy.transform.position = position.Value;
				if (rotation.HasValue) copy.transform.rotation = rotation.Value;
			}
			finally
			{
				if (outer)
				{
					List<Component> wake = deferred;
					deferred = null;
					foreach (Component c in wake) Wake(c);
				}
			}
			return original is GameObject ? copy : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, active = src.active };
			if (src.transform is RectTransform) go.AddComponent<RectTransform>();
			map[src] = go;
			map[src.transform] = go.transform;
			go.transform.localPosition = src.transform.localPosition;
			go.transform.localRotation = src.transform.localRotation;
			go.transform.localScale = src.transform.localScale;
			foreach (Component c in src.components)
				if (!(c is Transform) && !c.destroyed)
				{
					Component n = go.Add(c.GetType());
					map[c] = n;
					Added(n);
				}
			foreach (Transform child in src.transform.children)
				CloneTree(child.gameObject, map).transform.SetParent(go.transform, false);
			return go;
		}

		static void CopyFields(Component from, Component to, Dictionary<object, object> map)
		{
			if (from is Behaviour b) ((Behaviour)to).on = b.on;
			for (Type t = from.GetType(); t != typeof(Transform) && t != typeof(Behaviour) && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Serialized(f, t.Assembly == typeof(Object).Assembly)) f.SetValue(to, Map(f.GetValue(from), map));
		}

		static bool Serialized(FieldInfo f, bool engine)
		{
			if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute))) return false;
			if (engine) return true;
			return (f.IsPublic || f.IsDefined(typeof(SerializeField))) && Serializable(f.FieldType);
		}

		static bool Serializable(Type t)
		{
			if (t.IsArray) return Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
			// Any struct passes, as does any [Serializable] collection such as Dictionary; Unity
			// serializes a custom struct only when it is [Serializable] and never a Dictionary, so
			// a clone there keeps the field's initial value where this copies the original's.
			return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t) || t.IsDefined(typeof(SerializableAttribute), false) || t.IsValueType;
		}

		static object Map(object value, Dictionary<object, object> map)
		{
			switch (value)
			{
				case null: return null;
				case string _: return value;
				case Object o: return map.TryGetValue(o, out object m) ? m : o;
				case Array a:
					Array na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
					for (int i = 0; i < a.Length; i++) na.SetValue(Map(a.GetValue(i), map), i);
					return na;
				case IList l when value.GetType().IsGenericType:
					var nl = (IList)Activator.CreateInstance(value.GetType());
					foreach (object item in l) nl.Add(Map(item, map));
					return nl;
				case IDictionary d:
					var nd = (IDictionary)Activator.CreateInstance(value.GetType());
					foreach (DictionaryEntry e in d) nd[e.Key] = Map(e.Value, map);
					return nd;
			}
			Type t = value.GetType();
			if (t.IsValueType || !t.IsDefined(typeof(SerializableAttribute), false) || t.Assembly == typeof(Object).Assembly) return value;
			object copy = Activator.CreateInstance(t, true);
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
				if (Serialized(f, false)) f.SetValue(copy, Map(f.GetValue(value), map));
			return copy;
		}

		// ---- coroutines and Invoke ----
		internal static Coroutine StartRoutine(MonoBehaviour m, IEnumerator e)
		{
			var c = new Coroutine { owner = m };
			if (e == null || !m.gameObject.activeInHierarchy)
			{
				if (e != null) Debug.LogError("Coroutine couldn't be started because the game object '" + m.name + "' is inactive!");
				c.done = true;
				return c;
			}
			c.stack.Push(e);
			Advance(c);
			if (!c.done) routines.Add(c);
			return c;
		}

		static void Advance(Coroutine c)
		{
			while (!c.done)
			{
				IEnumerator top = c.stack.Peek();
				bool moved;
				try { moved = top.MoveNext(); }
				catch (Exception ex) { Debug.LogException(ex); c.done = true; return; }
				if (!moved)
				{
					c.stack.Pop();
					if (c.stack.Count == 0) c.done = true;
					continue;
				}
				object w = top.Current;
				if (w is IEnumerator inner) { c.stack.Push(inner); continue; }
				c.wait = w;
				c.frame = frame;
				c.until = w is WaitForSeconds s ? time + s.seconds : w is WaitForSecondsRealtime r ? realtime + r.seconds : 0;
				return;
			}
		}

		static bool Ready(Coroutine c, bool endOfFrame)
		{
			switch (c.wait)
			{
				case WaitForEndOfFrame _: return endOfFrame;
				case WaitForSeconds _: return !endOfFrame && time + 1e-6 >= c.until;
				case WaitForSecondsRealtime _: return !endOfFrame && realtime + 1e-6 >= c.until;
				case Coroutine other: return !endOfFrame && other.done;
				case CustomYieldInstruction y: return !endOfFrame && !y.keepWaiting;
				case AsyncOperation op: return !endOfFrame && op.isDone;
				default: return !endOfFrame && frame > c.frame;
			}
		}

		static void RunRoutines(bool endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done || !c.owner || !c.owner.gameObject.activeInHierarchy) { c.done = true; routines.Remove(c); continue; }
				if (Ready(c, endOfFrame)) Advance(c);
				if (c.done) routines.Remove(c);
			}
		}

		internal static void StopRoutines(MonoBehaviour m, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in routines.Where(r => r.owner == m && which(r)).ToArray()) { c.done = true; routines.Remove(c); }
		}

		internal static void AddInvoke(MonoBehaviour m, string method, float delay, float repeat)
		{
			invokes.Add(new Invocation { owner = m, method = method, at = time + delay, repeat = repeat });
		}
		internal static void CancelInvoke(MonoBehaviour m, string method) { invokes.RemoveAll(i => i.owner == m && (method == null || i.method == method)); }
		internal static bool IsInvoking(MonoBehaviour m, string method) { return invokes.Any(i => i.owner == m && i.method == method); }

		static void RunInvokes()
		{
			foreach (Invocation i in invokes.ToArray())
			{
				if (!i.owner) { invokes.Remove(i); continue; }
				if (i.at > time + 1e-6 || !invokes.Contains(i)) continue;
				if (i.repeat > 0) i.at += i.repeat; else invokes.Remove(i);
				Call(i.owner, i.method, new object[0], out _);
			}
		}
	}
}
