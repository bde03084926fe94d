/*
 * Holds a Level number set on the component; Start and Update are empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelRequirement : MonoBehaviour
{
    public int Level;
    void Start()
    {
    }

    void Update()
    {
    }
}
