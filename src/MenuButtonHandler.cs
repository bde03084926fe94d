/*
 * Keeps at most one selected MenuButton per kind string. Selecting a button clears the previous
 * button of the same kind, so radio-style groups are formed by giving buttons the same kind.
 */
using UnityEngine;
using System.Collections.Generic;

public class MenuButtonHandler : MonoBehaviour {

	public static MenuButtonHandler instance;

	public List<MenuButtonProperty> ActiveButtons = new List<MenuButtonProperty>();

	void Awake() {
		instance = this;
	}

	public void SetButton(MenuButton origin) {
		MenuButtonProperty existing = ActiveButtons.Find(b => b.kind == origin.kind);
		// Clicking the already-selected button deselects it and selects it again, which leaves it
		// selected; a destroyed button's entry is simply dropped.
		if(existing != null) {
			if(existing.button != null)
				existing.button.SetButtonUnSelected();
			ActiveButtons.Remove(existing);
		}

		MenuButtonProperty property = new MenuButtonProperty();
		property.kind = origin.kind;
		property.button = origin;
		property.button.SetButtonSelected();

		ActiveButtons.Add(property);
	}
}

[System.Serializable]
public class MenuButtonProperty {
	public string kind;
	public MenuButton button;
}
