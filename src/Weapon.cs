/*
 * Serializable loadout entry. WeaponManager matches Name against WeaponScript.weaponName; Icon and
 * AddOnStart are carried alongside.
 */
using System;
using UnityEngine;

[Serializable]
public class Weapon
{
    public string Name;
    public Sprite Icon;
    public bool AddOnStart;
}
