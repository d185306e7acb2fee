using UnityEngine;
using Axis = VirtualInput.Axis;

/// <summary>
/// Simplistic third person movement and physics controller
/// 
/// Movement is relative to the camera's yaw angle
/// 
/// Disclaimer: note that the sensitivity values are hardcoded for readability and self-containment
/// </summary>
public class CameraRelativeMovement : MonoBehaviour
{
	#region Inspector

	[SerializeField, Tooltip("Ground movement speed")]
	protected float movementSpeed = 5.0f;

	[SerializeField, Tooltip("Player rotation speed")]
	protected float rotationSpeed = 3.0f;

	[SerializeField, Tooltip("Jump speed")]
	protected float jumpSpeed = 8.0f;

	[SerializeField, Tooltip("Limiter for ground speed while jumping")]
	protected float inAirMultiplier = 0.25f;

	[SerializeField, Tooltip("Main camera reference, leave empty for auto-detect")]
	protected Transform cameraTransform;

	[SerializeField, Tooltip("VirtualAxis to use for horizontal movement")]
	protected Axis horizontalAxis = Axis.Horizontal;

	[SerializeField, Tooltip("VirtualAxis to use for vertical movement")]
	protected Axis verticalAxis ;
	#endregion

	#region Properties

	private Transform transformRef;
	private Rigidbody rigidbodyRef;
	private CharacterController characterRef;

	private Vector2 movementAxis;
	private Vector3 normalizedMovement;
	private Vector3 velocity;

	#endregion

	#region Unity Lifecycle

	void OnEnable()
	{
		this.transformRef = this.transform;
		this.rigidbodyRef = this.GetComponent<Rigidbody>();
		this.characterRef = this.GetComponent<CharacterController>();

		// A CharacterController takes priority over a Rigidbody when both are present.
		if (characterRef == null && rigidbodyRef == null)
		{
			Debug.LogWarning("CameraRelativeMovement > character needs either Rigidbody or CharacterController attached");
			this.enabled = false;
			return;
		}

		movementAxis = Vector2.zero;
		normalizedMovement = Vector3.zero;
		velocity = Vector3.zero;

		if (cameraTransform == null)
		{
			// Requires a camera tagged MainCamera when no reference is assigned.
			cameraTransform = Camera.main.transform;
		}
	}


	/// <summary>
	/// Rotate character to face direction of travel, undefined if no movement
	/// </summary>
	private void FaceMovementDirection()
	{
		var vel = characterRef != null ? characterRef.velocity : rigidbodyRef.velocity;
		vel.y = 0.0f;

		// Skips near-zero speeds, where LookRotation has no usable direction. Example:
		// rotationSpeed 3 at 60 fps blends 5% per frame.
		if (vel.magnitude > 0.1f)
		{
			transformRef.rotation = Quaternion.Slerp(transformRef.rotation, Quaternion.LookRotation(vel.normalized), rotationSpeed * Time.deltaTime);
		}
	}

	/// <summary>
	/// Easier to compute normalization and rotation myself rather than using Unity's native methods
	/// </summary>
	void Update()
	{
		// update player transform
		VirtualInput.UpdateAxis(ref movementAxis, horizontalAxis, verticalAxis);
		float distanceToOrigin = movementAxis.magnitude;
		// Atan2(x, y) measures the angle from forward. Example: input (1, 0) gives π/2, rebuilt as
		// (1, 0, 0). Zero input gives angle 0, but distance 0 then cancels any movement.
		float rotation = distanceToOrigin != 0 ? Mathf.Atan2(movementAxis.x, movementAxis.y) : 0.0f;
		normalizedMovement.Set(Mathf.Sin(rotation), 0, Mathf.Cos(rotation));
		Vector3 movement = cameraTransform.TransformDirection(normalizedMovement);
		// Flattening keeps camera pitch from slowing movement. If the camera looks straight down,
		// forward flattens to zero and stays zero, so that input does nothing.
		movement.y = 0;
		movement.Normalize();
		// Magnitude comes back from the stick. Example: half deflection at speed 5 moves 2.5 units
		// per second.
		movement *= movementSpeed * distanceToOrigin;

		// physics-based movement
		if (characterRef != null)
		{
			UpdateCharacter(movement);
		}
		else
		{
			UpdateRigidbody(movement);
		}
		
		FaceMovementDirection();
	}

	private void UpdateCharacter(Vector3 movement)
	{
		// air mechanics
		if (!characterRef.isGrounded)
		{
			// Fall speed builds only while airborne, and horizontal control drops to a quarter by
			// default.
			velocity.y += Physics.gravity.y * Time.deltaTime;
			movement.x *= inAirMultiplier;
			movement.z *= inAirMultiplier;
		}
		movement += velocity;
		// Gravity is added every frame, grounded or not, so each Move presses into the ground.
		movement += Physics.gravity;
		// Turns speeds into this frame's displacement.
		movement *= Time.deltaTime;

		// move character
		characterRef.Move(movement);

		// reset when grounded
		if (characterRef.isGrounded)
		{
			// Clears accumulated fall speed on landing.
			velocity = Vector3.zero;
		}
	}
	
	private void UpdateRigidbody(Vector3 movement)
	{
	}

	#endregion
}
