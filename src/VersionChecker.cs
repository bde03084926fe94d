using UnityEngine;

/// <summary>
/// Used for checking to see if client is using the latest version of the game
/// </summary>
public class VersionChecker : MonoBehaviour {

    public static VersionChecker instance;
    public GameObject popup;
    public int currentVersion = 1;


    private void Awake()
    {
        // If several exist, the last one to wake is kept.
        instance = this;
    }
}
