// Stand-in for the Unity engine: time, input, logging, application, prefs, resources, scenes and WWW.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net.Http;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
	[AttributeUsage(AttributeTargets.Field)] public class HideInInspector : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
	[AttributeUsage(AttributeTargets.Field)] public class TooltipAttribute : Attribute { public TooltipAttribute(string tooltip) { } }
	[AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
	[AttributeUsage(AttributeTargets.Field)] public class RangeAttribute : Attribute { public RangeAttribute(float min, float max) { } }
	[AttributeUsage(AttributeTargets.Class, AllowMultiple = true)] public class RequireComponent : Attribute { public RequireComponent(Type type) { } }

	public class YieldInstruction { }
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public void Reset() { }
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float seconds; public WaitForSeconds(float seconds) { this.seconds = seconds; } }
	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		internal float seconds;
		readonly double until;
		public WaitForSecondsRealtime(float time) { seconds = time; until = EngineHost.realtime + time; }
		public override bool keepWaiting { get { return EngineHost.realtime + 1e-6 < until; } }
	}
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
	public class AsyncOperation : YieldInstruction
	{
		public bool isDone { get; internal set; }
		/// <summary>
		/// Only 0 or 1 here; Unity reports intermediate progress, stopping at 0.9 while activation
		/// is held.
		/// </summary>
		public float progress { get { return isDone ? 1f : 0f; } }
		public bool allowSceneActivation = true;
		public int priority;
	}

	public static class Time
	{
		public static float timeScale = 1f;
		public static float time { get { return (float)EngineHost.time; } }
		public static float deltaTime { get { return EngineHost.Step * timeScale; } }
		/// <summary>
		/// Setting does nothing in this stub, whereas in Unity it changes the fixed timestep.
		/// </summary>
		public static float fixedDeltaTime { get { return EngineHost.Step; } set { } }
		public static float unscaledDeltaTime { get { return EngineHost.Step; } }
		public static float realtimeSinceStartup { get { return (float)EngineHost.realtime; } }
		/// <summary>
		/// Never reset on scene load here, unlike Unity.
		/// </summary>
		public static float timeSinceLevelLoad { get { return (float)EngineHost.time; } }
		public static int frameCount { get { return EngineHost.frame; } }
	}

	public enum KeyCode { None, A, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z, Space, Return, Escape, Tab, Mouse0, Mouse1, Mouse2 }

	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
		static readonly List<KeyValuePair<KeyCode, bool>> pending = new List<KeyValuePair<KeyCode, bool>>();
		internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();
		public static Vector3 mousePosition;

		internal static void Press(KeyCode key, bool isDown) { pending.Add(new KeyValuePair<KeyCode, bool>(key, isDown)); }
		internal static void Clear() { held.Clear(); down.Clear(); up.Clear(); pending.Clear(); axes.Clear(); }
		internal static void BeginFrame()
		{
			down.Clear(); up.Clear();
			foreach (var p in pending)
				if (p.Value) { if (held.Add(p.Key)) down.Add(p.Key); }
				else if (held.Remove(p.Key)) up.Add(p.Key);
			pending.Clear();
		}
		public static bool GetKey(KeyCode key) { return held.Contains(key); }
		public static bool GetKeyDown(KeyCode key) { return down.Contains(key); }
		public static bool GetKeyUp(KeyCode key) { return up.Contains(key); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static float GetAxis(string axis)
		{
			if (axes.TryGetValue(axis, out float v)) return v;
			// Only D/A and W/S count, with no arrow keys or smoothing, unlike Unity's default
			// axes.
			if (axis == "Horizontal") return (GetKey(KeyCode.D) ? 1 : 0) - (GetKey(KeyCode.A) ? 1 : 0);
			if (axis == "Vertical") return (GetKey(KeyCode.W) ? 1 : 0) - (GetKey(KeyCode.S) ? 1 : 0);
			// An unknown axis gives 0 here, whereas Unity throws an ArgumentException.
			return 0f;
		}
		/// <summary>
		/// Identical to GetAxis here, whereas Unity's GetAxis is smoothed.
		/// </summary>
		public static float GetAxisRaw(string axis) { return GetAxis(axis); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.Error.WriteLine(message); }
		public static void LogWarning(object message) { Console.Error.WriteLine("Warning: " + message); }
		public static void LogError(object message) { Console.Error.WriteLine("Error: " + message); }
		public static void LogException(Exception ex) { Console.Error.WriteLine("Exception: " + ex); }
	}

	public enum ThreadPriority { Low, BelowNormal, Normal, High }
	public enum RuntimePlatform { LinuxPlayer }
	public enum CursorLockMode { None, Locked, Confined }

	public static class Application
	{
		public static ThreadPriority backgroundLoadingPriority = ThreadPriority.Normal;
		public static string absoluteURL = "";
		public static string openedURL;
		public static bool quitRequested;
		public static RuntimePlatform platform { get { return RuntimePlatform.LinuxPlayer; } }
		public static int loadedLevel { get { return EngineHost.sceneOrder.IndexOf(EngineHost.activeScene); } }
		public static string loadedLevelName { get { return EngineHost.activeScene; } }
		public static void LoadLevel(string name) { SceneManagement.SceneManager.LoadScene(name); }
		public static void LoadLevel(int index) { SceneManagement.SceneManager.LoadScene(index); }
		public static void OpenURL(string url) { openedURL = url; }
		public static void Quit() { quitRequested = true; }
	}

	public static class Screen
	{
		public static int width = 1280, height = 720;
		public static bool fullScreen;
		public static Resolution[] resolutions = { new Resolution { width = 1280, height = 720, refreshRate = 60 } };
		public static void SetResolution(int w, int h, bool full) { width = w; height = h; fullScreen = full; }
	}

	public static class Cursor
	{
		public static CursorLockMode lockState;
		public static bool visible = true;
	}

	public static class QualitySettings
	{
		static int level = 2;
		public static string[] names = { "Low", "Medium", "High" };
		public static int GetQualityLevel() { return level; }
		public static void SetQualityLevel(int index) { level = Math.Max(0, Math.Min(index, names.Length - 1)); }
		public static void SetQualityLevel(int index, bool applyExpensiveChanges) { SetQualityLevel(index); }
	}

	public static class PlayerPrefs
	{
		static Dictionary<string, string> values;
		static Dictionary<string, string> Values
		{
			get
			{
				if (values == null)
					values = File.Exists(EngineHost.PrefsFile)
						? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(EngineHost.PrefsFile))
						: new Dictionary<string, string>();
				return values;
			}
		}
		internal static void Reload() { values = null; }
		/// <summary>
		/// Every set writes the file at once, whereas Unity writes on Save or quit.
		/// </summary>
		static void Set(string key, string typed) { Values[key] = typed; Save(); }
		static bool Get(string key, char type, out string value)
		{
			value = Values.TryGetValue(key, out string typed) && typed[0] == type ? typed.Substring(2) : null;
			return value != null;
		}
		public static void Save() { File.WriteAllText(EngineHost.PrefsFile, JsonSerializer.Serialize(Values)); }
		public static bool HasKey(string key) { return Values.ContainsKey(key); }
		public static void DeleteKey(string key) { if (Values.Remove(key)) Save(); }
		public static void DeleteAll() { Values.Clear(); Save(); }
		public static void SetInt(string key, int value) { Set(key, "i:" + value.ToString(CultureInfo.InvariantCulture)); }
		public static void SetFloat(string key, float value) { Set(key, "f:" + value.ToString("R", CultureInfo.InvariantCulture)); }
		public static void SetString(string key, string value) { Set(key, "s:" + value); }
		public static int GetInt(string key, int defaultValue = 0) { return Get(key, 'i', out string v) ? int.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static float GetFloat(string key, float defaultValue = 0f) { return Get(key, 'f', out string v) ? float.Parse(v, CultureInfo.InvariantCulture) : defaultValue; }
		public static string GetString(string key, string defaultValue = "") { return Get(key, 's', out string v) ? v : defaultValue; }
	}

	public static class JsonUtility
	{
		static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
		/// <summary>
		/// Unlike Unity's JsonUtility, public properties are included and private [SerializeField]
		/// fields are skipped.
		/// </summary>
		public static string ToJson(object obj) { return JsonSerializer.Serialize(obj, obj.GetType(), options); }
		public static T FromJson<T>(string json) { return JsonSerializer.Deserialize<T>(json, options); }
	}

	public static class Resources
	{
		public static T Load<T>(string path) where T : Object { return (T)Load(path, typeof(T)); }
		public static Object Load(string path) { return Load(path, typeof(GameObject)); }
		public static Object Load(string path, Type type)
		{
			if (type == typeof(GameObject) || type == typeof(Object))
				return EngineHost.prefabs.TryGetValue(path, out GameObject prefab) ? prefab : null;
			// A missing asset gives a fresh instance named after the path instead of the null
			// Unity returns.
			var art = (Object)Activator.CreateInstance(type, true);
			art.name = path;
			return art;
		}
	}

	public sealed class WWWForm
	{
		internal readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();
		public void AddField(string fieldName, string value) { fields.Add(new KeyValuePair<string, string>(fieldName, value)); }
		public void AddField(string fieldName, int i) { AddField(fieldName, i.ToString()); }
	}

	// A real HTTP request; the HTTP_PROXY setting decides where it goes. Waiting on it holds the frame, so simulated time stays repeatable.
	public class WWW : CustomYieldInstruction, IDisposable
	{
		static readonly HttpClient client = new HttpClient();
		readonly System.Threading.Tasks.Task<HttpResponseMessage> request;
		string body, failure;
		public string url { get; private set; }

		public WWW(string url) { this.url = url; request = client.GetAsync(url); }
		public WWW(string url, WWWForm form) { this.url = url; request = client.PostAsync(url, new FormUrlEncodedContent(form.fields)); }

		void Finish()
		{
			if (body != null || failure != null) return;
			try
			{
				HttpResponseMessage response = request.GetAwaiter().GetResult();
				body = response.Content.ReadAsStringAsync().GetAwaiter().GetResult();
				if (!response.IsSuccessStatusCode) failure = (int)response.StatusCode + " " + response.ReasonPhrase;
			}
			catch (Exception ex) { body = ""; failure = (ex.InnerException ?? ex).Message; }
		}
		public bool isDone { get { return request.IsCompleted; } }
		public override bool keepWaiting { get { Finish(); return false; } }
		public string text { get { Finish(); return body; } }
		public string error { get { Finish(); return failure; } }
		public void Dispose() { }
	}
}

namespace UnityEngine.SceneManagement
{
	public struct Scene
	{
		public string name { get; internal set; }
		public int buildIndex { get; internal set; }
	}

	public static class SceneManager
	{
		public static Scene GetActiveScene() { return new Scene { name = EngineHost.activeScene, buildIndex = EngineHost.sceneOrder.IndexOf(EngineHost.activeScene) }; }
		public static void LoadScene(string name) { EngineHost.Load(name, null); }
		public static void LoadScene(int index) { EngineHost.Load(EngineHost.sceneOrder[index], null); }
		public static AsyncOperation LoadSceneAsync(string name) { var op = new AsyncOperation(); EngineHost.Load(name, op); return op; }
		public static AsyncOperation LoadSceneAsync(int index) { return LoadSceneAsync(EngineHost.sceneOrder[index]); }
	}
}
