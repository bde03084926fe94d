/*
 * Toggles a light with the G key and plays OnOffAudio on each toggle; Start applies the initial
 * turnOn state without sound.
 */
using UnityEngine;

/// <summary>
/// Guarantees the AudioSource that flashLightOnOff plays through.
/// </summary>
[RequireComponent(typeof(AudioSource))]
public class Flashlight : MonoBehaviour
{
    public bool turnOn;
    public Light flashLight;
    public AudioClip OnOffAudio;

    void Start()
    {
        if (turnOn)
        {
            flashLight.enabled = true;
        }
        else
        {
            flashLight.enabled = false;
        }
    }

    void Update()
    {
        if (Input.GetKeyDown(KeyCode.G))
        {
            turnOn = !turnOn;
            flashLightOnOff();
        }
    }
    void flashLightOnOff()
    {
        GetComponent<AudioSource>().clip = OnOffAudio;
        GetComponent<AudioSource>().Play();
        //if turn on flashlight is true
        if (turnOn)
        {
            flashLight.enabled = true;
        }
        else
        {
            flashLight.enabled = false;
        }
    }
}
