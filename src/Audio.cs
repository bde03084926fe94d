/*
 * Singleton that plays one-shot sounds at a world position. Each sound gets a new child GameObject
 * with its own AudioSource, which is destroyed one second after the clip's length.
 */
using UnityEngine;

public class Audio : MonoBehaviour {

    public static Audio instance;

    void Awake()
    {
        // If several instances exist, the last one to run Awake becomes instance.
        instance = this;
    }

    public void PlaySound(AudioClip clip, float volume, Vector3 position)
    {
        GameObject soundEffect = new GameObject("SOUND_" + clip.name);
        soundEffect.transform.position = position;
        soundEffect.transform.SetParent(this.transform);
        AudioSource audioSource = soundEffect.AddComponent<AudioSource>();
        Destroy(audioSource.gameObject, clip.length + 1f);

        audioSource.clip = clip;
        audioSource.volume = volume;
        audioSource.Play();
    }
}
