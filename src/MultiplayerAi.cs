/*
 * Networked bot run by the master client. With no target it takes the nearest PlayerDamage, steers
 * a NavMeshAgent there, and attacks once it is within stopping distance and off cooldown, either
 * through WeaponSync or with direct melee damage. ApplyDamage, an RPC, lowers health on every
 * client that receives it. The hit that takes health to zero or below unregisters the bot from the
 * wave and spectator managers, and on the master it swaps the bot for a networked ragdoll.
 */
using UnityEngine;

public enum AiStates
{
    Idle,
    Attack,
}

public class MultiplayerAi : Photon.MonoBehaviour
{
    public int health = 100;
    public int damage = 10;
    public bool usesGuns;
    public float attackRate = 1;
    public GameObject ragdoll;
    public GameObject objectToAttack;
    public AiStates state;
    public int killMoneyReward = 100;
    public int killXpReward = 1;
    public int killHeadshotMoneyReward = 130;
    public int killHeadshotXpReward = 1;
    UnityEngine.AI.NavMeshAgent navMeshAgent;
    /// <summary>
    /// Time.time before which no new attack starts. With attackRate 1, an attack at 5.0 allows the
    /// next one at 6.0.
    /// </summary>
    float nextAttack;

    void Awake()
    {
        navMeshAgent = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
    }

    // Only the master drives bots: chase the target, else the nearest player, and attack within stopping distance.
    void Update()
    {
        if (!PhotonNetwork.isMasterClient || health <= 0)
            return;
        // A target is only searched for when objectToAttack is null or destroyed, so a chosen
        // player stays the target until their object is gone.
        if (!objectToAttack)
        {
            state = AiStates.Idle;
            foreach (PlayerDamage p in FindObjectsOfType<PlayerDamage>())
            {
                // The first player found is always taken. A later one replaces it only when
                // strictly closer, so of two players both at 5 m, the first stays.
                if (!objectToAttack || Vector3.Distance(p.transform.position, transform.position) < Vector3.Distance(objectToAttack.transform.position, transform.position))
                    objectToAttack = p.gameObject;
            }
            if (!objectToAttack)
                return;
            state = AiStates.Attack;
        }
        Vector3 target = objectToAttack.transform.position;
        navMeshAgent.SetDestination(target);
        // Both a position inside stoppingDistance and an expired cooldown are needed; otherwise
        // the agent only keeps moving toward the target.
        if (Vector3.Distance(transform.position, target) > navMeshAgent.stoppingDistance || Time.time < nextAttack)
            return;
        nextAttack = Time.time + attackRate;
        transform.LookAt(target);
        // Gun bots spawn a bullet through WeaponSync with doDamage false. Melee bots deal damage
        // through ICEDoDamage, which reaches every client as a Hurt RPC.
        if (usesGuns)
            GetComponentInChildren<WeaponSync>().Fire(false);
        else
            objectToAttack.GetComponent<PlayerDamage>().ICEDoDamage(damage);
    }

    [PunRPC]
    public void ApplyDamage(int dmg)
    {
        // Dead bots ignore further hits, so the unregistering below runs at most once per client.
        if (health <= 0)
            return;
        health -= dmg;
        if (health > 0)
            return;
        // This runs on every client that receives the RPC, before the master check, so each
        // client's manager lists drop the bot.
        MultiplayerWaveManager.instance.aiAlive.Remove(gameObject);
        WaveZombieSpectatorManager.instance.ZombieDied(gameObject);
        if (!PhotonNetwork.isMasterClient)
            return;
        // PUN loads the ragdoll prefab from Resources by name, so the ragdoll prefab must sit
        // there under the same name.
        GameObject go = PhotonNetwork.Instantiate(ragdoll.name, transform.position, transform.rotation, 0);
        // The texture index is sent buffered to all, so players who join later also see the
        // ragdoll with the bot's texture.
        if (GetComponent<randomTexture>())
            go.GetPhotonView().RPC("applyNewTexture", PhotonTargets.AllBuffered, GetComponent<randomTexture>().activeTexture);
        PhotonNetwork.Destroy(gameObject);
    }
}
