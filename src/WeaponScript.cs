/*
 * Per-weapon behaviour. For guns, each frame it finishes timed reloads, eases the weapon between
 * its idle and aim positions, and while fire is held spends a bullet at fireRate from the shotgun
 * or machine-gun magazine. R, or firing empty, starts a reload. Shoot spawns the bullet prefab at
 * the muzzle: for the grenade launcher it spends a grenade, updates the counters and throws the
 * projectile; for every other type it marks the bullet as damaging. RefillAmmo restores the
 * default ammunition.
 */
using System;
using UnityEngine;

public class WeaponScript : MonoBehaviour
{
    public enum gunType
    {
        KNIFE,
        GRENADE_LAUNCHER,
        MACHINE_GUN,
        SHOTGUN
    }

    [Serializable]
    public class Magazine
    {
        public int bulletsLeft;
        /// <summary>
        /// Spare clips. A finished reload takes one and sets bulletsLeft to bulletsPerClip.
        /// </summary>
        public int clips;
        public int bulletsPerClip;
    }

    [Serializable]
    public class MachineGunMagazine : Magazine
    {
        /// <summary>
        /// What RefillAmmo restores machineGun.clips to.
        /// </summary>
        public int machineGunDefaultClips;
    }

    [Serializable]
    public class Grenades
    {
        public int ammoCount;
    }

    [Serializable]
    public class AimPose
    {
        public Vector3 aimPosition;
    }

    public string weaponName;
    public gunType GunType;
    public MachineGunMagazine machineGun = new MachineGunMagazine();
    public Magazine ShotGun = new Magazine();
    /// <summary>
    /// What RefillAmmo restores ShotGun.clips to.
    /// </summary>
    public int defaultShotgunClips;
    public Grenades grenadeLauncher = new Grenades();
    public int grenadeLauncherDefaultAmmo;
    public AimPose Aim = new AimPose();
    public WeaponAnimation weaponAnimation;
    public WeaponAnimation sniperAnimation;

    // A Bullet prefab, or a Projectile prefab for the grenade.
    public GameObject bullet;
    public Transform muzzle;
    public float fireRate = 0.1f;
    public float reloadTime = 2;
    public float throwForce = 20;

    public bool canFire = true;
    public bool aimed;
    public bool isReload;
    public bool noBullets;
    public bool fire;
    public bool isStabbingOrThrowingNade;
    public bool firedNadeOnce;

    /// <summary>
    /// Local position at Awake; the target of the easing whenever aimed is false.
    /// </summary>
    Vector3 idlePosition;
    /// <summary>
    /// Time.time from which the next shot may fire.
    /// </summary>
    float nextFire;
    /// <summary>
    /// Time.time at which the running reload completes.
    /// </summary>
    float reloadEnd;

    void Awake()
    {
        idlePosition = transform.localPosition;
    }

    void Update()
    {
        // Outside a Photon room, the single-player reloading icon mirrors isReload.
        if (PhotonNetwork.room == null && SinglePlayerGameManager.Instance)
            SinglePlayerGameManager.Instance.ReloadingSprite.enabled = isReload;
        // The knife and the grenade act only when WeaponManager switches to them.
        if (GunType == gunType.KNIFE || GunType == gunType.GRENADE_LAUNCHER)
            return;
        // Every type other than SHOTGUN that gets this far uses the machine-gun magazine.
        Magazine m = GunType == gunType.SHOTGUN ? ShotGun : machineGun;
        // With reloadTime 2 started at 10 s, the reload completes in the first frame at or after
        // 12 s. Rounds left in the old clip are not added to the new one.
        if (isReload && Time.time >= reloadEnd)
        {
            m.clips--;
            m.bulletsLeft = m.bulletsPerClip;
            isReload = false;
        }
        noBullets = m.bulletsLeft == 0;

        // A right-click while aimed drops the aim; this method never sets aimed to true.
        if (aimed && CFInput.GetKeyDown(KeyCode.Mouse1))
            aimed = false;
        // Each frame the weapon covers deltaTime × 10 of the remaining distance: about a sixth at
        // 60 fps, so it eases in rather than snapping.
        transform.localPosition = Vector3.Lerp(transform.localPosition, aimed ? Aim.aimPosition : idlePosition, Time.deltaTime * 10);

        // Trigger pulled, firing allowed and not reloading; fire also needs bullets left.
        bool trigger = CFInput.GetKey(KeyCode.Mouse0) && canFire && !isReload;
        fire = trigger && !noBullets;
        // A reload needs a spare clip and a magazine that is not full, so with 30 of 30 rounds R
        // is ignored. The frame that starts a reload fires nothing.
        if ((CFInput.GetKeyDown(KeyCode.R) || trigger && noBullets) && !isReload && m.clips > 0 && m.bulletsLeft < m.bulletsPerClip)
        {
            isReload = true;
            reloadEnd = Time.time + reloadTime;
        }
        else if (fire && Time.time >= nextFire)
        {
            // fireRate 0.1 allows at most ten shots a second, and never more than one shot per
            // frame.
            nextFire = Time.time + fireRate;
            // The round is taken before Shoot, so Shoot itself never touches gun magazines.
            m.bulletsLeft--;
            Shoot();
        }
    }

    // Fires one bullet, or throws one grenade, from the muzzle.
    public void Shoot()
    {
        // WeaponManager also calls Shoot for the knife and the grenade, which skip Update.
        GameObject g = Instantiate(bullet, muzzle.position, muzzle.rotation);
        if (GunType == gunType.GRENADE_LAUNCHER)
        {
            grenadeLauncher.ammoCount--;
            firedNadeOnce = true;
            IngameInterface.instance.nadeCount.text = grenadeLauncher.ammoCount.ToString();
            // The single-player counter is only touched outside a room.
            if (PhotonNetwork.room == null)
                SinglePlayerGameManager.Instance.grenadeCountText.text = grenadeLauncher.ammoCount.ToString();
            g.GetComponent<Projectile>().isRemote = false;
            // An impulse adds throwForce as instant momentum, so a 1 kg projectile leaves at 20
            // m/s with the default of 20.
            g.GetComponent<Rigidbody>().AddForce(muzzle.forward * throwForce, ForceMode.Impulse);
        }
        else
        {
            // Every type except the grenade launcher, the knife included, needs a Bullet component
            // on its prefab.
            Bullet b = g.GetComponent<Bullet>();
            b.doDamage = true;
            // The shooter is the top-level object, not the weapon.
            b.shooter = transform.root.gameObject;
        }
    }

    /// <summary>
    /// Sets full magazines plus default spare clips, and default grenades. The on-screen counters
    /// are not updated here.
    /// </summary>
    public void RefillAmmo()
    {
        machineGun.clips = machineGun.machineGunDefaultClips;
        machineGun.bulletsLeft = machineGun.bulletsPerClip;
        ShotGun.clips = defaultShotgunClips;
        ShotGun.bulletsLeft = ShotGun.bulletsPerClip;
        grenadeLauncher.ammoCount = grenadeLauncherDefaultAmmo;
    }
}
