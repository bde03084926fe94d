using UnityEngine;

[RequireComponent (typeof(CharacterController))]
public class LadderPlayer : MonoBehaviour
{
	Ladder currentLadder;
	bool latchedToLadder = false;
	bool inLandingPad = false;

	GameObject mainCamera;
	CharacterController controller;
	bool trigger;
	public float climbSpeed = 6;
	public float climbDownThreshold = -0.4f; // The threshold for camera forward reversal

	// Class-Level variables
	Vector3 climbDirection = Vector3.zero;  // The direction you must travel while climbing the ladder
	Vector3 lateralMove = Vector3.zero;  // The direction you will move based on player input
	Vector3 ladderMovement = Vector3.zero;  // The total movement of the player when climbing
	
	void Start ()
	{
		mainCamera = Camera.main.gameObject;
		controller = GetComponent<CharacterController> ();  
	}
	
	public void LatchLadder (Ladder latchedLadder)
	{
		currentLadder = latchedLadder;  // currentLadder holds a reference to the variables of the ladder we are currently climbing
		latchedToLadder = true;  // The player is climbing a ladder
		
		climbDirection = currentLadder.ClimbDirection();  // The direction the player travels to ascend the ladder
		
		// Switch the player animation
		gameObject.SendMessage ("OnLadder", null, SendMessageOptions.RequireReceiver);
		trigger = true;
	}
	
	void UnlatchLadder ()
	{
		latchedToLadder = false;
		currentLadder = null;
		trigger = false;
		
		gameObject.SendMessage ("OffLadder", ladderMovement, SendMessageOptions.RequireReceiver);
	}
	
	void FixedUpdate ()
	{
		// Only do this part if the player is latched to a ladder
		if (!latchedToLadder)
			return;

		if(trigger == true)
			RaycastCheck ();
		
		// Let the player go off the ladder
		if (CFInput.GetKey(KeyCode.Space)) {
			UnlatchLadder ();
		}
		
		Vector3 upDownMove;  // Stores the up/down movement the player needs to make
		
		// Get up/down movement input and apply individual effects of camera facing direction (ladder is not vertical)
		upDownMove = climbDirection.normalized;
		upDownMove = upDownMove * CFInput.GetAxis("Vertical");
		
		// Reverse directions if the player is facing downward
		if (Camera.main.transform.forward.y > climbDownThreshold)
			upDownMove = upDownMove * 1;
		else
			upDownMove = upDownMove * -1;
		
		// Apply lateral movement when the player is in the landing pad
		if (inLandingPad) {
			lateralMove = new Vector3 (CFInput.GetAxis ("Horizontal"), 0, CFInput.GetAxis ("Vertical"));
		} else {
			lateralMove = new Vector3 (CFInput.GetAxis ("Horizontal"), 0, 0);
		}

		// Convert lateral movement vector from local coordinates to world coordinates (transform.TransformDirection) and apply player rotation
		lateralMove = transform.TransformDirection (lateralMove);

		ladderMovement = upDownMove + lateralMove;
		
		// Move the character and update the controller's state
		controller.Move (ladderMovement * climbSpeed * Time.deltaTime);
	}



	void RaycastCheck(){
		RaycastHit hit;
		Vector3 capsuleBottom = transform.position + controller.center + Vector3.up * (-controller.height * 0.5f);
		Vector3 capsuleTop = capsuleBottom + Vector3.up * controller.height;
		
		if (!Physics.CapsuleCast (capsuleBottom, capsuleTop, controller.radius, transform.forward, out hit, controller.radius)) {
			UnlatchLadder ();
		}
	}
}
