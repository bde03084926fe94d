/*
 * Applies an explosion's damage and push once, from Start running as a coroutine after spawning.
 * Each collider inside the radius gets damage that falls off linearly from full at the centre to
 * none at the edge; a local copy (isRemote false) damages bots, single-player AI and other players
 * or objects, while a remote copy damages only roots with PlayerDamage or SinglePlayerDamage. A
 * second overlap pass pushes rigidbodies, then the particle system plays for half a second and the
 * object is destroyed explosionTimeout seconds later.
 */
using UnityEngine;
using System.Collections;

public class ExplosionDamage : MonoBehaviour
{
    GameObject player1;

    public float explosionRadius = 5f;
    public float explosionPower = 10f;
    public float explosionDamage = 100f;
    public float explosionTimeout = 2f;

    /// <summary>
    /// Projectile.Kill sets this right after Instantiate, before Start runs, so the damage pass
    /// sees the spawner's value.
    /// </summary>
    public bool isRemote;
    IEnumerator Start()
    {
        Vector3 explosionPosition = transform.position;
        Collider[] colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
        foreach (Collider hit in colliders)
        {
            //find a hit ai or a player
            Vector3 closestPoint = hit.ClosestPointOnBounds(explosionPosition);
            // Measured to the nearest point of the collider's bounds; a centre inside the bounds
            // gives distance 0 and full damage.
            float distance = Vector3.Distance(closestPoint, explosionPosition);
            // With radius 5 and damage 100, an edge 2 units away gives 1 - 0.4 = 0.6, so 60
            // damage; at 5 units or more the clamp gives 0.
            float damagePercent = 1.0f - Mathf.Clamp01(distance / explosionRadius);
            damagePercent *= explosionDamage;

            if (!isRemote)
            {
                // Each collider is handled on its own, so a target with several colliders in range
                // is damaged once per collider.
                if (hit.transform.root.GetComponent<MultiplayerAi>())
                {
                    var ai = hit.transform.root.GetComponent<MultiplayerAi>();
                    if (ai.health > 0)
                    {
                        // The cast truncates, so 59.9 becomes 59, and the kill is predicted from
                        // local health before the RPC applies it.
                        if (ai.health - (int)damagePercent <= 0)
                        {
                            hit.transform.gameObject.transform.root.gameObject.GetPhotonView().RPC("ApplyDamage", PhotonTargets.AllBuffered, (int)damagePercent);
                            IngameInterface.instance.upgradePoints += ai.killMoneyReward;
                            GameResources.instance.GetExp(ai.killXpReward);
                            int kills = (int)PhotonNetwork.player.customProperties["Kills"];
                            kills++;
                            // A kill by explosion also counts on the local account, besides the
                            // synced Kills property.
                            Authentication.instance.MyAccount.kills++;
                            PhotonNetwork.player.customProperties["Kills"] = kills;
                            ExitGames.Client.Photon.Hashtable props;
                            props = new ExitGames.Client.Photon.Hashtable()
                            {
                                { "Kills", kills
                                }
                            };
                            PhotonNetwork.player.SetCustomProperties(props);
                        }
                        else
                        {
                            hit.transform.gameObject.transform.root.gameObject.GetPhotonView().RPC("ApplyDamage", PhotonTargets.AllBuffered, (int)damagePercent);
                            IngameInterface.instance._upgradePoints += (int)damagePercent;
                        }
                    }
                }
                else if (hit.transform.root.GetComponent<AI>())
                {
                    AI ai = hit.transform.root.GetComponent<AI>();
                    // Dead AI (or a second collider of one just killed) are skipped, as bots are.
                    if (ai.health <= 0)
                        continue;
                    if (ai.health - (int)damagePercent <= 0)
                    {
                        ai.ApplyDamage((int)damagePercent);
                        SinglePlayerGameManager.Instance.upgradePoints += ai.KillReward;
                        AiSpawner.Instance.aiAlive.Remove(hit.transform.root.gameObject);
                    }
                    else
                    {
                        ai.ApplyDamage((int)damagePercent);
                        SinglePlayerGameManager.Instance._upgradePoints += (int)damagePercent;
                    }
                }
                else if (hit.transform.root.gameObject != RoomMultiplayerMenu.instance.Player)
                {
                    // The local player's own root was excluded just above, so the local copy never
                    // damages its thrower.
                    if (hit.transform.root.GetComponent<PlayerNetworkController>())
                    {
                        // Another networked player is hurt only in DM mode or when on a different
                        // team from the local player.
                        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "DM"
                            || hit.transform.root.GetComponent<PlayerNetworkController>().playerTeam != RoomMultiplayerMenu.instance.Player.GetComponent<PlayerNetworkController>().playerTeam)
                        {
                            hit.SendMessageUpwards("ApplyDamage", damagePercent, SendMessageOptions.DontRequireReceiver);
                        }
                    }
                    else
                    {
                        // Non-player objects get the float damage, not the truncated value.
                        hit.SendMessageUpwards("ApplyDamage", damagePercent, SendMessageOptions.DontRequireReceiver);
                    }
                }
            }
            else //remote
            {
                // PlayerDamage is checked first, and continue moves on to the next collider after
                // a match.
                if (hit.transform.root.GetComponent<PlayerDamage>())
                {
                    hit.transform.root.GetComponent<PlayerDamage>().ICEDoDamage((int)damagePercent);
                    continue;
                }
                if (hit.transform.root.GetComponent<SinglePlayerDamage>())
                {
                    hit.transform.root.GetComponent<SinglePlayerDamage>().DoDamage((int)damagePercent);
                    continue;
                }

            }
        }


        // Forces come from a fresh query after the damage pass; the upward modifier of 3 lifts
        // objects as they are pushed away.
        colliders = Physics.OverlapSphere(explosionPosition, explosionRadius);
        foreach (Collider hit in colliders)
        {
            if (hit.GetComponent<Rigidbody>())
                hit.GetComponent<Rigidbody>().AddExplosionForce(explosionPower, explosionPosition, explosionRadius, 3.0f);
        }

        if (GetComponent<ParticleSystem>())
        {
            GetComponent<ParticleSystem>().Play();
            // The emitter stops after half a second, and the destroy countdown starts only after
            // this wait.
            yield return new WaitForSeconds(0.5f);
            GetComponent<ParticleSystem>().Stop();
        }

        Destroy(gameObject, explosionTimeout);
    }
}
