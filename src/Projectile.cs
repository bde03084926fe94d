using UnityEngine;

/// <summary>
/// A Rigidbody is required because FixedUpdate reads its velocity or adds force every physics step.
/// </summary>
[RequireComponent(typeof(Rigidbody))]
public class Projectile : MonoBehaviour
{
    //This script can be put on almost any weapon
    public bool isRemote = true;

    //This is the effect that will spawn when the projectile is destroyed (usually an explosion)
    public GameObject explosion;

    //The time the projectile should destroy itself if it hasn't already (automatically destroys after 3 seconds)
    public float timeOut = 3f;

    //This is if you want it to apply projectile force on start or not (Don't use it unless you know what you are doing,
    //This is only for gimmicky things like traps or sticky bombs)
    public bool ApplyProjectileForceOnStart;

    //Can be set to a delay to allow for an animation or a delay before destroying gameObject so trails and such can sit around
    public float destroyDelay;

    //Spawns when the projectile is destroyed and then removes them shortly after (good for replacing complex materials with simpler materials to
    //allow particle effects and such to stay around after projectile is destroyed and spin around etc).
    //This isn't needed for simple materials, only for complex ones that are really affected by lighting
    public GameObject[] objectsToDestroy;

    private ContactPoint contact;

    private Quaternion rotation;

    // Use this for initialization
    void Start()
    {
        // With destroyDelay set, only this timer calls Kill, collisions do not end the projectile,
        // and timeOut is ignored.
        if (destroyDelay > 0)
            Invoke("Kill", destroyDelay);
        else
            Invoke("Kill", timeOut);
    }

    void FixedUpdate()
    {
        if (!ApplyProjectileForceOnStart)
        {
            // Keeps the projectile facing its direction of travel.
            transform.rotation = Quaternion.LookRotation(gameObject.GetComponent<Rigidbody>().velocity);
        }
        else
        {
            // This impulse is added on every physics step while the flag is set, not only once,
            // for example 5 per step at 50 steps a second.
            gameObject.GetComponent<Rigidbody>().AddForce(transform.forward * 5, ForceMode.Impulse);
        }
    }

    void OnCollisionEnter(Collision collision)
    {
        // Only the first contact sets the explosion's orientation. If the timer fires before any
        // collision, rotation stays the identity.
        contact = collision.contacts[0];
        rotation = Quaternion.FromToRotation(Vector3.up, contact.normal);

        if (destroyDelay > 0)
            return;

        Kill();
    }

    void Kill()
    {
        GameObject exp = Instantiate(explosion, transform.position, rotation);
        // The explosion inherits isRemote so that only one copy awards kills. The explosion prefab
        // must carry ExplosionDamage.
        exp.GetComponent<ExplosionDamage>().isRemote = isRemote;
        //This safely stops the trail so it doesn't persist in the air when the rocket is destroyed
        var trail = GetComponentInChildren<ParticleSystem>();
        if (trail)
            trail.Stop();
        // Children are detached first so trails outlive the projectile.
        transform.DetachChildren();
        if (gameObject.GetPhotonView())
        {
            // Only the owner destroys a networked projectile for everyone. Other copies still spawn
            // their own local explosion and then remove themselves here.
            if (gameObject.GetPhotonView().isMine)
            {
                PhotonNetwork.Destroy(gameObject);
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else
        {
            Destroy(gameObject);
        }
        // Destroy unneeded materials
        if (objectsToDestroy.Length > 0)
        {
            for (int i = 0; i < objectsToDestroy.Length; i++)
            {
                Destroy(objectsToDestroy[i]);
            }
        }
    }
}
