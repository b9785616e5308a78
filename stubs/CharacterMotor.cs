// Replacement for the engine's standard CharacterMotor script: written from the game's calls (CharacterMoveScript2D, DashAndBlock, WinState), not the original.
using System;
using UnityEngine;

/// <summary>
/// Moves a character in the x-y plane through the CharacterController on the same object:
/// horizontal speed follows the wanted speed within an acceleration limit, gravity pulls down,
/// and a held jump button starts a jump from the ground.
/// </summary>
public class CharacterMotor : MonoBehaviour
{
	[Serializable]
	public class Movement
	{
		/// <summary>Horizontal speed change allowed per second on the ground.</summary>
		public float maxGroundAcceleration = 30f;
		/// <summary>Horizontal speed change allowed per second in the air.</summary>
		public float maxAirAcceleration = 20f;
		/// <summary>Downward acceleration, a positive number.</summary>
		public float gravity = 20f;
		/// <summary>Fastest downward speed; 0 together with gravity 0 holds the character in the air.</summary>
		public float maxFallSpeed = 20f;
		/// <summary>Current velocity in units per second.</summary>
		public Vector3 velocity = Vector3.zero;
	}

	[Serializable]
	public class Jumping
	{
		public bool enabled = true;
		/// <summary>Height of a jump whose button is let go at once.</summary>
		public float baseHeight = 1f;
		/// <summary>Height added when the button is held for the whole rise.</summary>
		public float extraHeight = 4.1f;
	}

	public Movement movement = new Movement();
	public Jumping jumping = new Jumping();

	/// <summary>Wanted velocity; only x is used, as the wanted horizontal speed.</summary>
	public Vector3 inputMoveDirection = Vector3.zero;
	/// <summary>Whether the jump button is held.</summary>
	public bool inputJump = false;
	/// <summary>Standing on something; set from each move's result (scripts may also set it).</summary>
	public bool grounded = false;

	/// <summary>How far a grounded character reaches down each frame to stay on what it stands on.</summary>
	const float GroundProbe = 0.05f;

	bool inJump;
	bool jumpHoldUsed;
	bool extraRise;
	CharacterController controller;

	public bool IsGrounded()
	{
		return grounded;
	}

	/// <summary>True from the start of a jump until the character lands.</summary>
	public bool IsJumping()
	{
		return inJump;
	}

	void Update()
	{
		float dt = Time.deltaTime;
		if (dt <= 0f)
			return;
		if (controller == null)
			controller = GetComponent<CharacterController>();

		Vector3 v = movement.velocity;
		float oldX = v.x;
		float oldY = v.y;

		// Horizontal: toward the wanted speed, at most the allowed acceleration.
		float accel = grounded ? movement.maxGroundAcceleration : movement.maxAirAcceleration;
		v.x = Mathf.MoveTowards(v.x, inputMoveDirection.x, Mathf.Max(0f, accel) * dt);

		// On the ground there is no upward speed unless a jump starts.
		if (grounded)
			v.y = Mathf.Min(0f, v.y);

		// Jump: one per press of the button, from the ground.
		bool startedJump = false;
		if (!inputJump)
		{
			jumpHoldUsed = false;
			extraRise = false;
		}
		else if (grounded && !jumpHoldUsed && jumping.enabled)
		{
			float jumpSpeed = Mathf.Sqrt(2f * Mathf.Max(0f, movement.gravity) * Mathf.Max(0f, jumping.baseHeight));
			if (jumpSpeed > 0f)
			{
				v.y = jumpSpeed;
				oldY = jumpSpeed;
				inJump = true;
				extraRise = true;
				jumpHoldUsed = true;
				grounded = false;
				startedJump = true;
			}
		}

		// Gravity, lighter while the jump is held on the way up so the rise reaches
		// baseHeight + extraHeight.
		float g = movement.gravity;
		if (inJump && extraRise && inputJump && v.y > 0f)
		{
			float full = jumping.baseHeight + Mathf.Max(0f, jumping.extraHeight);
			if (full > 0f && jumping.baseHeight > 0f)
				g = g * jumping.baseHeight / full;
		}
		else
		{
			extraRise = false;
		}
		v.y -= g * dt;
		if (v.y < -movement.maxFallSpeed)
			v.y = -Mathf.Max(0f, movement.maxFallSpeed);
		v.z = 0f;

		// Average of old and new speed: exact for steady acceleration.
		Vector3 move = new Vector3((oldX + v.x) * 0.5f * dt, (oldY + v.y) * 0.5f * dt, 0f);
		if (grounded && !startedJump && move.y > -GroundProbe)
			move.y = -GroundProbe;

		if (controller != null)
		{
			CollisionFlags flags = controller.Move(move);
			if ((flags & CollisionFlags.Below) != 0)
			{
				grounded = true;
				inJump = false;
				extraRise = false;
				if (v.y < 0f)
					v.y = 0f;
			}
			else
			{
				grounded = false;
			}
			if ((flags & CollisionFlags.Above) != 0 && v.y > 0f)
			{
				v.y = 0f;
				extraRise = false;
			}
			if ((flags & CollisionFlags.Sides) != 0)
				v.x = 0f;
		}
		else
		{
			transform.position = transform.position + move;
			grounded = false;
		}

		movement.velocity = v;
	}
}
