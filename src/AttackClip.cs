/*
 * A Clip with one extra float timing value, editable in the Inspector.
 */
using System;
using UnityEngine;

[Serializable]
public class AttackClip : Clip {
    public float secondsToDoAttack; //When
}
