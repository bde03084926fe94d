// Small helpers for building scenes and prefabs in code, as Unity's editor would lay them out.
using System;
using UnityEngine;
using UnityEngine.UI;

public static class Kit
{
	/// <summary>
	/// Creates the object and, when a parent is given, attaches it with SetParent(parent, false),
	/// so its default local position, rotation and scale become relative to the parent rather than
	/// being kept in world space; with active false it is switched off before it returns, so
	/// components the caller adds afterwards sit on an inactive object.
	/// </summary>
	public static GameObject Obj(string name, Transform parent = null, bool active = true)
	{
		var go = new GameObject(name);
		if (parent != null) go.transform.SetParent(parent, false);
		if (!active) go.SetActive(false);
		return go;
	}

	/// <summary>
	/// Returns the added component rather than the GameObject, so callers reach the object through
	/// .gameObject or .transform.
	/// </summary>
	public static T Obj<T>(string name, Transform parent = null) where T : Component
	{
		return Obj(name, parent).AddComponent<T>();
	}

	/// <summary>
	/// Adding a RectTransform replaces the plain Transform, which lets the UI components added on
	/// top lay the element out.
	/// </summary>
	public static GameObject Ui(string name, Transform parent = null, bool active = true)
	{
		GameObject go = Obj(name, parent, active);
		go.AddComponent<RectTransform>();
		return go;
	}

	public static Text Text(string name, Transform parent, string text = "")
	{
		Text t = Ui(name, parent).AddComponent<Text>();
		t.text = text;
		return t;
	}

	public static InputField Field(string name, Transform parent, string text = "")
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<Image>();
		InputField f = go.AddComponent<InputField>();
		f.text = text;
		return f;
	}

	public static Image Image(string name, Transform parent)
	{
		return Ui(name, parent).AddComponent<Image>();
	}

	/// <summary>
	/// The label is a child Text named after the button plus "Label", and no listener is added when
	/// onClick is null.
	/// </summary>
	public static Button Button(string name, Transform parent, string label, Action onClick = null)
	{
		GameObject go = Ui(name, parent);
		go.AddComponent<Image>();
		Button b = go.AddComponent<Button>();
		Text(name + "Label", go.transform, label);
		if (onClick != null) b.onClick.AddListener(() => onClick());
		return b;
	}
}
