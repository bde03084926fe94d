/*
 * Singleton, set in Awake, that gives other code the login interface and the user-info and
 * region-select object.
 */
using UnityEngine;

public class UIHandler : MonoBehaviour
{
    public static UIHandler instance;
    public GameObject LoginInterface;
    public GameObject UserInfoAndRegionSelect;

    void Awake()
    {
        instance = this;
    }
}
