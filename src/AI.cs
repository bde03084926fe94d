/*
 * Drives one single-player enemy: it wanders the NavMesh, spots the player, chases them, and then
 * either strikes in melee or fires spreads from a WeaponSync. Update runs one state handler each
 * frame. OnUpdateIdle patrols and switches to Attack when it sees the player. OnUpdateAttack
 * follows the target and starts the DoAttack coroutine, which works with Fire, Escape and
 * ToggleAttack through the shared isAttacking flag. ApplyDamage is the way in from outside: it
 * forces aggro, lowers health, updates the kill-streak UI and swaps the enemy for a ragdoll. React
 * briefly freezes the enemy in the nul state.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Singleton = DalvoMex.Utilities.Unity.Singleton;

public class AI : MonoBehaviour
{
    public List<GameObject> floaters = new List<GameObject>();
    public bool isBoss;
    public float soundVolume;
    public bool usesGuns;
    public bool run;
    public int bulletsPerSpree = 3;
    /// <summary>
    /// When attacking, the enemy runs only while the remaining path is longer than this distance,
    /// and only if run is set; closer than this it walks at defaultSpeed.
    /// </summary>
    public float distanceToWalk = 10.0f;
    float secondsToDoAttack;
    public bool patrol = true;
    public int HeadshotReward = 130;
    public int KillReward = 100;
    public GameObject ragdoll;
    /// <summary>
    /// Update does nothing while health is at or below zero, so this must be set above zero for the
    /// enemy to act at all.
    /// </summary>
    public int health = 0;
    public int damage;
    private new Animation animation;
    public Clip[] clips;
    public int AggroRadius;
    public int distanceToNextPatrolPoint;
    public float runSpeed = 5.0f;
    public AudioClip[] aggroSounds;
    private AudioClip aggroSound;
    public AudioClip[] attackSounds;
    private AudioClip attackSound;
    private UnityEngine.AI.NavMeshAgent navMeshAgent;
    public States state;
    private bool isAttacking;
    public GameObject objectToAttack;
    /// <summary>
    /// Makes sure an enemy that does not patrol plays its aggro sound at most once, the first time
    /// it comes within 10 units of its target.
    /// </summary>
    private bool once = false;
    /// <summary>
    /// React runs only once per enemy.
    /// </summary>
    private bool reactedOnce = false;
    public AudioClip hitReactSound;
    private States prevStat;

    public enum States
    {
        Idle,
        Attack,
        nul,
    }

    #region Initialization

    private void Awake()
    {
        // Inside a Photon room the component removes itself, so this AI only runs when there is no
        // networked room.
        if (PhotonNetwork.room != null)
        {
            Destroy(this);
            return;
        }
        navMeshAgent = GetComponentInChildren<UnityEngine.AI.NavMeshAgent>();
        animation = GetComponentInChildren<Animation>();

        // Each enemy picks one aggro sound and one attack sound at spawn and keeps them. The aggro
        // clip is also the key used later to find identical sounds already playing nearby.
        aggroSound = aggroSounds[UnityEngine.Random.Range(0, aggroSounds.Length)];
        attackSound = attackSounds[UnityEngine.Random.Range(0, attackSounds.Length)];
        // Entering the attack state restores this value as the stopping distance.
        orignStopDist = navMeshAgent.stoppingDistance;
    }

    void Start()
    {
        if (ConnectMenu.instance)
        {
            // In the SpTime and SpWave modes enemies do not wander, and the huge radius means the
            // aggro check in OnUpdateIdle passes at any distance.
            if (ConnectMenu.instance.gameMode == "SpTime" || ConnectMenu.instance.gameMode == "SpWave")
            {
                patrol = false;
            }
            if (patrol == false)
            {
                AggroRadius = 99999;
            }
        }
        else
        {
            patrol = true;
        }
    }

    #endregion
    #region Update

    void Update()
    {
        if (health <= 0)
            return;
        if (RoomMultiplayerMenu.instance)
        {
            // While the player reference is missing or has lost its CharacterController, the
            // player is found again by tag. The root object is cached along with its
            // SinglePlayerDamage, and the frame is skipped so later code never uses a null player.
            if (player == null || player.GetComponent<CharacterController>() == null)
            {
                GameObject find = GameObject.FindGameObjectWithTag("Player");
                if (find)
                {
                    player = find.transform.root.gameObject;
                    spd = player.GetComponent<SinglePlayerDamage>();
                }
                return;
            }
        }
        if (navMeshAgent.pathPending)
        {
            return;
        }
        if (!navMeshAgent.isOnNavMesh)
            return;

        // The nul state set by React matches no case, so the enemy stands still while it is in
        // that state.
        switch (state)
        {
            case States.Idle:
                OnUpdateIdle();
                break;

            case States.Attack:
                OnUpdateAttack();
                break;
        }
    }

    void OnUpdateIdle() // Make the AI patrol
    {
        if ((navMeshAgent.steeringTarget - transform.position) != Vector3.zero)
        {
            Quaternion rot2 = Quaternion.LookRotation(navMeshAgent.steeringTarget - transform.position);
            rot2.x = 0;
            rot2.z = 0;
            // Slerp clamps its last argument to 1. For example, an angularSpeed of 120 at 0.016 s
            // per frame gives 1.92, so the rotation snaps to the target in one step.
            transform.rotation = Quaternion.Slerp(transform.rotation, rot2, navMeshAgent.angularSpeed * Time.deltaTime);
        }

        if (navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance)
        {
            if (run)
            {
                CrossFade("Run");
                navMeshAgent.speed = runSpeed;
            }
            else
                CrossFade("Walk");
        }
        else
        {
            //walk to a random location
            Vector3 result;
            // Once the current patrol point is reached, a new point is chosen about
            // distanceToNextPatrolPoint away from where the enemy stands, which gives a random
            // walk.
            RandomPointOnNavMesh(transform.position, (float)distanceToNextPatrolPoint, out result);
            navMeshAgent.SetDestination(result);
        }

        //If player is within sight then aggro
        if (RoomMultiplayerMenu.instance && !AmmoDisplay.instance.CurrentVehicle)
            if (Vector3.Distance(player.transform.position, transform.position) <= AggroRadius)
            {
                RaycastHit hit;
                // Aggro needs both range and line of sight: the first collider the linecast hits
                // must be tagged Player. Walls block it, and no check is made while the player
                // sits in a vehicle.
                Physics.Linecast(transform.position, player.transform.position, out hit);
                if (hit.collider && hit.collider.gameObject.CompareTag("Player"))
                {
                    state = States.Attack;
                    objectToAttack = player;
                    OnStartAttack();
                    // Patrol code can leave the stopping distance changed, so the value saved in
                    // Awake is restored for the chase.
                    navMeshAgent.stoppingDistance = orignStopDist;
                }
            }
    }

    public void OnStartAttack()
    {
        navMeshAgent.SetDestination(objectToAttack.transform.position);
        navMeshAgent.Resume();
        if (patrol)
        {
            bool alreadyPlaying = false;
            AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
            // The scene is scanned for any AudioSource already holding this enemy's aggro clip
            // within 10 units, so a group aggroing together does not stack the same sound.
            foreach(AudioSource audio in audios)
            {
                if (audio.clip == aggroSound)
                    if ((audio.gameObject.transform.position - transform.position).magnitude < 10.0f)
                    {
                        alreadyPlaying = true;
                    }
            }
            if(!alreadyPlaying)
                Audio.instance.PlaySound(aggroSound, soundVolume, gameObject.transform.position);
        }
    }
    void OnUpdateAttack()
    {
        //Attack the player...

        if (navMeshAgent.steeringTarget - transform.position != Vector3.zero)
        {
            Quaternion rot2 = Quaternion.LookRotation(navMeshAgent.steeringTarget - transform.position);
            rot2.x = 0;
            rot2.z = 0;
            transform.rotation = Quaternion.Slerp(transform.rotation, rot2, navMeshAgent.angularSpeed * Time.deltaTime);
        }



        if (objectToAttack == null)
        {
            state = States.Idle;
            return;
        }

        // While the player is in a vehicle, only that vehicle is a valid target. Outside a
        // vehicle, the target must be tagged Player; otherwise the enemy drops back to Idle.
        if ((AmmoDisplay.instance.CurrentVehicle && AmmoDisplay.instance.CurrentVehicle != objectToAttack))
        {
            objectToAttack = null;
            state = States.Idle;
            return;
        }
        if (!AmmoDisplay.instance.CurrentVehicle && !objectToAttack.CompareTag("Player"))
        {
            objectToAttack = null;
            state = States.Idle;
            return;
        }

        if (objectToAttack.transform.position != navMeshAgent.transform.position)
        {
            // Enemies that do not patrol got no aggro sound in OnStartAttack, so they play it here
            // when they first come within 10 units of the target.
            if (!patrol && navMeshAgent.remainingDistance <= 10.0f && once == false)
            {
                once = true;
                bool alreadyPlaying = false;
                AudioSource[] audios = GameObject.FindObjectsOfType<AudioSource>();
                foreach (AudioSource audio in audios)
                {
                    if (audio.clip == aggroSound)
                        if ((audio.gameObject.transform.position - transform.position).magnitude < 10.0f)
                        {
                            alreadyPlaying = true;
                        }
                }
                if(!alreadyPlaying)
                    Audio.instance.PlaySound(aggroSound, soundVolume, gameObject.transform.position);
            }
            // The destination is refreshed every frame so the chase follows a moving target.
            navMeshAgent.SetDestination(objectToAttack.transform.position);
            navMeshAgent.Resume();
        }

        if (!navMeshAgent.pathPending)
        {
            if (navMeshAgent.remainingDistance > navMeshAgent.stoppingDistance) //Shall it re-asses where the target is?
            {
                navMeshAgent.Resume();
                if (navMeshAgent.remainingDistance > distanceToWalk && run)
                {
                    CrossFade("Run");
                    navMeshAgent.speed = runSpeed;
                }
                else
                {
                    // CrossFade must run before defaultSpeed is read, because the first
                    // GetClip("Walk") call is what sets defaultSpeed.
                    CrossFade("Walk");
                    navMeshAgent.speed = defaultSpeed;
                }
            }
            else if (!usesGuns)
            {
                navMeshAgent.Stop();
                // This can run every frame while the enemy is in range, but DoAttack exits early
                // while isAttacking is true, so only one attack runs at a time.
                StartCoroutine(DoAttack());
            }
            else
            {
                transform.LookAt(objectToAttack.transform.position);
                WeaponSync ws = gameObject.transform.GetComponentInChildren<WeaponSync>();
                RaycastHit hit;
                // The ray goes from the weapon's fire point and reaches one unit past the stopping
                // distance. It fires only when the player, or the targeted vehicle, is actually in
                // front of the muzzle.
                Physics.Raycast(ws.firePoint.transform.position, ws.firePoint.transform.forward, out hit, navMeshAgent.stoppingDistance + 1.0f);
                if (hit.transform)
                    if (hit.transform.root.gameObject.CompareTag("Player") || AmmoDisplay.instance.CurrentVehicle == objectToAttack)
                    {
                        navMeshAgent.Stop();
                        StartCoroutine(DoAttack());
                    }
            }
        }
    }

    IEnumerator DoAttack()
    {
        if (objectToAttack == null)
            yield break;

        if (isAttacking == false)
        {
            // isAttacking is cleared by Fire for gun users, and by ToggleAttack or Escape for
            // melee. Until then, later calls do nothing.
            isAttacking = true;

             if (usesGuns)
            {
                CrossFade("Attack");
                StartCoroutine(Fire());
            }
            else
            {

                CrossFade("Attack");

                StartCoroutine(ToggleAttack());
                StartCoroutine(Escape());
                // The hit lands after secondsToDoAttack, which is set by the CrossFade("Attack")
                // call above. Damage is done only if the enemy is still attacking, still within
                // stopping distance, and the target has a SinglePlayerDamage component.
                yield return new WaitForSeconds(secondsToDoAttack);



                if (navMeshAgent.isOnNavMesh)
                {
                    if (state == States.Attack && navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance && isAttacking == true) //don't check path pending
                    {
                        Audio.instance.PlaySound(attackSound, soundVolume, transform.position);
                        if (objectToAttack && Vector3.Distance(transform.position, objectToAttack.transform.position) < navMeshAgent.stoppingDistance)
                        {
                            objectToAttack.GetComponent<SinglePlayerDamage>().DoDamage(damage);
                        }
                    }
                    else
                    {
                        // Leaving range or state cancels the attack, so the next frame in range
                        // can start a fresh one.
                        isAttacking = false;
                    }
                }
            }
        }
    }

    IEnumerator Fire()//guns only
    {
        WeaponSync ws = gameObject.transform.GetComponentInChildren<WeaponSync>();
        for (int i = 0; i < bulletsPerSpree; i++)
        {
            ws.Fire(false);
            yield return new WaitForSeconds(0.1f);
        }
        CrossFade("Reload");
        // Example: 3 bullets at 0.1 s apart take 0.3 s. A 1.5 s reload clip at speed 1.5 adds 1 s,
        // and the 2 s pause follows, so the next spree can start after about 3.3 s.
        yield return new WaitForSeconds(GetClip("Reload").animationClip.length / GetClip("Reload").speed);
        yield return new WaitForSeconds(2.0f);
        isAttacking = false;
    }

    IEnumerator Escape() // Check during the attack if it should stop..
    {
        float secs = secondsToDoAttack;
        // The attack window is checked 30 times. For example, a 1.5 s window is checked every 0.05
        // s, and the attack is cancelled once the enemy leaves stopping range or stops attacking.
        for (float i = 0.0f; i < secs; i += (secs / 30.0f))
        {
            yield return new WaitForSeconds(secs / 30.0f);
            if (navMeshAgent.isOnNavMesh)
            {
                if (state == States.Attack && navMeshAgent.remainingDistance < navMeshAgent.stoppingDistance) //don't check path pending
                {

                }
                else
                {
                    isAttacking = false;
                }
            }
        }
    }

    IEnumerator ToggleAttack()
    {
        // The extra 0.1 s lets the attack animation finish before a new attack may start.
        yield return new WaitForSeconds(attackClip.animationClip.length + 0.1f);
        isAttacking = false;
    }

    #endregion
    #region Helpers

    public static void RandomPointOnNavMesh(Vector3 center, float range, out Vector3 result)
    {
        // The candidate point lies on a sphere of radius range around center. SamplePosition looks
        // for NavMesh only within 1 unit of that point, and result takes hit.position.
        Vector3 sphere = center + (UnityEngine.Random.onUnitSphere.normalized * range);
        UnityEngine.AI.NavMeshHit hit;
        UnityEngine.AI.NavMesh.SamplePosition(sphere, out hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas);
        result = hit.position;
    }

    GameObject player;
    public WalkClip[] walkClips;
    public AttackClip[] attackClips;
    WalkClip walkClip;
    AttackClip attackClip;

    float defaultSpeed;

    Clip GetClip(string id)
    {
        if (id == "Attack")
        {
            // Picking the attack clip also sets secondsToDoAttack, which DoAttack and Escape read
            // afterwards, and attackClip, whose length ToggleAttack waits.
            AttackClip rc = attackClips[UnityEngine.Random.Range(0, attackClips.Length)];
            attackClip = rc;
            secondsToDoAttack = rc.secondsToDoAttack;
            return rc;
        }
        if (id == "Walk")
        {
            // The walk clip and its speed are chosen once per enemy, so each enemy keeps the same
            // gait and defaultSpeed for its whole life.
            if (walkClip == null)
            {
                walkClip = walkClips[UnityEngine.Random.Range(0, walkClips.Length)];
                defaultSpeed = walkClip.walkSpeed;
            }

            return walkClip;
        }
        // Any other id is matched against the names in clips. An unknown id is logged and then
        // throws.
        foreach (Clip clip in clips)
        {
            if (clip.name == id)
            {
                return clip;
            }
        }
        Debug.Log(id);
        throw new IndexOutOfRangeException();
    }

    void CrossFade(string clipName)
    {
        // Every call to GetClip("Attack") can pick a different random AttackClip, so the clip is
        // looked up once and the wrap mode, speed and name all come from that entry.
        Clip clip = GetClip(clipName);
        // Wrap mode and speed are set on the Animation state named after the clip before
        // cross-fading to it.
        animation[clip.animationClip.name].wrapMode = clip.wrapMode;
        animation[clip.animationClip.name].speed = clip.speed;
        animation.CrossFade(clip.animationClip.name);
    }

    #endregion

    SinglePlayerDamage spd;
    float orignStopDist;

    public void ApplyDamage(int dmg)
    {
        // Taking damage with no target makes the enemy target the root object of
        // AmmoDisplay.instance and start attacking, even from outside AggroRadius.
        if (!objectToAttack)
        {
            objectToAttack = AmmoDisplay.instance.transform.root.gameObject;
            state = States.Attack;
            OnStartAttack();
            navMeshAgent.stoppingDistance = orignStopDist;
        }
        // This check comes after the aggro step. Once health reaches zero, further hits return
        // here, so the kill is counted and the death coroutine started only once.
        if (health <= 0)
            return;
        if (spd)
        {
            spd.fadeValue = 1.0f;
        }
        health -= dmg;
        if (health <= 0)
        {
            Singleton.Singleton<AiSpawner>.Instance.kills++;
            StartCoroutine(FuckingDieMotherfucker());

            // Time is measured in seconds since DateTime.MinValue. A kill more than 10 seconds
            // after the previous one resets the streak to 1 and shows clip 0.
            if ((DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds - Singleton.Singleton<SinglePlayerGameManager>.Instance.timeLastKill) > 10)
            {
                Singleton.Singleton<SinglePlayerGameManager>.Instance.killstreak = 1;
                Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(false);

                Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[0], 1, Vector3.zero);
                Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[0].name;
                Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
            }
            else
            {
                // Within 10 seconds the streak grows, and streaks 2 to 11 show clip streak minus
                // 1. For example, kills at 100 s and 105 s make the streak 2 and play clip index
                // 1.
                Singleton.Singleton<SinglePlayerGameManager>.Instance.killstreak += 1;
                switch (Singleton.Singleton<SinglePlayerGameManager>.Instance.killstreak)
                {
                    case 2:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[1], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[1].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 3:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[2], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[2].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 4:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[3], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[3].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 5:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[4], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[4].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 6:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[5], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[5].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 7:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[6], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[6].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 8:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[7], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[7].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 9:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[8], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[8].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 10:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[9], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[9].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                    case 11:
                        Audio.instance.PlaySound(GameResources.instance.KillSpreeClips[10], 1, Vector3.zero);
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.text = GameResources.instance.KillSpreeClips[10].name;
                        Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(true);
                        break;
                }
            }
            // Past 11 no case matches, so the spree text is hidden.
            if (Singleton.Singleton<SinglePlayerGameManager>.Instance.killstreak > 11)
            {
                Singleton.Singleton<SinglePlayerGameManager>.Instance.killingSpreeText.gameObject.SetActive(false);
            }
            Singleton.Singleton<SinglePlayerGameManager>.Instance.timeLastKill = (DateTime.Now.Subtract(DateTime.MinValue).TotalSeconds);
        }
    }

    public void React()
    {
        // Health is an int, so this skips any enemy at zero or less.
        if (0.1f > health)
            return;
        if (reactedOnce)
            return;

        // The nul state matches neither case in Update's switch, so the enemy freezes until
        // WaitForReact sets it back to the state it had (an attack goes on).
        prevStat = state;
        state = States.nul;
        animation.Stop();
        navMeshAgent.Stop();
        CrossFade("React");
        if (player)
        {
            this.transform.LookAt(player.transform);
        }
        Audio.instance.PlaySound(hitReactSound, soundVolume, transform.position);
        reactedOnce = true;

        StartCoroutine(WaitForReact());
    }

    IEnumerator WaitForReact()
    {
        // The freeze lasts the React clip's length divided by its speed: a 0.8 s clip at speed 2
        // holds for 0.4 s. Then the saved state comes back and the agent moves again.
        yield return new WaitForSeconds(GetClip("React").animationClip.length / GetClip("React").speed);
        state = prevStat;
        navMeshAgent.Resume();
    }

    IEnumerator FuckingDieMotherfucker()
    {
        int textureIndex = 0;
        if (this.GetComponent<randomTexture>())
        {
            // The texture index is read before the object is destroyed so the ragdoll can show the
            // same texture.
            textureIndex = gameObject.GetComponent <randomTexture>().activeTexture;
        }
        yield return new WaitForEndOfFrame();
        // Unity destroys the object at the end of the current frame, so transform is still
        // readable on the next line when the ragdoll is placed.
        GameObject.Destroy(gameObject);
        GameObject go = Instantiate(ragdoll, transform.position, transform.rotation);
        if (this.GetComponent<randomTexture>())
        {
            go.GetComponent<randomTexture>().applyNewTexture(textureIndex);
        }
    }

}
