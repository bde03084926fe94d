using UnityEngine;

/// <summary>
/// Holds the data for the incoming walk clip(look at the clip class!)
/// </summary>
[System.Serializable]
public class WalkClip : Clip {

    /// <summary>
    /// Serializable, so it is edited in the inspector with the Clip fields.
    /// </summary>
    public float walkSpeed;
}
