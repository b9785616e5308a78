/*
 * Turns one player's controller input into movement and jump requests for a CharacterMotor, picks
 * sprite animation clips from the motor's state, and spawns landing and jump effects. The input
 * device comes from the DashAndBlock component on the same object, and input is read only while
 * canMove is true and assignedPLayer is above zero. DisableAllMovement and EnableAllMovement
 * freeze and restore the motor settings cached in Awake.
 */
using UnityEngine;

[AddComponentMenu("Character/FPS Input Controller")]
[RequireComponent(typeof(CharacterMotor))]
public class CharacterMoveScript2D : MonoBehaviour {
	
	public float deadZone = 0.2f;
	public float speed = 90.0f;
	public float JumpForce = 2.0f;
	public bool canMove = true;
	private bool aActiv = false;
	public int assignedPLayer;
	
	private float xIn, yIn;
	private float x, y;
	 
	private CharacterMotor controller;
	private Transform mTrans;
	
	public GameObject GroundEffect = null;
	public GameObject JumpEffect = null;
	public AudioSource[] SoundEffects = null;
	private bool allreadyHitGround = false;
	private bool allreadyJumpd = false;

	private SpriteAnimationManager animationManager;

	//Movement stats;
	private float maxFallSpd;
	private float maxGroundAcc;
	private float grav;

	//Player Controller
	private InControl.InputDevice myDevice;
	/// <summary>
	/// Set once DashAndBlock has no device; after that, GetInput never reads input again and the
	/// last stick values stay in place.
	/// </summary>
	private bool isNull = false;

	void Awake() {
		animationManager = GetComponent<SpriteAnimationManager> ();
		mTrans = transform;
		controller = GetComponent<CharacterMotor>();
		// Cached so that EnableAllMovement can restore these values after DisableAllMovement sets
		// them to zero.
		maxFallSpd = controller.movement.maxFallSpeed;
		maxGroundAcc = controller.movement.maxGroundAcceleration;
		grav = controller.movement.gravity;
	}
	
	void GetInput()
	{
		if (!isNull) {
			if (myDevice == null) {
				myDevice = GetComponent<DashAndBlock>().MyInputDevice;
					if ( GetComponent<DashAndBlock>().MyInputDevice == null) {
						isNull = true;
						return;
				}
			}
			if(myDevice.Action1)
			{	aActiv = true;
			}
			else
			{	aActiv = false;
			}
			xIn = myDevice.LeftStickX;
			yIn = myDevice.LeftStickY;
			
			// D-pad presses override the analog stick on each axis and give full-strength input of
			// 1 or -1.
			if(myDevice.DPadUp)
			{
				yIn = 1;
			}
			else if(myDevice.DPadDown)
			{
				yIn = -1;
			}
			else if(myDevice.LeftStickY == 0)
			{
				yIn = 0;
			}
			
			if(myDevice.DPadLeft)
			{
				xIn = -1;
			}
			else if(myDevice.DPadRight)
			{	
				xIn = 1;
			}
			else if(myDevice.LeftStickX == 0)
			{
				xIn = 0;
			}
		}
	}
	
