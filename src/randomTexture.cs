/*
 * On Awake, picks a random index into the inherited possibleTextures and applies it. The integer
 * Random.Range excludes its maximum, so a length of 4 gives 0 to 3.
 */
using UnityEngine;

public class randomTexture : ZombieRagdollTexturizer
{
    public int activeTexture;

    void Awake()
    {
        activeTexture = Random.Range(0, possibleTextures.Length);
        applyNewTexture(activeTexture);
    }
}
