/*
 * Drives Survival-mode zombie waves over Photon: the master client spawns and counts AI, and other
 * clients follow through buffered RPCs. Awake disables the component outside Survival, backs up
 * the configured waves and points each wave at waveSpawnPoints; WaitForTimeSync waits for network
 * time, then the master sends init to start the first countdown. Update shows the countdown,
 * starts a wave once timeBetweenWaves rounded seconds have passed since lastTimeWaveEnded, and on
 * the master spawns one AI per frame from zombieWaves[0]. When that wave has nothing left to spawn
 * and nothing alive, the master removes it and sends SetCurrentWave, or GameOver when none remain.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class MultiplayerWaveManager : Photon.PunBehaviour
{
    public List<Transform> waveSpawnPoints;
    public AudioClip WaveMultiplayerWinSound;

    public static MultiplayerWaveManager instance;

    public int timeBetweenWaves;
    public Text timeBetweenWavesCountdownText;
    public Text waveMessagePopupText;

    /// <summary>
    /// Filled by the master with each AI it instantiates; its count against the cap limits spawning
    /// and, together with zombieWaves[0], decides when a wave ends.
    /// </summary>
    public List<GameObject> aiAlive;
    public List<Wave> zombieWaves;
    /// <summary>
    /// Copies made in Awake with their own spawn point lists, from which Reset rebuilds
    /// zombieWaves.
    /// </summary>
    public List<Wave> BackUpListZombie = new List<Wave>();

    public AudioClip startWaveSound;
    public AudioClip endWaveSound;
    int aiSpawned;

    [HideInInspector]
    public double lastTimeWaveEnded;
    /// <summary>
    /// 1-based wave number; on the master zombieWaves[0] is this wave, elsewhere
    /// zombieWaves[currentWave - 1].
    /// </summary>
    int currentWave = 1;

    int aiRemaining;

    public Text currentWaveText;
    public Text aiRemainingText;
    public Text survivorsAliveText;
    public Text spectatorsText;

    public Text killsText;

    int maxAi = 1;

    public int maxAILimit = 25;

    bool firedOnce;

    float t;
    public GameObject popup;


    void Awake()
    {
        instance = this;

        if (PhotonNetwork.room != null)
        {
            if (PhotonNetwork.isMasterClient)
            {
                // Buffered via the server so players joining later also receive the host's
                // AI-per-player setting.
                photonView.RPC("SetMaxAi", PhotonTargets.AllBufferedViaServer, ConnectMenu.instance.maxAi);
            }
        }

        // Outside a room or in another mode the component stays disabled, so Update and the wave
        // flow never run.
        if (PhotonNetwork.room == null || PhotonNetwork.room.customProperties["GameMode"].ToString() != "Survival")
        {
            this.enabled = false;
            return;
        }

        foreach (Wave w in zombieWaves)
        {
            // Each wave's spawn points go into a new list before the next loop clears and refills
            // every wave's own list from waveSpawnPoints, so the backup keeps the per-wave points.
            List<Transform> sp = new List<Transform>();

            foreach (var a in w.spawnPoints)
            {
                sp.Add(a);
            }

            BackUpListZombie.Add(new Wave(w.msg, w.Ai, w.sound, sp));
        }

        foreach (Wave w in zombieWaves)
        {
            w.spawnPoints.Clear();

            foreach (Transform a in waveSpawnPoints)
            {
                w.spawnPoints.Add(a);
            }
        }

        StartCoroutine(WaitForTimeSync());
    }

    [PunRPC]
    public void SetMaxAi(int max)
    {
        maxAi = max;
        ConnectMenu.instance.maxAi = max;
    }

    IEnumerator WaitForTimeSync()
    {
        // PhotonNetwork.time reads 0 until the server time is known, so this polls once per second
        // until it is set.
        while (Math.Round(PhotonNetwork.time) == 0)
        {
            yield return new WaitForSeconds(1);
        }

        if (PhotonNetwork.room.customProperties["GameMode"].ToString() != "Survival")
        {
            this.enabled = false;
            yield break;
        }

        GameResources.instance.CursorLocked = false;

        if (PhotonNetwork.isMasterClient)
        {
            // Buffered so late joiners get the same start time; the rounded value keeps the
            // countdown in whole seconds.
            gameObject.GetPhotonView().RPC("init", PhotonTargets.AllBuffered, Math.Round(PhotonNetwork.time));
        }
    }

    public void Reset()
    {
        // Rebuilds zombieWaves from the backup with fresh spawn lists taken from the backup waves
        // rather than waveSpawnPoints, then restarts every client at wave 1 through init.
        zombieWaves.Clear();

        foreach (Wave w in BackUpListZombie)
        {
            List<Transform> sp = new List<Transform>();

            foreach (var a in w.spawnPoints)
            {
                sp.Add(a);
            }

            zombieWaves.Add(new Wave(w.msg, w.Ai, w.sound, sp));
        }

        aiSpawned = 0;
        gameObject.GetPhotonView().RPC("init", PhotonTargets.AllBuffered, Math.Round(PhotonNetwork.time));
    }

    [PunRPC]
    void init(double t)
    {
        currentWave = 1;
        lastTimeWaveEnded = t;
    }

    [PunRPC]
    void Respawn()
    {
        // Spawns the local player into team_1 only if it has none, so players still alive keep
        // their state when a wave ends.
        if (!RoomMultiplayerMenu.instance.Player)
        {
            RoomMultiplayerMenu.instance.SpawnPlayer(RoomMultiplayerMenu.instance.team_1.teamName);
            RoomMultiplayerMenu.instance.gameObject.SendMessage("PlayerJoinedTeam",
                RoomMultiplayerMenu.instance.team_1.teamName, SendMessageOptions.DontRequireReceiver);
        }
    }

    [PunRPC]
    void SetCurrentWave(int i, double time)
    {
        // Sets the new wave and restarts the countdown from the given time; stopping the
        // AudioSource ends the previous wave's music.
        currentWave = i;
        lastTimeWaveEnded = time;
        GetComponent<AudioSource>().Stop();
    }

    [PunRPC]
    void GameOver()
    {
        GetComponent<AudioSource>().Stop();

        RoomMultiplayerMenu.instance.roundEnded = true;
        // As GameOverRMM does: Restart empties the survivors' list, which must not read as everyone dead.
        WaveHumanSpectatorManager.instance.happendAtleastOnce = false;
        Audio.instance.PlaySound(WaveMultiplayerWinSound, 1, transform.position);
        IngameInterface.instance.WinScreen.SetActive(true);
        IngameInterface.instance.WinText.text = "Your Team Won!";
        IngameInterface.instance.WinMatch.SetActive(true);
        RoomMultiplayerMenu.instance.StartCoroutine(RoomMultiplayerMenu.instance.Restart(10));

        // Runs on each client that receives the RPC, so each player's own account records the win.
        Authentication.instance.MyAccount.gamesWon++;
    }

    [PunRPC]
    void SetAiRemaining(int i)
    {
        aiRemaining = i;
    }

    [PunRPC]
    void AiSpawned(int id)
    {
        WaveZombieSpectatorManager.instance.ZombieSpawned(id);
    }

    [PunRPC]
    void WaveStarted(int i)
    {
        // The master removes finished waves from zombieWaves, so its current wave is index 0.
        int index = PhotonNetwork.isMasterClient ? 0 : currentWave - 1;
        // Guards the index for clients whose list is shorter than the wave number.
        if (zombieWaves.Count > index)
        {
            GetComponent<AudioSource>().clip = zombieWaves[index].sound;
            GetComponent<AudioSource>().Play();
        }
    }

    void Update()
    {
        // Refreshed on all clients every frame, before the time and mode checks; it reads the
        // local player's Kills custom property.
        survivorsAliveText.text = "Survivors alive: " + WaveHumanSpectatorManager.instance.players.Count;

        killsText.text = "Kills: " + PhotonNetwork.player.customProperties["Kills"].ToString();

        if (Math.Round(PhotonNetwork.time) == 0)
            return;

        if (PhotonNetwork.room.customProperties["GameMode"].ToString() != "Survival")
            return;

        // Times are rounded to whole seconds. The wave-start branch matches only while the elapsed
        // second equals timeBetweenWaves; firedOnce lets it run once within that second.
        if (Math.Round(PhotonNetwork.time - lastTimeWaveEnded) < timeBetweenWaves)
        {
            timeBetweenWavesCountdownText.gameObject.SetActive(true);
            // Example: with timeBetweenWaves 10 and lastTimeWaveEnded 100, at time 104.2 the
            // elapsed time rounds to 4 and the text reads 6 seconds; between 109.6 and 110.4 it
            // rounds to 10 and the start branch runs; from 111 it rounds to 11 and firedOnce is
            // cleared for the next wave.
            timeBetweenWavesCountdownText.text = "The next wave begins in " +
                                                 (timeBetweenWaves - Math.Round(PhotonNetwork.time - lastTimeWaveEnded)) +
                                                 " seconds.";

            if (PhotonNetwork.isMasterClient)
            {
                // The master's list keeps only the current and later waves, so the total is
                // currentWave plus the rest: on wave 2 with 4 entries left it shows 2/5.
                currentWaveText.text = "Wave#: " + currentWave + "/" + (currentWave + zombieWaves.Count - 1);
                // Returning here keeps the master from spawning AI or ending waves during the
                // countdown; other clients fall through to the display update at the end.
                return;
            }
        }
        else if (Math.Round(PhotonNetwork.time - lastTimeWaveEnded) == timeBetweenWaves && !firedOnce)
        {
            if (currentWave == 1)
            {
                if (PhotonNetwork.isMasterClient)
                {
                    // Only the first wave triggers a respawn here; later waves get theirs from the
                    // master when the previous wave ends.
                    gameObject.GetPhotonView().RPC("Respawn", PhotonTargets.All);
                }
            }

            timeBetweenWavesCountdownText.gameObject.SetActive(false);
            currentWaveText.text = "Wave#: " + currentWave + "/" + (currentWave + zombieWaves.Count - 1);
            
            waveMessagePopupText.gameObject.SetActive(true);

            if (PhotonNetwork.isMasterClient)
            {
                waveMessagePopupText.text = zombieWaves[0].msg;
            }
            else
            {
                waveMessagePopupText.text = zombieWaves[currentWave - 1].msg;
            }

            StartCoroutine(WaitForSecondsRealtime(2, HideWavePopupMessage));

            if (PhotonNetwork.isMasterClient)
            {
                // Buffered via the server so every client, late joiners included, plays the wave's
                // music.
                gameObject.GetPhotonView().RPC("WaveStarted", PhotonTargets.AllBufferedViaServer, currentWave);

                // Example: an AI setting of 4 with 8 players gives 32, limited to 25.
                maxAi = ConnectMenu.instance.maxAi * PhotonNetwork.room.playerCount;

                if (maxAi > maxAILimit)
                {
                    maxAi = maxAILimit;
                }
            }

            if (!firedOnce)
            {
                Audio.instance.PlaySound(startWaveSound, 1, transform.position);
                // Keeps the rest of this rounded second from running the start branch again.
                firedOnce = true;
            }
        }
        else if (Math.Round(PhotonNetwork.time - lastTimeWaveEnded) > timeBetweenWaves)
        {
            firedOnce = false;
        }

        // Non-masters, and the master after the round ends, only display the values that the RPCs
        // deliver.
        if (PhotonNetwork.isMasterClient && !RoomMultiplayerMenu.instance.roundEnded)
        {
            // Spawns at most one AI per frame, and only while the alive count is below maxAi × the
            // player count, limited to maxAILimit.
            int aiCap = Math.Min(ConnectMenu.instance.maxAi * PhotonNetwork.room.playerCount, maxAILimit);
            if (aiAlive.Count != aiCap &&
                aiCap > aiAlive.Count)
            {
                // AI remaining is what the current wave still has to spawn plus what is alive:
                // entries with 3 and 2 left and 4 alive give 9. The RPC is sent only when that
                // total changes.
                int remaining = 0;

                foreach (WaveAi a in zombieWaves[0].Ai)
                {
                    remaining += (a.numberToSpawn);
                }

                if (remaining + aiAlive.Count != aiRemaining)
                {
                    aiRemainingText.text = "Ai remaining: " + (remaining + aiAlive.Count);
                    gameObject.GetPhotonView().RPC("SetAiRemaining", PhotonTargets.AllBuffered, remaining + aiAlive.Count);
                }

                // Ai entries are removed when their count reaches zero, so an empty list with
                // nothing alive means the wave is done.
                if (zombieWaves[0].Ai.Count + aiAlive.Count == 0)
                {
                    zombieWaves.RemoveAt(0);

                    if (zombieWaves.Count == 0)
                    {
                        gameObject.GetPhotonView().RPC("GameOver", PhotonTargets.AllBuffered);
                    }
                    else
                    {
                        // The next countdown starts from now, and players without a spawned
                        // character come back through Respawn.
                        gameObject.GetPhotonView().RPC("SetCurrentWave", PhotonTargets.AllBuffered, currentWave + 1,
                            Math.Round(PhotonNetwork.time));
                        gameObject.GetPhotonView().RPC("Respawn", PhotonTargets.AllViaServer);
                        Audio.instance.PlaySound(endWaveSound, 1, transform.position);
                    }
                }
                else if (zombieWaves[0].Ai.Count != 0)
                {
                    if (zombieWaves[0].spawnPoints.Count == 0)
                    {
                        foreach (var w in waveSpawnPoints)
                        {
                            zombieWaves[0].spawnPoints.Add(w);
                        }
                    }

                    // Used points are removed below and the list is refilled when it empties.
                    int sp = UnityEngine.Random.Range(0, zombieWaves[0].spawnPoints.Count);
                    // The AI type is picked with a System.Random seeded by the current
                    // millisecond, 0 to 999, and the spawn point separately with Unity's Random.
                    int aiIndex = new System.Random(DateTime.Now.Millisecond).Next(0, zombieWaves[0].Ai.Count);

                    // PUN instantiates by prefab name, so the prefab must be loadable under that
                    // name on every client.
                    var ai = PhotonNetwork.Instantiate(
                        zombieWaves[0].Ai[aiIndex].prefab.name,
                        zombieWaves[0].spawnPoints[sp].position,
                        Quaternion.identity,
                        0);

                    aiAlive.Add(ai);
                    aiSpawned++;
                    zombieWaves[0].Ai[aiIndex].numberToSpawn--;
                    // Each point is used once per pass; with 3 points, the fourth spawn in a wave
                    // refills the list from waveSpawnPoints.
                    zombieWaves[0].spawnPoints.RemoveAt(sp);

                    if (zombieWaves[0].Ai[aiIndex].numberToSpawn == 0)
                    {
                        // Dropping exhausted entries keeps the random index on entries that still
                        // have AI to spawn and lets the wave-end check see an empty list.
                        zombieWaves[0].Ai.RemoveAt(aiIndex);
                    }

                    // Buffered with the new view ID so spectator tracking on every client, late
                    // joiners included, learns about the zombie.
                    gameObject.GetPhotonView().RPC("AiSpawned", PhotonTargets.AllBuffered, ai.GetPhotonView().viewID);
                }
            }
        }
        else
        {
            aiRemainingText.text = "Ai remaining: " + aiRemaining;
            currentWaveText.text = "Wave#: " + currentWave + "/" + zombieWaves.Count;
        }
    }

    public override void OnMasterClientSwitched(PhotonPlayer newMasterClient)
    {
        if (WaveHumanSpectatorManager.instance)
        {
            // Runs only if other survivors remain. A non-master's list still holds the finished
            // waves, so the new master drops the currentWave - 1 finished ones to make
            // zombieWaves[0] the current wave as the master code expects: on wave 3 it removes 2.
            // It then restarts the current wave's countdown for everyone.
            if (WaveHumanSpectatorManager.instance.players.Count - 1 != 0)
            {
                popup.SetActive(true);
                if (PhotonNetwork.isMasterClient)
                {
                    for (int i = 0; i < currentWave - 1; i++)
                    {
                        zombieWaves.RemoveAt(0);
                    }

                    gameObject.GetPhotonView().RPC("SetCurrentWave", PhotonTargets.AllBuffered, currentWave,
                        Math.Round(PhotonNetwork.time));
                }
            }
        }
    }

    void HideWavePopupMessage()
    {
        waveMessagePopupText.gameObject.SetActive(false);
    }

    public static IEnumerator WaitForSecondsRealtime(float seconds, Action callback)
    {
        // Waits in whole realtime seconds, unaffected by Time.timeScale: 2 gives two one-second
        // waits, and a fractional 2.5 gives three.
        for (int i = 0; i < seconds; i++)
        {
            yield return new WaitForSecondsRealtime(1);
        }

        callback();
    }
}
