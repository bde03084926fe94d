/*
 * For protectionTime seconds after Start, each GetHit call resets the root object's PlayerDamage
 * health to 100. After that, GetHit does nothing.
 */
using UnityEngine;

public class SpawnProtection : MonoBehaviour
{
    public float protectionTime = 3f;
    float spawnTime;

    void Start()
    {
        spawnTime = Time.time;
    }

    public void GetHit()
    {
        // Spawned at 10 s, a hit at 12.5 s is protected, since 2.5 < 3; a hit at 13 s is not.
        if (Time.time - spawnTime < protectionTime)
        {
            transform.root.GetComponent<PlayerDamage>().currentHp = 100;
        }
    }
}
