/*
 * A named animation clip stored with its wrap mode and playback speed.
 */
using System;
using UnityEngine;

[Serializable]
public class Clip
{
    public string name;
    public AnimationClip animationClip;      
    public WrapMode wrapMode;
    public float speed;
}
