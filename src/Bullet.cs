/*
 * Moves a bullet in a straight line at constant speed and each frame casts a ray over the distance
 * just travelled, so a fast bullet cannot skip past a thin collider between frames. The first hit
 * stops it: it pushes any rigidbody, spawns a matching impact effect and then deals damage by
 * target kind, to networked players when fired by AI, to multiplayer bots over RPC with kill and
 * score properties, to single-player AI directly, to other objects by message, or to the
 * single-player player when there is no room. A bullet that hits nothing removes itself after life
 * seconds.
 */
using UnityEngine;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using DalvoMex.Utilities.Unity.Singleton;

public class Bullet : MonoBehaviour
{
    public GameObject shooter;
    /// <summary>
    /// Units per second; at 500 and 60 frames per second each frame's ray is about 8.3 units long.
    /// </summary>
    public int speed = 500;
    public float life = 3;
    public int damage = 20;
    public int impactForce = 10;
    public bool impactHoles = true;

    public bool firedByAi;
    public int aiHeadshotDamage;
    public int aiDamage;

    public int damageIfFiredByAI = 10;
    [HideInInspector]
    public bool doDamage;
    Vector3 velocity;

    Vector3 newPos;
    Vector3 oldPos;

    /// <summary>
    /// Set on the first hit so later frames do nothing while the object waits to be destroyed.
    /// </summary>
    bool hasHit;

    public List<GameObject> impactObjects = new List<GameObject>();

    // Use this for initialization
    void Start()
    {
        newPos = transform.position;
        oldPos = newPos;
        // The direction is fixed from the bullet's facing at Start; turning the transform later
        // does not steer it.
        velocity = speed * transform.forward;
        Destroy(gameObject, life);
    }

