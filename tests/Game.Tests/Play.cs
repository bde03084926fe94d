// Starts the game as the host does, on a fresh engine and PlayerPrefs file, for one test at a time.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public abstract class Play : IDisposable
{
	/// <summary>
	/// A new Guid per instance gives each test its own PlayerPrefs file, which Dispose deletes.
	/// </summary>
	readonly string prefs = Path.Combine(Path.GetTempPath(), "prefs-" + Guid.NewGuid() + ".json");

	/// <summary>
	/// The environment variable is set after the engine reset and before Boot.Start, so booting
	/// happens with this instance's prefs path in place.
	/// </summary>
	protected Play()
	{
		EngineHost.Reset();
		Environment.SetEnvironmentVariable("PLAYERPREFS_FILE", prefs);
		Boot.Start();
	}

	public void Dispose()
	{
		EngineHost.Reset();
		File.Delete(prefs);
	}

	protected static void Frames(int n) { EngineHost.Frames(n); }
	/// <summary>
	/// Rounds up to whole frames: with a step of 0.02, Seconds(0.41f) runs ceil(20.5) = 21 frames,
	/// so a wait is never shorter than asked.
	/// </summary>
	protected static void Seconds(float s) { EngineHost.Frames((int)Math.Ceiling(s / EngineHost.Step)); }
	/// <summary>
	/// Throws with the path in the message instead of returning null, so a missing object fails at
	/// the lookup.
	/// </summary>
	protected static GameObject At(string path) { return EngineHost.Find(path) ?? throw new Exception("nothing active at " + path); }
	/// <summary>
	/// Runs 5 frames after the click so the click's effects have frames to take hold before the
	/// next assert.
	/// </summary>
	protected static void Click(string path) { EngineHost.Click(At(path)); Frames(5); }
	protected static void Type(string path, string text) { EngineHost.Type(At(path), text); Frames(1); }
	protected static string Screen() { return string.Join("\n", EngineHost.Describe()); }
	protected static string TextAt(string path) { return At(path).GetComponent<UnityEngine.UI.Text>().text; }
}