	//check when landed and mirror hit animation
	// Update is called once per frame
	void Update () {
		if (canMove && assignedPLayer > 0) {
			GetInput ();
			// Get the input vector from kayboard or analog stick
			
			Vector3 directionVector = new Vector3 (xIn, yIn, 0);
			
			Vector3 moveDir;
			
			// Input shorter than deadZone is treated as no movement.
			if (directionVector.magnitude > deadZone) {	// don't walk or run if stick is in deadzone
				moveDir = directionVector;
			} else {
				moveDir = Vector3.zero;
			}
			
			if (moveDir != Vector3.zero) {
				if (animationManager.IsPlaying () && !animationManager.IsPlaying (2)) {
					animationManager.Play (2);
				}
				
				// Example: a stick at (0.3, 0.4) has length 0.5, which passes the 0.2 dead zone;
				// the direction becomes (0.6, 0.8), the length squared is 0.25, and the final
				// input is (0.15, 0.2). A diagonal D-pad press gives a length of about 1.41, which
				// is clamped to 1 first.
				float directionLength = directionVector.magnitude;
				moveDir /= directionLength;					// normalize
				
				
				directionLength = Mathf.Min (1, directionLength);
				// make the input vector more sensitive towards the extremes and less sensitive in the middle
				// this makes it easier to control slow speeds when using analog sticks
				directionLength = directionLength * directionLength;
				
				// multiply the normalized direction by the modified length
				moveDir = moveDir * directionLength;
			}
			
			// Clip choice: 4 while airborne and rising, 3 while airborne and falling, 5 while
			// dashing, and 1 when grounded and idle, with clip 2 chosen above for movement. Most
			// switches happen only while some animation is already playing.
			if (!controller.IsGrounded () && !GetComponent<DashAndBlock> ().isDashing ()) {
				if (controller.movement.velocity.y > 0) {
					if (animationManager.IsPlaying () && !animationManager.IsPlaying (4)) {
						animationManager.Play (4);
					}
				} else {
					if (animationManager.IsPlaying () && !animationManager.IsPlaying (3)) {
						animationManager.Play (3);
					}
				}
			} else if (GetComponent<DashAndBlock> ().isDashing ()) {
				if (!animationManager.IsPlaying (5)) {
					animationManager.Play (5);
				}
			} else {
				if (animationManager.IsPlaying () && !animationManager.IsPlaying (1) && moveDir == Vector3.zero) {
					animationManager.Play (1);
				}
			}
			
			controller.inputMoveDirection = moveDir * speed;
			controller.inputJump = aActiv;
			
			// Positive x input flips localScale.x to -1 and negative input sets it back to 1; zero
			// input keeps the last facing.
			if (xIn > 0) {
				mTrans.localScale = new Vector3 (-1, mTrans.localScale.y, 1);
			} else if (xIn < 0) {
				mTrans.localScale = new Vector3 (1, mTrans.localScale.y, 1);
			}
		} else {
			controller.inputMoveDirection = Vector3.zero;
		}

		//Ground effects
		if (IsGrounded () && !allreadyHitGround) {
			// Runs once per landing, because allreadyHitGround stays set until the character
			// leaves the ground. Global.PlayerJump takes a zero-based index, hence assignedPLayer
			// - 1.
			Instantiate (GroundEffect, new Vector3 (transform.position.x, transform.position.y, transform.position.z - 0.5f), Quaternion.identity);
			Global.PlayerJump ( assignedPLayer - 1 );
			SoundEffects [0].Play ();
			allreadyHitGround = true;
		}
		if (!IsGrounded () && allreadyHitGround ) {
			allreadyHitGround = false;
		}

		//Jump effects
		if (IsJumping () && !allreadyJumpd) {
			// IsJumping already excludes jumps flagged in allreadyJumpd, so the effect fires once
			// per jump; the flag clears only when the character is grounded again.
			Instantiate (JumpEffect, new Vector3 (transform.position.x, transform.position.y, transform.position.z + 2.5f), Quaternion.identity);
			SoundEffects [0].Play ();
			allreadyJumpd = true;
		}
		if (IsGrounded () ) {
			allreadyJumpd = false;
		}

		
	}

	void LateUpdate() {
		// Pins the character to depth 13.5 after all Update calls, matching the depth Border.TP
		// uses.
		transform.position = new Vector3 (transform.position.x, transform.position.y, 13.5f);
	}
	
	public bool IsGrounded() {
		return controller.IsGrounded();
	}
	
	public bool IsJumping() {
		if (controller.IsJumping() && !allreadyJumpd)
			return true;
		else
			return false;
	}
	
	public void DisableMove()
	{
		controller.grounded = true;
		canMove = false;
	}
	
	public void EnableMove()
	{
		canMove = true;
	}
	
	public void DisableAllMovement()
	{
		DisableMove ();
		controller.movement.maxFallSpeed = 0.0f;
		controller.movement.maxGroundAcceleration = 0.0f;
		controller.movement.gravity = 0;
		GetComponent<DashAndBlock>().DisableMovement();
	}
	public void EnableAllMovement()
	{
		EnableMove ();
		controller.movement.maxFallSpeed = maxFallSpd;
		controller.movement.maxGroundAcceleration = maxGroundAcc;
		// Gravity comes back scaled by the global gravity modifier, while the other two values
		// return to their cached amounts.
		controller.movement.gravity = grav * Global.gameMods.gravity;
		GetComponent<DashAndBlock>().EnableMovement();
	}
}
