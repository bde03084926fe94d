/*
 * Turns CFInput keys and axes into movement, run and aim commands for the FPScontroller and the
 * selected weapon. Holding W longer than timeHoldWForRun starts a run: firing is turned off and
 * the run animation plays. Firing, reloading, switching, grenades, aiming or crouching reset that
 * hold timer. When the run ends, once signals that the idle pose must be brought back. An aim
 * press is applied one frame later, and LateUpdate writes a curved movement vector to the motor
 * each frame.
 */
using UnityEngine;

public class FPSinput : MonoBehaviour {
	private FPScontroller motor;
	private WeaponManager wm;
	private bool wIsDown;
	public float timeHoldWForRun=1f;
	float timeWDown;
	bool aimNextFrame;
	int framesPast;
	public bool once = true;

	void Awake () {
		motor = GetComponent<FPScontroller>();
		wm= gameObject.GetComponentInChildren<WeaponManager>();
	}

	void Update () {
		try{
			// Any of these conditions restarts the hold-to-run timer, so running cannot begin
			// during firing, reloading, switching, grenade use, aiming or crouching.
			if(
				CFInput.GetKey(KeyCode.Mouse0) ||
				!WeaponManager.instance.canSwitch ||
				WeaponManager.instance.UsingKnifeOrNade ||
				(CFInput.GetKeyDown(KeyCode.Mouse1) && !wm.SelectedWeapon.aimed) ||
				CFInput.GetKeyDown(KeyCode.F) ||
				(CFInput.GetKeyDown(KeyCode.G) && wm.allWeapons[1].grenadeLauncher.ammoCount != 0) ||
				wm.SelectedWeapon.isReload ||
				(!CFInput.GetKeyDown(KeyCode.Mouse1) && wm.SelectedWeapon.aimed && motor.crouch) ||
				(motor.crouch && !wm.SelectedWeapon.aimed)
			){
				// Aiming is deferred: framesPast is reset here and incremented at the end of
				// Update, so the aim applies on the next frame.
				if(CFInput.GetKeyDown(KeyCode.Mouse1)){
					aimNextFrame = true;
					framesPast = 0;
				}
				timeWDown=0f;
			}

			if (CFInput.GetKeyDown(KeyCode.W) && !wm.SelectedWeapon.aimed)
			{
				wIsDown = true;
			}
			else if(CFInput.GetKey(KeyCode.W) && !wm.SelectedWeapon.aimed)
			{
				timeWDown+=Time.deltaTime;
			}
			else if(CFInput.GetKeyUp(KeyCode.W))
			{
				wIsDown = false;
				timeWDown=0f;
			}
			// With timeHoldWForRun at 1, the run starts once W has been held unblocked for more
			// than one second.
			if(timeWDown>timeHoldWForRun){
				if(!wm.SelectedWeapon.isReload){
					motor.inputRun = true;
					wm.SelectedWeapon.canFire = false;
					once = false;
					if(wm.SelectedWeapon.weaponAnimation){
						wm.SelectedWeapon.weaponAnimation.Run();
					}
					else{
						wm.SelectedWeapon.sniperAnimation.Run();
					}
				}
			}
			else{
				motor.inputRun = false;
				wm.SelectedWeapon.canFire = true;

				// once is false only after a run, so the idle animation plays a single time.
				// During a reload only the idle position is set, and the flag stays false.
				if(once == false){
					if(!wm.SelectedWeapon.isReload){
						if(wm.SelectedWeapon.weaponAnimation){
							wm.SelectedWeapon.weaponAnimation.PlayIdle();
						}
						else{
							wm.SelectedWeapon.sniperAnimation.PlayIdle();
						}
						once = true;
					}
					else{
						if(wm.SelectedWeapon.weaponAnimation){
							wm.SelectedWeapon.weaponAnimation.SetIdlePos();
						}
						else{
							wm.SelectedWeapon.sniperAnimation.SetIdlePos();
						}
					}
				}
			}
			if(aimNextFrame && framesPast == 1){
				if(!wm.SelectedWeapon.aimed){
					wm.SelectedWeapon.aimed = true;
					aimNextFrame = false;
				}
			}
			framesPast ++;
		}
		catch{

		}
	}
	
	void LateUpdate () {
		var directionVector = new Vector3(CFInput.GetAxis("Horizontal"), 0, CFInput.GetAxis("Vertical"));
		if (directionVector != Vector3.zero) {
			var directionLength = directionVector.magnitude;
			// The input is normalized and its length is clamped and squared, so a half-tilted
			// stick at 0.5 moves at 0.25, and diagonal keys at about 1.41 are capped at 1.
			directionVector = directionVector / directionLength;
			directionLength = Mathf.Min(1, directionLength);
			directionLength = directionLength * directionLength;
			directionVector = directionVector * directionLength;
		}
		motor.inputMoveDirection = transform.rotation * directionVector;
		motor.inputJump = CFInput.GetKeyDown(KeyCode.Space);
		motor.inputCrouch = CFInput.GetKeyDown(KeyCode.C);
	}
}
