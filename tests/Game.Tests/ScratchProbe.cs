using System.IO;
using UnityEngine;
using Xunit;
public class ScratchProbe : ArenaPlay
{
	[Fact]
	public void Dump()
	{
		var w = new StreamWriter("/tmp/mpprobe/probe.txt") { AutoFlush = true };
		System.Console.SetError(w);
		Enter(bots: 1);
		w.WriteLine("=== SCREEN");
		w.WriteLine(Screen());
		Frames(50);
		EngineHost.KeyDown(KeyCode.W); Seconds(2); EngineHost.KeyUp(KeyCode.W);
		Hold(KeyCode.Mouse0, 1);
		EngineHost.Key(KeyCode.G); Seconds(3);
		EngineHost.Key(KeyCode.Tab); Frames(3);
		w.WriteLine("=== SCREEN2");
		w.WriteLine(Screen());
		Rival(new Vector3(0,1,10)); Frames(5);
		Seconds(5);
		w.WriteLine("=== SCREEN3");
		w.WriteLine(Screen());
		w.Flush();
	}
}