    public AudioClip HitSound;
    // Update is called once per frame
    void Update()
    {
        if (hasHit)
            return;

        newPos += velocity * Time.deltaTime;

        var diff = newPos - oldPos;
        var dist = diff.magnitude;

        RaycastHit hit;
        // The dist > 0 check skips the ray when no time passed, such as a frame with zero
        // deltaTime.
        if (dist > 0 && Physics.Raycast(oldPos, diff, out hit, dist))
        {
            // Snapping to the hit point leaves the bullet resting at the impact once the position
            // is written at the end of Update.
            newPos = hit.point;
            hasHit = true;
            var orientation = Quaternion.FromToRotation(Vector3.up, hit.normal);

            if (hit.rigidbody)
            {
                hit.rigidbody.AddForce(transform.forward * impactForce, ForceMode.Impulse);
            }
            if (impactHoles)
            {
                // An impact prefab spawns when its name equals the hit object's tag, so prefabs
                // must be named after tags; every matching entry spawns one.
                for (int i = 0; i < impactObjects.Count; i++)
                {
                    if (hit.transform.tag == impactObjects[i].name)
                    {
                        Instantiate(impactObjects[i], hit.point, orientation);
                    }
                }
            }
            // Destroy only takes effect at the end of the frame, so the damage handling below
            // still runs for this hit.
            Destroy(gameObject);


            //Multiplayer---------------
            if (hit.collider.GetComponentInParent<PlayerNetworkController>() != null)
            {
                //hit player
                if (hit.collider.CompareTag("Capsule") && firedByAi)
                {
                    // Predicts whether the flat 10 damage takes the player below zero: at 8 HP the
                    // result is -2 and Team2Score rises, while at exactly 10 HP the result is 0
                    // and no score is added.
                    if (hit.transform.root.GetComponent<PlayerDamage>().currentHp - 10 < 0)
                    {
                        if ((string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                        {
                            // Read, incremented and written back as a room property so all clients
                            // see the new score.
                            int curScore = (int)PhotonNetwork.room.customProperties["Team2Score"];
                            curScore++;
                            Hashtable props;
                            props = new Hashtable()
                                {
                                 { "Team2Score", curScore
                                 }
                            };

                            PhotonNetwork.room.SetCustomProperties(props);
                        }
                    }

                    // A flat 10 in this branch, independent of damage and damageIfFiredByAI.
                    hit.transform.root.GetComponent<PlayerDamage>().ICEDoDamage(10);
                }
                else if (hit.transform.root.gameObject == RoomMultiplayerMenu.instance.Player && firedByAi == false)
                {
                    // we hit our self
                    // we will not do damage
                    return;
                }

                Audio.instance.PlaySound(HitSound, 1, hit.point);

                // The return also skips the SpawnProtection notice and the delayed Destroy further
                // down, leaving removal to the earlier Destroy.
                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "Survival" || (string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                {
                    //dm will be the only mode where a singleplayer bullet can damage a mutiplayer player
                    //all other modes are disabled
                    return;
                }

            }
            //---------------------------------------

            //do damage
            //for single player
            if (hit.transform.tag != "Player" && doDamage)
            {
                // Bots are checked before single-player AI and before the message fallback, so a
                // bot root never receives the ApplyDamage message from this bullet.
                if (hit.transform.root.GetComponent<MultiplayerAi>())
                {
                    //hit or a multiplayer bot
                    var ai = hit.transform.root.GetComponent<MultiplayerAi>();
                    // A bot with no target turns on the shooter; a bot already attacking keeps its
                    // target.
                    if (!ai.objectToAttack)
                    {
                        ai.objectToAttack = shooter;
                        ai.state = AiStates.Attack;
                    }

                    // A collider named "Bone.003" takes aiHeadshotDamage; any other part of the
                    // bot takes aiDamage.
                    if (hit.transform.gameObject.name == "Bone.003")
                    {
                        // A bot already at zero health gets no damage or rewards.
                        if (ai.health > 0)
                        {
                            // The kill is predicted from local health: with 30 health and 40
                            // damage the result is -10, so this shot pays the kill rewards; a
                            // result of exactly 0 counts as a kill too.
                            if (ai.health - aiHeadshotDamage <= 0)
                            {
                                // AllBuffered sends the call to every client and keeps it for
                                // players who join later.
                                hit.transform.gameObject.transform.root.gameObject.GetPhotonView().RPC("ApplyDamage", PhotonTargets.AllBuffered, aiHeadshotDamage);
                                IngameInterface.instance.headshot = true;

                                IngameInterface.instance.upgradePoints += ai.killHeadshotMoneyReward;
                                GameResources.instance.GetExp(ai.killHeadshotXpReward);

                                // The count goes into the local property table at once and is then
                                // sent with SetCustomProperties so other clients receive it.
                                int kills = (int)PhotonNetwork.player.customProperties["Kills"];
                                kills++;
                                PhotonNetwork.player.customProperties["Kills"] = kills;
                                Hashtable props;
                                props = new Hashtable()
                                    {
                                     { "Kills", kills
                                     }
                                };

                                PhotonNetwork.player.SetCustomProperties(props);

                                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                                {
                                    int curScore = (int)PhotonNetwork.room.customProperties["Team1Score"];
                                    curScore++;
                                    props = new Hashtable()
                                    {
                                     { "Team1Score", curScore
                                     }
                                    };


                                    PhotonNetwork.room.SetCustomProperties(props);
                                }
                            }
                            else
                            {
                                hit.transform.gameObject.transform.root.gameObject.GetPhotonView().RPC("ApplyDamage", PhotonTargets.AllBuffered, aiHeadshotDamage);
                                // A hit that does not kill adds the damage dealt to the points,
                                // such as 25 for aiHeadshotDamage 25, and refreshes the label
                                // directly.
                                IngameInterface.instance._upgradePoints += aiHeadshotDamage;
                                IngameInterface.instance.upgradePointsText.text = ("Upgrade points: " + IngameInterface.instance._upgradePoints.ToString());
                            }
                        }
                    }
                    else
                    {
                        if (ai.health > 0)
                        {
                            // Same prediction as for headshots, with aiDamage and the bot's
                            // body-kill rewards.
                            if (ai.health - aiDamage <= 0)
                            {
                                hit.transform.gameObject.transform.root.gameObject.GetPhotonView().RPC("ApplyDamage", PhotonTargets.AllBuffered, aiDamage);
                                IngameInterface.instance.upgradePoints += ai.killMoneyReward;
                                GameResources.instance.GetExp(ai.killXpReward);

                                int kills = (int)PhotonNetwork.player.customProperties["Kills"];
                                kills++;
                                PhotonNetwork.player.customProperties["Kills"] = kills;
                                Hashtable props;
                                props = new Hashtable()
                                    {
                                     { "Kills", kills
                                     }
                                };

                                PhotonNetwork.player.SetCustomProperties(props);

                                if ((string)PhotonNetwork.room.customProperties["GameMode"] == "YouVsBots")
                                {
                                    int curScore = (int)PhotonNetwork.room.customProperties["Team1Score"];
                                    curScore++;
                                    props = new Hashtable()
                                    {
                                     { "Team1Score", curScore
                                     }
                                    };


                                    PhotonNetwork.room.SetCustomProperties(props);
                                }

                            }
                            else
                            {
                                hit.transform.gameObject.transform.root.gameObject.GetPhotonView().RPC("ApplyDamage", PhotonTargets.AllBuffered, aiDamage);
                                IngameInterface.instance._upgradePoints += aiDamage;
                                IngameInterface.instance.upgradePointsText.text = ("Upgrade points: " + IngameInterface.instance._upgradePoints.ToString());
                                if (RoomMultiplayerMenu.instance.Player != null)
                                {
                                    // Only non-lethal body hits on a bot set this on the local
                                    // player's PlayerDamage.
                                    RoomMultiplayerMenu.instance.Player.GetComponent<PlayerDamage>().fadeValueC = 2;
                                }
                            }
                        }
                    }
                }
                else if (hit.transform.root.GetComponent<AI>())
                {
                    // Single-player AI is damaged directly, with the same headshot and kill split
                    // but no network call.
                    AI ai = hit.transform.root.GetComponent<AI>();
                    if (hit.transform.gameObject.name == "Bone.003")
                    {
                        if (ai.health - aiHeadshotDamage <= 0)
                        {
                            ai.ApplyDamage(aiHeadshotDamage);
                            SinglePlayerGameManager.Instance.headshot = true;
                            SinglePlayerGameManager.Instance.upgradePoints += ai.HeadshotReward;
                            // A killed AI leaves the spawner's alive list.
                            AiSpawner.Instance.aiAlive.Remove(hit.transform.root.gameObject);
                        }
                        else
                        {
                            ai.ApplyDamage(aiHeadshotDamage);
                            ai.React();
                            SinglePlayerGameManager.Instance._upgradePoints += aiHeadshotDamage;
                        }
                    }
                    else
                    {
                        if (ai.health - aiDamage <= 0)
                        {
                            ai.ApplyDamage(aiDamage);
                            SinglePlayerGameManager.Instance.upgradePoints += ai.KillReward;
                            AiSpawner.Instance.aiAlive.Remove(hit.transform.root.gameObject);
                        }
                        else
                        {
                            ai.ApplyDamage(aiDamage);
                            ai.React();
                            SinglePlayerGameManager.Instance._upgradePoints += aiDamage;
                        }
                    }

                }
                else //hit a wall maybe
                {
                    // Anything else gets the damage value as an ApplyDamage message sent up its
                    // parents; DontRequireReceiver keeps objects without a handler from raising an
                    // error.
                    hit.transform.SendMessageUpwards("ApplyDamage", damage, SendMessageOptions.DontRequireReceiver);
                }
            }
            else if(hit.transform.root.tag == "Player" && PhotonNetwork.room == null)
            {
                //fired by ai hit player
                hit.transform.root.GetComponent<SinglePlayerDamage>().DoDamage(damageIfFiredByAI);
            }
            // Reached by every hit that did not return earlier, whichever damage branch ran.
            if (hit.collider.GetComponent<SpawnProtection>() != null)
            {
                hit.collider.GetComponent<SpawnProtection>().GetHit();
            }
            Destroy(gameObject, 1);
        }



        // Each frame's ray starts where the previous one ended, so the path is covered without
        // gaps.
        oldPos = newPos;
        transform.position = newPos;
    }
}
