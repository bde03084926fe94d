/*
 * Runs single-player enemy spawning and win checks for four modes: collect objects, kill a target
 * count, survive a timer, and scripted waves. Awake turns the component off inside a Photon room
 * and copies the shared wave spawn points into every wave. SetGameMode then reads the string
 * options, lets Save values override them when a Save exists, sets the state and UI, and sets
 * initalized so that Update starts working. Each frame Update refreshes kills and the clock,
 * checks the mode's end condition through SinglePlayerGameManager.EndGame, and tops enemies up
 * toward maxAi. Non-wave modes start the SpawnZombie or SpawnHuman coroutines, while wave mode
 * spawns at most one enemy per frame from the head of the wave list.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using DalvoMex.Utilities.Unity.Singleton;

public class AiSpawner : Singleton<AiSpawner> {

    /// <summary>
    /// Each value matches one case of SetGameMode, though the mode strings it accepts differ, such
    /// as "SpFind Object" for SpFindObject.
    /// </summary>
    public enum AiSpawnerStates
    {
        SpFindObject,
        SpKillANumberOfZombies,
        SpTime,
        SpWave
    }

    //Variables to cache
    List<UnityEngine.Transform> spawnPoints;

    /// <summary>
    /// Only SetGameMode assigns this. Until then it holds SpFindObject, the first value, but Update
    /// returns early before initalized is set.
    /// </summary>
    AiSpawnerStates _state; //Don't change this bitch
    public AiSpawnerStates state
    {
        get { return _state; }
    }

    /// <summary>
    /// When there is no SinglePlayerGameManager, Update recomputes this every frame as aiSpawned -
    /// aiAlive.Count, clamped at 0. Otherwise it keeps the value given here or by Save.
    /// </summary>
    public int kills = 0;
    public Text killsText;

    //Find the object game mode variables
    public GameObject findObjectModeUI;
    /// <summary>
    /// Set in the Inspector; this class never writes to this text.
    /// </summary>
    public Text objectsRemainingText;

    //Time Game Mode variables
    public GameObject timeModeUI;

    //Kill a number of zombies variables
    public GameObject killNumberOfAiUI;
    /// <summary>
    /// Shows how many kills are left, set once in SetGameMode and again from Update whenever a
    /// spawn is started in kill mode.
    /// </summary>
    public Text killsToFinishText;

    //Wave variables
    public GameObject waveUI;
    public Text currentWaveText;
    public Text aiRemainingText;
    public Text waveMessagePopupText;
    public Text timeBetweenWavesCountdownText;
    /// <summary>
    /// Length in seconds of the countdown between waves, measured from lastTimeWaveEnded.
    /// </summary>
    public int timeBetweenWaves;
    public AudioClip startWaveSound;
    public AudioClip endWaveSound;
    /// <summary>
    /// Clock value, in seconds since DateTime.MinValue, when the last wave ended. It starts at
    /// refTime, so the first wave also waits timeBetweenWaves seconds.
    /// </summary>
    private double lastTimeWaveEnded;
    /// <summary>
    /// True while the one-second start window of a wave has already played its sound and popup.
    /// </summary>
    bool firedOnce = false;

    //After time game mode variables
    public int matchTimeInSeconds = 120;

    //GENERAL SPAWNER VARIABLES
    public int secondsInBetweenAiSpawn;
    /// <summary>
    /// Every mode spawns only while aiAlive.Count differs from this. A missing or unparsable option
    /// makes it 0.
    /// </summary>
    public int maxAi; //For human/zombie waves they are included as weapons/data that can be selected by a player
    public string enemyType; //For human/zombie waves they are included as weapons/data that can be selected by a player
    public int aiToKill;
    [HideInInspector]
    public double refTime;
    /// <summary>
    /// Seconds left in SpTime mode as of the last unpaused frame. It holds the countdown still
    /// while Time.timeScale is 0.
    /// </summary>
    double timeLeft;

    //Some ai which won't be diposed until end of lvl so we can count kills BTW belongs to all spawner modes
    public List<GameObject> aiAlive;

    /// <summary>
    /// Prefabs that SpawnZombie picks from at random; the list must not be empty.
    /// </summary>
    public List<GameObject> zombieAiPool;
   
    public List<GameObject> humanAiPool;

    //WAVE VARIABLES
    public int currentWave;
    /// <summary>
    /// Index 0 is the running wave. Cleared waves are removed from the front, so Count - 1 waves
    /// remain after the current one.
    /// </summary>
    public List<Wave> zombieWaves;
    public List<Wave> humanWaves;
    /// <summary>
    /// Rises on every instantiation in every mode. Kill counts are derived as aiSpawned minus the
    /// enemies still in aiAlive.
    /// </summary>
    public int aiSpawned;

    /// <summary>
    /// Also serves as the spawn list for the non-wave modes, through spawnPoints.
    /// </summary>
    public List<Transform> waveSpawnPoints;

    /// <summary>
    /// Gates Update until SetGameMode has finished.
    /// </summary>
    bool initalized = false;

    /// <summary>
    /// Awake needs SinglePlayerGameManager.Instance to exist already when it runs outside a room.
    /// </summary>
    public void Awake()
    {
        // In a multiplayer room the component turns itself off, so Update never runs and the wave
        // setup below is skipped.
        if (PhotonNetwork.room != null)
        {
            enabled = false;
            return;
        }

        // Every wave gets every shared point. Each wave's list then shrinks as it uses those
        // points.
        foreach (Wave wave in zombieWaves)
            foreach (Transform transform in waveSpawnPoints)
                wave.spawnPoints.Add(transform);

        foreach (Wave wave in humanWaves)
            foreach (Transform transform in waveSpawnPoints)
                wave.spawnPoints.Add(transform);

        SinglePlayerGameManager.Instance.timeText.SetActive(true);
    }

    /// <summary>
    /// Must be called once before Update does anything. An unknown gameMode string leaves the state
    /// unchanged but still sets initalized.
    /// </summary>
    public void SetGameMode(string gameMode, Dictionary<string, string> options)
    {
        if(Save.Instance != null)
        {
            // For example, a clock of 1,000,000 s with spanTime 90 gives refTime 999,910, so the
            // elapsed clock starts at 01:30.
            refTime = Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds);
            refTime = refTime - Save.Instance.spanTime;
        }
        else
            refTime = Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds);

        switch (gameMode)
        {
            case "SpFind Object":
                //Find the object mode:

                string maxAiOption;

                // A missing key leaves the string null, and int.TryParse then fails and writes 0.
                options.TryGetValue("MaxAi", out maxAiOption);
                int.TryParse(maxAiOption, out this.maxAi);

                string humansOrZombiesKind;
                options.TryGetValue("EnemyType", out humansOrZombiesKind);
                enemyType = humansOrZombiesKind;

                _state = AiSpawnerStates.SpFindObject;
                break;
            case "SpKill a number of zombies":
                //Kill a number of zombies game mode:

                string maxAi;
                options.TryGetValue("MaxAi", out maxAi);
                int.TryParse(maxAi, out this.maxAi);

                string humansOrZombiesKind2;
                options.TryGetValue("EnemyType", out humansOrZombiesKind2);
                enemyType = humansOrZombiesKind2;

                string aiToKill2;
                options.TryGetValue("AiToKill", out aiToKill2);
                int.TryParse(aiToKill2, out this.aiToKill);

                // A save replaces the parsed target and makes aiSpawned equal aiToKill -
                // killRemain. With aiToKill 30 and killRemain 12, aiSpawned becomes 18 and the
                // text reads "Kill 12".
                if(Save.Instance != null)
                {
                    this.aiToKill = Save.Instance.aiToKill;
                    this.aiSpawned = this.aiToKill - Save.Instance.killRemain;
                }

                killNumberOfAiUI.SetActive(true);
                killsToFinishText.text = "Kill " + (this.aiToKill - this.aiSpawned) + " AI to finish this mission!";

                _state = AiSpawnerStates.SpKillANumberOfZombies;
                break;
            case "SpTime":

                string maxAi2;
                options.TryGetValue("MaxAi", out maxAi2);
                int.TryParse(maxAi2, out this.maxAi);

                string humansOrZombiesKind3;
                options.TryGetValue("EnemyType", out humansOrZombiesKind3);
                enemyType = humansOrZombiesKind3;

                //Survive for a given amount of time game mode
                string matchTime;
                options.TryGetValue("Match time", out matchTime);
                // A missing or bad "Match time" makes matchTimeInSeconds 0.
                int.TryParse(matchTime, out matchTimeInSeconds);

                if (Save.Instance != null)
                {
                    matchTimeInSeconds = Save.Instance.matchTimeInSeconds;
                    timeModeUI.SetActive(true);
                    // The minutes use integer division of the time left. A 300 s match with
                    // spanTime 130 leaves 170 s, which shows as 2 minutes.
                    timeModeUI.transform.GetChild(0).GetComponent<Text>().text = "Try to survive " + ((matchTimeInSeconds - (int)Save.Instance.spanTime) / 60) + " minutes";
                }
                else
                {
                    timeModeUI.SetActive(true);
                    timeModeUI.transform.GetChild(0).GetComponent<Text>().text = "Try to survive " + matchTimeInSeconds/60 + " minutes";
                }

                _state = AiSpawnerStates.SpTime;
                break;
            case "SpWave":

                string maxAi3;
                options.TryGetValue("MaxAi", out maxAi3);
                int.TryParse(maxAi3, out this.maxAi);

                string humansOrZombiesKind4;
                options.TryGetValue("EnemyType", out humansOrZombiesKind4);
                enemyType = humansOrZombiesKind4;

                // The first wave's countdown is measured from match start.
                lastTimeWaveEnded = refTime;


                //If only rejoining room do this:
                if(ConnectMenu.instance.isRoomRestarting)
                {
                    // On a rejoin, the waves already played are dropped from the front. Wave 3
                    // removes two entries. int.Parse throws if the key is missing or not a number.
                    int cWave = int.Parse(ConnectMenu.instance.lastSpMatchDetail["CurrentWave"]);
                    currentWave = cWave;

                    for (int i = 0; i < cWave - 1; i++)
                    {
                        if (enemyType == "Humans" || enemyType == "ImZombie")
                            humanWaves.RemoveAt(0);
                        else if (enemyType == "Zombies")
                            zombieWaves.RemoveAt(0);
                    }
                }
                
                
                if (Save.Instance != null)
                {
                    // The saved waves replace the current list and reuse its spawn point lists by
                    // index. The saved list must not be longer than the one it replaces.
                    this.currentWave = Save.Instance.currentWave;
                    if (enemyType == "Humans" || enemyType == "ImZombie")
                    {
                        int c = 0;
                        List<Wave> tempHumanWaves = new List<Wave>();
                        //Convert it
                        foreach (XmlSaveWaves humanWave in Save.Instance.waves.xsw)
                        {
                            tempHumanWaves.Add(new Wave(humanWave.msg, humanWave.Ai));
                            tempHumanWaves[c].spawnPoints = humanWaves[c].spawnPoints;
                            c++;
                        }
                        this.humanWaves = tempHumanWaves;
                    }
                    else if (enemyType == "Zombies")
                    {
                        int d = 0;
                        List<Wave> tempZombieWaves = new List<Wave>();
                        //Convert it
                        foreach (XmlSaveWaves zomWave in Save.Instance.waves.xsw)
                        {
                            tempZombieWaves.Add(new Wave(zomWave.msg, zomWave.Ai));
                            tempZombieWaves[d].spawnPoints = zombieWaves[d].spawnPoints;
                            d++;
                        }
                        this.zombieWaves = tempZombieWaves;
                    }
                }

                //Set it up;
                currentWaveText.text = "Wave#: " + currentWave + "/" + ((currentWave + (enemyType == "Zombies" ? zombieWaves : humanWaves).Count) - 1).ToString();

                // Everything below reads the head wave, so the chosen wave list must have at least
                // one entry.
                waveUI.SetActive(true);

                // This is the sum of numberToSpawn in the head wave. Entries of 5 and 3 give 8.
                int aiLeftToSpawn = 0;

                if (enemyType == "Humans" || enemyType == "ImZombie")
                {
                    foreach (WaveAi waveAi in (humanWaves)[0].Ai)
                        aiLeftToSpawn += waveAi.numberToSpawn;
                }
                else if (enemyType == "Zombies")
                {
                    foreach (WaveAi waveAi in (zombieWaves)[0].Ai)
                        aiLeftToSpawn += waveAi.numberToSpawn;
                }

                aiRemainingText.text = "Ai remaining: " + aiLeftToSpawn.ToString();

                _state = AiSpawnerStates.SpWave;
                break;
        }

        // Save values are applied after the switch. The wave branches above therefore chose their
        // list using the option's enemyType, not the saved one.
        if((bool)Save.Instance)
        {
            enemyType = Save.Instance.enemyType;
            maxAi = Save.Instance.maxAi;
            kills = Save.Instance.kills;
        }

        // Clearing the rejoin data keeps a later call from dropping waves a second time.
        ConnectMenu.instance.lastSpMatchDetail.Clear();
        ConnectMenu.instance.isRoomRestarting = false;

        initalized = true;
    }

    public void Update()
    {
        if (!initalized)
            return;


        // Kills are derived from spawn counts only when no SinglePlayerGameManager exists.
        if (!(bool)SinglePlayerGameManager.Instance)
            kills = aiSpawned - aiAlive.Count;

        if (kills < 0)
            kills = 0;

        if (killsText)
            killsText.text = "Kills: " + kills;


        // Every mode except SpTime shows a count-up clock. An elapsed time of 125 s shows 02:05,
        // and minutes wrap back to 00 after an hour.
        if (_state != AiSpawnerStates.SpTime)
        {
            double elapsed = Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds) - refTime;
            double seconds = Math.Floor(elapsed % 60);
            double minutes = Math.Floor(elapsed / 60 % 60);
            SinglePlayerGameManager.Instance.timeText.GetComponent<Text>().text = string.Format("{0:00}:{1:00}", minutes, seconds);
        }




        if (_state == AiSpawnerStates.SpFindObject || _state == AiSpawnerStates.SpKillANumberOfZombies || _state == AiSpawnerStates.SpTime)
        {
            switch (_state)
            {
                case AiSpawnerStates.SpFindObject:

                    //Check for end game
                    if (SinglePlayerGameManager.Instance.collectibleObjectsCollected >= SinglePlayerGameManager.Instance.numberOfCollectibleObjectsToSpawn)
                    {
                        // The early return skips spawning on the frame the game ends.
                        SinglePlayerGameManager.Instance.EndGame(true);
                        return;
                    }

                    break;
                // Kills are counted as aiSpawned - aiAlive.Count. With aiToKill 20, 15 spawned and
                // 4 alive, that is 11 kills, so the panel shows "Ai remaining: 9/20".
                case AiSpawnerStates.SpKillANumberOfZombies:

                    //Check for End game
                    if ((aiSpawned - aiAlive.Count) >= aiToKill)
                    {
                        SinglePlayerGameManager.Instance.EndGame(true);
                        return;
                    }
                    else
                        killNumberOfAiUI.transform.GetChild(0).GetComponent<Text>().text = "Ai remaining: " + (aiToKill - (aiSpawned - aiAlive.Count)) + "/" + aiToKill;

                    break;
                // SpTime counts down instead. A 120 s match 45 s in has timeLeft 75 and shows
                // 01:15.
                case AiSpawnerStates.SpTime:
                    //Check for End game

                    if (Time.timeScale == 0)
                    {
                        // timeLeft is the time left that the last unpaused frame showed; refTime moves
                        // on with the clock so that it stays left.
                        refTime = Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - (matchTimeInSeconds - timeLeft));
                    }
                    else
                        if (Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - refTime) >= matchTimeInSeconds)
                        {
                            // This branch does not return, so the spawn check below still runs on
                            // that frame.
                            SinglePlayerGameManager.Instance.timeText.GetComponent<Text>().text = "00:00";
                            SinglePlayerGameManager.Instance.EndGame(true);
                        }
                        else
                        {
                            timeLeft = matchTimeInSeconds - (Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - refTime));
                            double seconds = Math.Floor(timeLeft % 60);
                            double minutes = Math.Floor(timeLeft / 60 % 60);
                            SinglePlayerGameManager.Instance.timeText.GetComponent<Text>().text = string.Format("{0:00}:{1:00}", minutes, seconds);
                        }

                    break;
            }

            // While the count differs from maxAi, a new spawn coroutine starts every frame. Each
            // coroutine rechecks the count before it instantiates. An enemyType other than
            // Zombies, Humans or ImZombie spawns nothing.
            if (aiAlive.Count != maxAi)
            {
                // The non-wave modes draw from the same points that the waves use.
                spawnPoints = waveSpawnPoints;
                if (enemyType == "Zombies")
                {
                    StartCoroutine(SpawnZombie());
                }
                else if (enemyType == "Humans" || enemyType == "ImZombie")
                    StartCoroutine(SpawnHuman());

                if (_state == AiSpawnerStates.SpKillANumberOfZombies)
                    killsToFinishText.text = "Kill " + (aiToKill - (aiSpawned - aiAlive.Count)).ToString() + " to finish this mission";
            }

        }
        else if (_state == AiSpawnerStates.SpWave)
        {
            // All three branches compare rounded seconds; the equality branch fires on the first
            // frame whose rounded elapsed time equals timeBetweenWaves exactly (firedOnce).
            if (Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - lastTimeWaveEnded) < timeBetweenWaves)
            {
                // With timeBetweenWaves at 10 and 4 s gone, this reads "begins in 6 seconds". The
                // return stops spawning during the countdown.
                timeBetweenWavesCountdownText.gameObject.SetActive(true);
                timeBetweenWavesCountdownText.text = "The next wave begins in " + ((timeBetweenWaves) - Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - lastTimeWaveEnded)) + " seconds.";
                return;
            }
            else if (Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - lastTimeWaveEnded) == timeBetweenWaves && !firedOnce)
            {
                // The wave start hides the countdown, updates the wave number, shows the head
                // wave's message and sets its music clip.
                timeBetweenWavesCountdownText.gameObject.SetActive(false);

                if (enemyType == "Zombies")
                {
                    currentWaveText.text = "Wave#: " + currentWave + "/" + (currentWave + zombieWaves.Count - 1);
                    waveMessagePopupText.gameObject.SetActive(true);
                    waveMessagePopupText.text = zombieWaves[0].msg;

                    // The popup is timed in real seconds, so it still hides while the game is
                    // paused.
                    StartCoroutine(WaitForSecondsRealtime(2f, HideWavePopupMessage));

                    RoomMultiplayerMenu.instance.gameObject.GetComponent<AudioSource>().clip = zombieWaves[0].sound;


                }
                else if (enemyType == "Humans" || enemyType == "ImZombie")
                {
                    currentWaveText.text = "Wave#: " + currentWave + "/" + (currentWave + humanWaves.Count - 1);
                    waveMessagePopupText.gameObject.SetActive(true);

                    waveMessagePopupText.text = humanWaves[0].msg;

                    StartCoroutine(WaitForSecondsRealtime(2f, HideWavePopupMessage));

                    RoomMultiplayerMenu.instance.gameObject.GetComponent<AudioSource>().clip = humanWaves[0].sound;
                }
                RoomMultiplayerMenu.instance.gameObject.GetComponent<AudioSource>().Play();

                // firedOnce stops the start sound, music and popup from repeating on every frame of
                // that one-second window; the next branch resets it.
                if (!firedOnce)
                {
                    Audio.instance.PlaySound(startWaveSound, 1f, transform.position);
                    firedOnce = true;
                }

            }
            else if (Math.Round((DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds - lastTimeWaveEnded) > timeBetweenWaves)
            {
                // Once the start window has passed, the flag is cleared so the next wave can fire
                // again.
                firedOnce = false;
            }



            // Spawning resumes after the countdown at one enemy per frame, until aiAlive.Count
            // reaches maxAi.
            if (aiAlive.Count != maxAi)
            {

                if(enemyType == "Zombies")
                {
                    int aiLeftToSpawn = 0;

                    foreach (WaveAi waveAi in (zombieWaves)[0].Ai)
                        aiLeftToSpawn += waveAi.numberToSpawn;

                    // Shows enemies still to spawn plus those alive. Six to spawn and 3 alive
                    // shows 9.
                    aiRemainingText.text = "Ai remaining: " + (aiLeftToSpawn + aiAlive.Count).ToString();

                    // Ai entries are removed when they reach zero. The wave is therefore done only
                    // when no kinds are left to spawn and nothing is alive.
                    if (zombieWaves[0].Ai.Count + aiAlive.Count == 0)
                    {

                        zombieWaves.RemoveAt(0);

                        // Clearing the last wave ends the game as a win.
                        if (zombieWaves.Count == 0)
                        {
                            SinglePlayerGameManager.Instance.EndGame(true);
                            return;
                        }

                        // This restarts the countdown for the next wave. The zombie path also
                        // plays the end sound and stops the wave music.
                        lastTimeWaveEnded = Math.Round(DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds);
                        currentWave++;

                        Audio.instance.PlaySound(endWaveSound, 1f, transform.position);
                        RoomMultiplayerMenu.instance.gameObject.GetComponent<AudioSource>().Stop();

                    }
                    else if (zombieWaves[0].Ai.Count != 0)
                    {
                        foreach (Transform waveSpawnpoint in waveSpawnPoints)
                        {
                            zombieWaves[0].spawnPoints.Add(waveSpawnpoint);
                        }
                        // A random point and a random Ai entry are picked. The point is removed
                        // after use.
                        int randomSpawnPoint = UnityEngine.Random.Range(0, zombieWaves[0].spawnPoints.Count);
                        // Seeded with the current millisecond, so two seeds created within the
                        // same millisecond give the same pick.
                        int randomAiIndex = new System.Random(DateTime.Now.Millisecond).Next(0, zombieWaves[0].Ai.Count); 
                        GameObject go = Instantiate(zombieWaves[0].Ai[randomAiIndex].prefab, zombieWaves[0].spawnPoints[randomSpawnPoint].position, Quaternion.identity);
                        aiAlive.Add(go);
                        aiSpawned++;

                        zombieWaves[0].Ai[randomAiIndex].numberToSpawn--;

                        zombieWaves[0].spawnPoints.RemoveAt(randomSpawnPoint);

                        // Removing an entry that reaches zero keeps Ai.Count equal to the number
                        // of kinds still to spawn.
                        if (zombieWaves[0].Ai[randomAiIndex].numberToSpawn == 0)
                            zombieWaves[0].Ai.RemoveAt(randomAiIndex);

                    }
                }
                else if(enemyType == "Humans" || enemyType == "ImZombie")
                {
                    int aiLeftToSpawn = 0;

                    foreach (WaveAi waveAi in (humanWaves)[0].Ai)
                        aiLeftToSpawn += waveAi.numberToSpawn;

                    aiRemainingText.text = "Ai remaining: " + (aiLeftToSpawn + aiAlive.Count).ToString();

                    if (humanWaves[0].Ai.Count + aiAlive.Count == 0)
                    {

                        humanWaves.RemoveAt(0);

                        if (humanWaves.Count == 0)
                        {
                            SinglePlayerGameManager.Instance.EndGame(true);
                            return;
                        }

                        // The human path stores seconds without rounding. The countdown rounds the
                        // difference later.
                        lastTimeWaveEnded = (DateTime.Now.Subtract(DateTime.MinValue)).TotalSeconds;
                        currentWave++;

                    }
                    else if (humanWaves[0].Ai.Count != 0)
                    {
                        // Human waves refill their point list only when it is empty, so each point
                        // is used once before any repeats.
                        if (humanWaves[0].spawnPoints.Count == 0)
                        {
                            foreach (Transform waveSpawnpoint in waveSpawnPoints)
                            {
                                humanWaves[0].spawnPoints.Add(waveSpawnpoint);
                            }
                        }
                        int randomSpawnPoint = UnityEngine.Random.Range(0, humanWaves[0].spawnPoints.Count);
                        int randomAiIndex = new System.Random(DateTime.Now.Millisecond).Next(0, humanWaves[0].Ai.Count);
                        GameObject go = Instantiate(humanWaves[0].Ai[randomAiIndex].prefab, humanWaves[0].spawnPoints[randomSpawnPoint].position, Quaternion.identity);
                        aiAlive.Add(go);
                        aiSpawned++;

                        humanWaves[0].Ai[randomAiIndex].numberToSpawn--;

                        humanWaves[0].spawnPoints.RemoveAt(randomSpawnPoint);

                        if (humanWaves[0].Ai[randomAiIndex].numberToSpawn == 0)
                            humanWaves[0].Ai.RemoveAt(randomAiIndex);

                    }
                }



            }
        }
    }



    /// <summary>
    /// Waits secondsInBetweenAiSpawn scaled seconds. It then moves and activates the enemy only if
    /// both the spawner and the enemy still exist.
    /// </summary>
    IEnumerator MoveAiAfterSpawnTime(GameObject go, Vector3 spawnPoint)
    {
        yield return new WaitForSeconds(secondsInBetweenAiSpawn);
        if (this.gameObject && go)
        {
            go.transform.position = spawnPoint;
            go.SetActive(true);
        }
    }

    /// <summary>
    /// Waits in whole real-time seconds, so fractions round up: 2.5 takes three waits. A value of 0
    /// or less runs the callback on the first step.
    /// </summary>
    public static IEnumerator WaitForSecondsRealtime(float seconds, Action callback)
    {
        int i = 0;
        while(i < seconds)
        {
            yield return new WaitForSecondsRealtime(1f);
            i++;
        }
        callback();
    }

    private void HideWavePopupMessage()
    {
        waveMessagePopupText.gameObject.SetActive(false);
    }

    /// <summary>
    /// If any live enemy stands within its NavMeshAgent radius of the chosen point, the spawn
    /// retries from a new coroutine after the next fixed update. Each alive enemy needs a
    /// NavMeshAgent.
    /// </summary>
    IEnumerator SpawnZombie()
    {
        if (aiAlive.Count != maxAi)
        {
            Transform spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)].transform;
            bool spawnPointOccupied = false;
            foreach (GameObject ai in aiAlive)
                if (ai && Vector3.Distance(ai.transform.position, spawnPoint.transform.position) < ai.GetComponent<UnityEngine.AI.NavMeshAgent>().radius)
                {
                    spawnPointOccupied = true;
                    break;
                }
            if (spawnPointOccupied)
            {
                yield return new WaitForFixedUpdate();
                StartCoroutine(SpawnZombie());
                yield break;
            }
            // The enemy is created inactive far below the level, and MoveAiAfterSpawnTime moves it
            // to the point later.
            GameObject go = Instantiate(zombieAiPool[new System.Random(DateTime.Now.Millisecond).Next(0, zombieAiPool.Count)], new Vector3(0, -1000, 0), Quaternion.identity);
            go.SetActive(false);
            aiAlive.Add(go);
            aiSpawned++;

            StartCoroutine(MoveAiAfterSpawnTime(go, spawnPoint.transform.position));

        }
    }

    /// <summary>
    /// Works like SpawnZombie, but the enemy is created at the point itself. The occupancy loop
    /// reads every aiAlive entry, so each one must be a live object here.
    /// </summary>
    IEnumerator SpawnHuman()
    {
        if (aiAlive.Count != maxAi)
        {
            Transform spawnPoint = spawnPoints[UnityEngine.Random.Range(0, spawnPoints.Count)].transform;
            bool spawnPointOccupied = false;
            foreach (GameObject ai in aiAlive)
                if (Vector3.Distance(ai.transform.position, spawnPoint.transform.position) < ai.GetComponent<UnityEngine.AI.NavMeshAgent>().radius)
                {
                    spawnPointOccupied = true;
                    break;
                }
            if (spawnPointOccupied)
            {
                yield return new WaitForFixedUpdate();
                StartCoroutine(SpawnHuman());
                yield break;
            }
            GameObject go = Instantiate(humanAiPool[new System.Random(DateTime.Now.Millisecond).Next(0, humanAiPool.Count)], spawnPoint.transform.position, Quaternion.identity);
            go.SetActive(false);
            aiAlive.Add(go);
            aiSpawned++;

            StartCoroutine(MoveAiAfterSpawnTime(go, spawnPoint.transform.position));

        }
    }

}
