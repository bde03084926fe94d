/*
 * Moves a body with a CharacterController, using the public input fields, which are set from
 * outside. Each frame, unless it is on a ladder, it picks a speed, adds a jump or gravity, moves
 * the body, and then refreshes grounded, Walking and Running from the result. OnLadder hands the
 * body over to ladder code, and OffLadder gives it back with a starting velocity.
 */
using UnityEngine;

[RequireComponent(typeof(CharacterController))]
public class FPScontroller : MonoBehaviour
{
    public float walkSpeed = 6;
    public float runSpeed = 10;
    public float crouchSpeed = 3;
    public float jumpSpeed = 8;
    public float gravity = 20;

    [HideInInspector]
    public Vector3 inputMoveDirection;
    [HideInInspector]
    public bool inputRun, inputJump, inputCrouch;

    public bool crouch, prone, grounded, Walking, Running;

    CharacterController controller;
    Vector3 velocity;
    bool onLadder;

    void Awake()
    {
        controller = GetComponent<CharacterController>();
    }

    void Update()
    {
        if (onLadder)
            return;
        // inputCrouch acts as a toggle: every frame in which it is true flips crouch once.
        if (inputCrouch)
            crouch = !crouch;
        // Steering only on the ground; in the air the last velocity carries on.
        if (grounded)
        {
            // Crouch wins over run, so crouch plus inputRun gives crouchSpeed, 3. The length of
            // inputMoveDirection also scales the speed: a length of 0.5 at walkSpeed 6 gives 3.
            velocity = inputMoveDirection * (crouch ? crouchSpeed : inputRun ? runSpeed : walkSpeed);
            velocity.y = inputJump ? jumpSpeed : 0;
        }
        // Gravity also applies on the ground. A jump at 8 with gravity 20 at 50 fps starts at 8 -
        // 0.4 = 7.6 units per second.
        velocity.y -= gravity * Time.deltaTime;
        controller.Move(velocity * Time.deltaTime);
        // grounded is read after Move, so next frame's steering depends on this frame's contact.
        grounded = controller.isGrounded;
        Walking = grounded && inputMoveDirection != Vector3.zero;
        Running = Walking && inputRun;
    }

    void OnLadder()
    {
        onLadder = true;
    }

    /// <summary>
    /// The velocity handed in keeps the body moving through the air until it lands.
    /// </summary>
    void OffLadder(Vector3 ladderVelocity)
    {
        onLadder = false;
        velocity = ladderVelocity;
    }
}
