// Stand-in for Control Freak's CFInput: passes through to the engine stand-in's Input.
using UnityEngine;

public static class CFInput
{
	public static bool GetKey(KeyCode key) { return Input.GetKey(key); }
	public static bool GetKeyDown(KeyCode key) { return Input.GetKeyDown(key); }
	public static bool GetKeyUp(KeyCode key) { return Input.GetKeyUp(key); }
	public static float GetAxis(string axis) { return Input.GetAxis(axis); }
}
