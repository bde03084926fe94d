/*
 * Drives a character's legacy Animation component from the movement flags of the FPScontroller on
 * the hierarchy root and the weapon state of a WeaponManager, and stores the chosen clip and state
 * names in public string fields. Awake finds both components; Start sets loop modes and playback
 * speeds, so the states "Reload", "KnifeHit" and "ThrowNade" must exist on the Animation. Each
 * frame, Update picks which weapon name counts as active, with a 0.4 s pause after a knife or
 * grenade action. LateUpdate advances the cooldown timers, picks the hand state from R and
 * left-mouse input, and then crossfades a body clip chosen by stance, movement and the WASD keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CharacterAnimation : MonoBehaviour
{
	/// <summary>
	/// Clip references set in the inspector; code uses each clip's name as the key into the
	/// Animation component's states.
	/// </summary>
	[Serializable]
	public class animations
	{
		public AnimationClip reload;

		public AnimationClip fireStill;

		public AnimationClip knifeHit;

		public AnimationClip throwNade;

		public AnimationClip jumpPose;

		public AnimationClip stayIdle;

		public AnimationClip crouchIdle;

		public AnimationClip walkFront;

		public AnimationClip walkBack;

		public AnimationClip walkLeft;

		public AnimationClip walkRight;

		public AnimationClip runFront;

		public AnimationClip crouchFront;

		public AnimationClip crouchLeft;

		public AnimationClip crouchRight;

		public AnimationClip crouchBack;

		public AnimationClip gunIdle;
	}

	/// <summary>
	/// Stance derived each LateUpdate; this file only ever assigns Stand, Crouch and Prone.
	/// </summary>
	public enum Action
	{
		Stand,
		Crouch,
		Prone,
		Fire,
		Reload
	}

	/// <summary>
	/// Name of the last body clip crossfaded in LateUpdate; written here but not read here.
	/// </summary>
	public string animationSyncHelper;

	/// <summary>
	/// Hand state as a string: LateUpdate sets "Reload", the fire clip name or "Pistol_Idle", while
	/// "KnifeHit" and "ThrowNade" are compared against but not assigned in this file.
	/// </summary>
	public string animationForHands;

	public string activeWeapon;

	public string animationType;

	public WeaponManager weaponManager;

	/// <summary>
	/// Starts as Stand, so the ThirdPersonWeaponControl1 call from Start never takes the prone
	/// branch.
	/// </summary>
	private Action action = Action.Stand;

	public animations Animations;

	public List<WeaponScript> twoHandedWeapons = new List<WeaponScript>();

	public List<WeaponScript> pistols = new List<WeaponScript>();

	public List<WeaponScript> knivesNades = new List<WeaponScript>();

	/// <summary>
	/// Previous frame's animationForHands, letting Update spot the first frame after a knife or
	/// grenade state ends.
	/// </summary>
	public string lastHandAnim = string.Empty;

	private FPScontroller fpsController;

	private Animation m_Animation;

	/// <summary>
	/// True while the Delay coroutine runs; Update does nothing during that time.
	/// </summary>
	public bool delay;

	/// <summary>
	/// Cooldowns in seconds; the two timeSince counters below are compared against them before a
	/// new reload or fire starts.
	/// </summary>
	public float reloadTime = 3f;

	public float fireTime = 1f;

	public float fireSpeed = 1f;

	public float reloadSpeed = 1f;

	private float timeSinceLastReload;

	private float timeSinceLastFire;

	private void Awake()
	{
		fpsController = base.transform.root.GetComponent<FPScontroller>();
		m_Animation = GetComponent<Animation>();
	}

	private void Start()
	{
		configureAnimations();
		if ((bool)weaponManager)
		{
			ThirdPersonWeaponControl1();
		}
		// Counters start just past their cooldowns so the first reload or shot is not blocked,
		// e.g. reloadTime 3 gives 3.1 >= 3.
		timeSinceLastReload = reloadTime + 0.1f;
		timeSinceLastFire = fireTime + 0.1f;
		m_Animation[Animations.fireStill.name].speed = fireSpeed;
		m_Animation["Reload"].speed = reloadSpeed;
		// Speeds are set through fixed state names here, while the fire state is found through its
		// clip name.
		m_Animation["KnifeHit"].speed = weaponManager.fireKnifeSpeed;
		m_Animation["ThrowNade"].speed = weaponManager.throwNadeSpeed;
	}

	private void Update()
	{
		if (delay)
		{
			return;
		}
		// The knife and grenade occupy allWeapons slots 0 and 1, so while those hand states are
		// set, their names become the active weapon.
		if (animationForHands == "KnifeHit")
		{
			activeWeapon = weaponManager.allWeapons[0].weaponName;
		}
		else if (animationForHands == "ThrowNade")
		{
			activeWeapon = weaponManager.allWeapons[1].weaponName;
		}
		else if ((bool)weaponManager.SelectedWeapon && weaponManager.SelectedWeapon.isActiveAndEnabled)
		{
			// When the last frame was a knife or grenade state, Delay sets delay and Update
			// returns early for 0.4 s, leaving lastHandAnim at its new value; only on a later
			// frame is activeWeapon switched back to the selected weapon.
			if (lastHandAnim == "KnifeHit" || lastHandAnim == "ThrowNade")
			{
				StartCoroutine(Delay());
			}
			else
			{
				activeWeapon = weaponManager.SelectedWeapon.weaponName;
			}
		}
		lastHandAnim = animationForHands;
	}

	private IEnumerator Delay()
	{
		delay = true;
		yield return new WaitForSeconds(0.4f);
		delay = false;
	}

	private void LateUpdate()
	{
		// Timers advance before the weapon check, so cooldowns keep running even with no weapon
		// selected.
		timeSinceLastReload += Time.deltaTime;
		timeSinceLastFire += Time.deltaTime;
		if (!weaponManager.SelectedWeapon)
		{
			return;
		}
		// Reload needs R held, the weapon's isReload flag, neither slot 0 nor slot 1 stabbing or
		// throwing, both cooldowns elapsed and no knife or grenade hand state. Resetting the timer
		// means holding R restarts the crossfade once per reloadTime.
		if (CFInput.GetKey(KeyCode.R) && weaponManager.SelectedWeapon.isReload && !weaponManager.allWeapons[0].isStabbingOrThrowingNade && !weaponManager.allWeapons[1].isStabbingOrThrowingNade && timeSinceLastReload >= reloadTime && animationForHands != "ThrowNade" && animationForHands != "KnifeHit" && timeSinceLastFire >= fireTime)
		{
			m_Animation.CrossFade(Animations.reload.name, 0.2f);
			animationForHands = "Reload";
			timeSinceLastReload = 0f;
		}
		else if (CFInput.GetKey(KeyCode.Mouse0) && PhotonNetwork.player.customProperties["TeamName"].ToString() != "Zombies" && !weaponManager.allWeapons[0].isStabbingOrThrowingNade && !weaponManager.allWeapons[1].isStabbingOrThrowingNade && weaponManager.SelectedWeapon.canFire && !weaponManager.SelectedWeapon.isReload && reloadTime <= timeSinceLastReload && animationForHands != "ThrowNade" && animationForHands != "KnifeHit" && timeSinceLastFire >= fireTime)
		{
			// The fire branch is skipped when the Photon player's TeamName property is "Zombies";
			// with an empty weapon, a click triggers the reload animation and cooldown instead of
			// firing.
			if (weaponManager.SelectedWeapon.noBullets)
			{
				m_Animation.CrossFade(Animations.reload.name, 0.2f);
				animationForHands = "Reload";
				timeSinceLastReload = 0f;
			}
			else
			{
				m_Animation.CrossFade(Animations.fireStill.name, 0.2f);
				animationForHands = Animations.fireStill.name;
				timeSinceLastFire = 0f;
			}
		}
		else if (PhotonNetwork.player.customProperties["TeamName"].ToString() != "Zombies" && !weaponManager.SelectedWeapon.isReload && !weaponManager.SelectedWeapon.fire && !weaponManager.allWeapons[0].isStabbingOrThrowingNade && !weaponManager.allWeapons[1].isStabbingOrThrowingNade && reloadTime <= timeSinceLastReload && animationForHands != "ThrowNade" && animationForHands != "KnifeHit" && timeSinceLastFire >= fireTime)
		{
			// Falls back to the idle hand state only when no reload or fire is running and both
			// cooldowns have passed.
			animationForHands = "Pistol_Idle";
		}
		// An exception in the body-pose selection below (a missing clip or controller) is logged,
		// and the last clip keeps playing.
		try
		{
			if (m_Animation != null && Animations != null)
			{
				// Crouch wins when both crouch and prone are set; Prone is chosen only when prone
				// alone is true.
				if (!fpsController.crouch && !fpsController.prone)
				{
					action = Action.Stand;
				}
				else
				{
					if (fpsController.crouch && !fpsController.prone)
					{
						action = Action.Crouch;
					}
					if (!fpsController.crouch && fpsController.prone)
					{
						action = Action.Prone;
					}
					if (fpsController.crouch && fpsController.prone)
					{
						action = Action.Crouch;
					}
				}
				// Standing: airborne plays jumpPose, grounded and still plays stayIdle. Walking
				// checks W first, then A or D only when S is not held, then R, then S. Running
				// reacts only to W, so if no key matches, no new crossfade starts and the previous
				// clip continues.
				if (action == Action.Stand)
				{
					if (fpsController.grounded)
					{
						if (fpsController.Walking)
						{
							if (!fpsController.Running)
							{
								animationType = "Walking";
								if (CFInput.GetKey(KeyCode.W))
								{
									m_Animation.CrossFade(Animations.walkFront.name, 0.2f);
									animationSyncHelper = Animations.walkFront.name;
								}
								else if (CFInput.GetKey(KeyCode.A) && !CFInput.GetKey(KeyCode.S))
								{
									m_Animation.CrossFade(Animations.walkLeft.name, 0.2f);
									animationSyncHelper = Animations.walkLeft.name;
								}
								else if (CFInput.GetKey(KeyCode.D) && !CFInput.GetKey(KeyCode.S))
								{
									m_Animation.CrossFade(Animations.walkRight.name, 0.2f);
									animationSyncHelper = Animations.walkRight.name;
								}
								else if (CFInput.GetKey(KeyCode.R))
								{
									m_Animation.CrossFade(Animations.reload.name, 0.2f);
									animationSyncHelper = Animations.reload.name;
								}
								else if (CFInput.GetKey(KeyCode.S))
								{
									m_Animation.CrossFade(Animations.walkBack.name, 0.2f);
									animationSyncHelper = Animations.walkBack.name;
								}
							}
							else
							{
								animationType = "Running";
								if (CFInput.GetKey(KeyCode.W))
								{
									m_Animation.CrossFade(Animations.runFront.name, 0.2f);
									animationSyncHelper = Animations.runFront.name;
								}
							}
						}
						else
						{
							m_Animation.CrossFade(Animations.stayIdle.name, 0.2f);
							animationSyncHelper = Animations.stayIdle.name;
						}
					}
					else
					{
						m_Animation.CrossFade(Animations.jumpPose.name, 0.2f);
						animationSyncHelper = Animations.jumpPose.name;
					}
				}
				// Crouching uses the same key order as walking, without the R case.
				if (action == Action.Crouch)
				{
					animationType = "Crouch";
					if (fpsController.Walking)
					{
						if (CFInput.GetKey(KeyCode.W))
						{
							m_Animation.CrossFade(Animations.crouchFront.name, 0.2f);
							animationSyncHelper = Animations.crouchFront.name;
						}
						else if (CFInput.GetKey(KeyCode.A) && !CFInput.GetKey(KeyCode.S))
						{
							m_Animation.CrossFade(Animations.crouchLeft.name, 0.2f);
							animationSyncHelper = Animations.crouchLeft.name;
						}
						else if (CFInput.GetKey(KeyCode.D) && !CFInput.GetKey(KeyCode.S))
						{
							m_Animation.CrossFade(Animations.crouchRight.name, 0.2f);
							animationSyncHelper = Animations.crouchRight.name;
						}
						else if (CFInput.GetKey(KeyCode.S))
						{
							m_Animation.CrossFade(Animations.crouchBack.name, 0.2f);
							animationSyncHelper = Animations.crouchBack.name;
						}
					}
					else
					{
						m_Animation.CrossFade(Animations.crouchIdle.name, 0.2f);
						animationSyncHelper = Animations.crouchIdle.name;
					}
				}
				// Prone crossfades the reload clip only when not walking; moving while prone
				// starts no new body clip.
				if (action == Action.Prone)
				{
					animationType = "Prone";
					if (!fpsController.Walking)
					{
						m_Animation.CrossFade(Animations.reload.name, 0.2f);
						animationSyncHelper = Animations.reload.name;
					}
				}
			}
		}
		catch (Exception e)
		{
			Debug.LogException(e);
		}
	}

	/// <summary>
	/// Sets the gun idle hand state only if the selected weapon is listed in twoHandedWeapons;
	/// otherwise animationForHands keeps its value unless the stance is Prone.
	/// </summary>
	public void ThirdPersonWeaponControl1()
	{
		if (action != Action.Prone)
		{
			if (twoHandedWeapons.Contains(weaponManager.SelectedWeapon))
			{
				animationForHands = Animations.gunIdle.name;
			}
		}
		else
		{
			animationForHands = "Null";
		}
	}

	/// <summary>
	/// Sets Loop on each assigned clip's state; unassigned clips fail the Unity object check and
	/// are skipped, and jumpPose and gunIdle keep their own wrap modes.
	/// </summary>
	private void configureAnimations()
	{
		if ((bool)Animations.reload)
		{
			m_Animation[Animations.reload.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.fireStill)
		{
			m_Animation[Animations.fireStill.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.knifeHit)
		{
			m_Animation[Animations.knifeHit.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.throwNade)
		{
			m_Animation[Animations.throwNade.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.stayIdle)
		{
			m_Animation[Animations.stayIdle.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.crouchIdle)
		{
			m_Animation[Animations.crouchIdle.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.walkFront)
		{
			m_Animation[Animations.walkFront.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.walkBack)
		{
			m_Animation[Animations.walkBack.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.walkLeft)
		{
			m_Animation[Animations.walkLeft.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.walkRight)
		{
			m_Animation[Animations.walkRight.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.runFront)
		{
			m_Animation[Animations.runFront.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.crouchFront)
		{
			m_Animation[Animations.crouchFront.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.crouchLeft)
		{
			m_Animation[Animations.crouchLeft.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.crouchRight)
		{
			m_Animation[Animations.crouchRight.name].wrapMode = WrapMode.Loop;
		}
		if ((bool)Animations.crouchBack)
		{
			m_Animation[Animations.crouchBack.name].wrapMode = WrapMode.Loop;
		}
	}
}
