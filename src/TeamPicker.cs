/*
 * Holds a team number for the object it sits on, set in the Inspector. It has no behaviour.
 */
using UnityEngine;

public class TeamPicker : MonoBehaviour
{
    public int TeamID;
}
