/*
 * Cross-fades between the run and idle clips on the Animation component. SetIdlePos snaps the
 * object back to the local position and rotation it had in Awake.
 */
using UnityEngine;

public class WeaponAnimation : MonoBehaviour
{
    public AnimationClip runClip;
    public AnimationClip idleClip;
    Animation anim;
    Vector3 idlePosition;
    Quaternion idleRotation;

    void Awake()
    {
        anim = GetComponent<Animation>();
        // Captured once, so later movement of the object does not change the pose that SetIdlePos
        // restores.
        idlePosition = transform.localPosition;
        idleRotation = transform.localRotation;
    }

    public void Run()
    {
        anim.CrossFade(runClip.name);
    }

    public void PlayIdle()
    {
        anim.CrossFade(idleClip.name);
    }

    public void SetIdlePos()
    {
        transform.localPosition = idlePosition;
        transform.localRotation = idleRotation;
    }
}
