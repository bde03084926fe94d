// Stand-in for the Unity engine: animation, audio, cameras, lights, renderers, art (blank placeholders) and the immediate GUI (draws nothing).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum WrapMode { Default, Once, Loop, PingPong, ClampForever }
	public enum PlayMode { StopSameLayer, StopAll }
	public enum QueueMode { CompleteOthers, PlayNow }

	public class AnimationClip : Object
	{
		public float length = 1f;
		public WrapMode wrapMode;
	}

	public class AnimationState
	{
		public AnimationClip clip;
		public string name;
		public float speed = 1f, time, weight;
		public int layer;
		public bool enabled;
		public WrapMode wrapMode;
		public float length { get { return clip == null ? 0f : clip.length; } }
	}

	public class Animation : Behaviour
	{
		Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();
		public AnimationClip clip;
		public WrapMode wrapMode;
		public bool playAutomatically = true;
		public string playing;
		public AnimationState this[string name] { get { return name != null && states.TryGetValue(name, out AnimationState s) ? s : null; } }
		public void AddClip(AnimationClip clip, string newName)
		{
			states[newName] = new AnimationState { clip = clip, name = newName, wrapMode = clip == null ? WrapMode.Default : clip.wrapMode };
		}
		public bool isPlaying { get { return playing != null; } }
		public bool IsPlaying(string name) { return playing == name; }
		public bool Play() { return clip != null && Play(clip.name); }
		public bool Play(string name) { if (this[name] == null) return false; playing = name; return true; }
		public bool Play(string name, PlayMode mode) { return Play(name); }
		/// <summary>
		/// These overloads switch to the named state at once and ignore fadeLength and mode,
		/// whereas Unity fades the animation in over fadeLength while fading the others out.
		/// </summary>
		public void CrossFade(string name) { Play(name); }
		public void CrossFade(string name, float fadeLength) { Play(name); }
		public void CrossFade(string name, float fadeLength, PlayMode mode) { Play(name); }
		/// <summary>
		/// This does nothing here, whereas Unity fades the named animation toward targetWeight.
		/// </summary>
		public void Blend(string name, float targetWeight = 1f, float fadeLength = 0.3f) { }
		public void Stop() { playing = null; }
		public void Stop(string name) { if (playing == name) playing = null; }
		public int GetClipCount() { return states.Count; }
	}

	public class AudioClip : Object
	{
		/// <summary>
		/// The length is always one second here, whereas Unity reports the clip's real duration.
		/// </summary>
		public float length { get { return 1f; } }
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, playOnAwake = true;
		public AudioClip lastPlayed;
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = clip != null; lastPlayed = clip; }
		/// <summary>
		/// The delay is ignored and playback starts at once, whereas Unity first waits that many
		/// samples.
		/// </summary>
		public void Play(ulong delay) { Play(); }
		public void PlayOneShot(AudioClip c) { lastPlayed = c; }
		public void PlayOneShot(AudioClip c, float volumeScale) { lastPlayed = c; }
		public void Stop() { isPlaying = false; }
		public void Pause() { isPlaying = false; }
		/// <summary>
		/// Nothing is played here, whereas Unity creates a temporary audio source at the position
		/// to play the clip.
		/// </summary>
		public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
	}

	public class AudioListener : Behaviour
	{
		public static float volume = 1f;
		public static bool pause;
	}

	public class Light : Behaviour
	{
		public float intensity = 1f, range = 10f;
		public Color color = Color.white;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public static Camera main { get { return Object.FindObjectsOfType<Camera>().FirstOrDefault(c => c.enabled && c.CompareTag("MainCamera")); } }
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 local = transform.InverseTransformPoint(p);
			float f = Screen.height * 0.5f / (float)Math.Tan(fieldOfView * Mathf.Deg2Rad * 0.5f);
			return local.z == 0 ? new Vector3(Screen.width * 0.5f, Screen.height * 0.5f, 0) : new Vector3(Screen.width * 0.5f + local.x / local.z * f, Screen.height * 0.5f + local.y / local.z * f, local.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool isPlaying { get; private set; }
		public void Play() { isPlaying = true; }
		public void Stop() { isPlaying = false; }
	}

	public static class ColorUtility
	{
		static int Byte(float v) { return Mathf.Clamp((int)Math.Round(v * 255), 0, 255); }
		public static string ToHtmlStringRGB(Color c) { return Byte(c.r).ToString("X2") + Byte(c.g).ToString("X2") + Byte(c.b).ToString("X2"); }
	}

	public struct Plane
	{
		public Vector3 normal;
		public float distance;
		public Plane(Vector3 inNormal, Vector3 inPoint) { normal = inNormal.normalized; distance = -Vector3.Dot(normal, inPoint); }
	}

	public struct Bounds
	{
		public Vector3 center, size;
		public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
		public Vector3 extents { get { return size * 0.5f; } }
		public Vector3 min { get { return center - extents; } }
		public Vector3 max { get { return center + extents; } }
	}

	public static class GeometryUtility
	{
		// The camera's view frustum as six planes whose normals point inwards.
		public static Plane[] CalculateFrustumPlanes(Camera camera)
		{
			Transform t = camera.transform;
			float v = camera.fieldOfView * 0.5f * Mathf.Deg2Rad, h = (float)Math.Atan(Math.Tan(v) * Screen.width / Screen.height);
			Vector3 p = t.position, f = t.forward, r = t.right, u = t.up;
			// The near and far planes sit at fixed distances of 0.3 and 1000, whereas Unity takes
			// them from the camera's clipping planes, which this Camera does not have.
			return new[]
			{
				new Plane(Quaternion.AngleAxis(-(90 - h * Mathf.Rad2Deg), u) * f, p), new Plane(Quaternion.AngleAxis(90 - h * Mathf.Rad2Deg, u) * f, p),
				new Plane(Quaternion.AngleAxis(90 - v * Mathf.Rad2Deg, r) * f, p), new Plane(Quaternion.AngleAxis(-(90 - v * Mathf.Rad2Deg), r) * f, p),
				new Plane(f, p + f * 0.3f), new Plane(-f, p + f * 1000f)
			};
		}
		public static bool TestPlanesAABB(Plane[] planes, Bounds bounds)
		{
			foreach (Plane pl in planes)
			{
				Vector3 e = bounds.extents, n = pl.normal;
				float reach = e.x * Math.Abs(n.x) + e.y * Math.Abs(n.y) + e.z * Math.Abs(n.z);
				if (Vector3.Dot(n, bounds.center) + pl.distance + reach < 0) return false;
			}
			return true;
		}
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}
	public class Texture2D : Texture
	{
		public Texture2D() { }
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;
		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot) { return new Sprite { texture = texture, rect = rect, name = texture == null ? "" : texture.name }; }
	}

	public class Material : Object
	{
		public Texture mainTexture;
		public Color color = Color.white;
		public Material() { }
		public Material(Material source) { mainTexture = source.mainTexture; color = source.color; name = source.name; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		Material own;
		public Material sharedMaterial;
		public Material material
		{
			get { if (own == null) { own = sharedMaterial == null ? new Material() : new Material(sharedMaterial); sharedMaterial = own; } return own; }
			set { own = sharedMaterial = value; }
		}
	}
	public class MeshRenderer : Renderer { }
	public class SkinnedMeshRenderer : Renderer { }

	public class GUIStyle { }
	public class GUISkin : Object
	{
		public GUIStyle box = new GUIStyle(), label = new GUIStyle(), button = new GUIStyle(), window = new GUIStyle();
	}
	public class GUILayoutOption { }
	public enum ScaleMode { StretchToFill, ScaleAndCrop, ScaleToFit }

	public static class GUI
	{
		public static Color color = Color.white;
		public static bool enabled = true;
		public static GUISkin skin = new GUISkin();
		public delegate void WindowFunction(int id);
		public static void Label(Rect position, string text) { }
		public static void Label(Rect position, string text, GUIStyle style) { }
		public static void Box(Rect position, string text) { }
		public static void Box(Rect position, string text, GUIStyle style) { }
		public static void DrawTexture(Rect position, Texture image) { }
		public static void DrawTexture(Rect position, Texture image, ScaleMode scaleMode) { }
		/// <summary>
		/// This always returns false, so code behind a button never runs, whereas Unity returns
		/// true on the frame the button is clicked.
		/// </summary>
		public static bool Button(Rect position, string text) { return false; }
		/// <summary>
		/// The rectangle comes back without func being called, whereas Unity calls func to draw the
		/// window's contents.
		/// </summary>
		public static Rect Window(int id, Rect clientRect, WindowFunction func, string text) { return clientRect; }
		public static void FocusWindow(int windowID) { }
	}

	public static class GUILayout
	{
		/// <summary>
		/// This returns null here, whereas Unity returns an option object that sets the width.
		/// </summary>
		public static GUILayoutOption Width(float width) { return null; }
		public static GUILayoutOption Height(float height) { return null; }
		public static void Label(string text, params GUILayoutOption[] options) { }
		public static void Label(string text, GUIStyle style, params GUILayoutOption[] options) { }
		public static void Label(Texture image, params GUILayoutOption[] options) { }
		public static bool Button(string text, params GUILayoutOption[] options) { return false; }
		public static bool Button(string text, GUIStyle style, params GUILayoutOption[] options) { return false; }
		public static void BeginHorizontal(params GUILayoutOption[] options) { }
		public static void BeginHorizontal(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginHorizontal(string style, params GUILayoutOption[] options) { }
		public static void EndHorizontal() { }
		public static void BeginVertical(params GUILayoutOption[] options) { }
		public static void BeginVertical(GUIStyle style, params GUILayoutOption[] options) { }
		public static void BeginVertical(string style, params GUILayoutOption[] options) { }
		public static void EndVertical() { }
		public static void BeginArea(Rect screenRect) { }
		public static void EndArea() { }
		public static Vector2 BeginScrollView(Vector2 scrollPosition, params GUILayoutOption[] options) { return scrollPosition; }
		public static void EndScrollView() { }
		public static void FlexibleSpace() { }
		public static void Space(float pixels) { }
	}
}
