/*
 * Drives the player camera through a small state machine. After RegisterForPlayerInitEvent and
 * player init, it starts at startingLocalPos and startingLocalAngles and eases toward targetPos
 * and targetRotation, then raises onCameraRotationComplete. In the back or top state, a mouse drag
 * or a one-finger touch orbits the camera around the target, and it eases back to targetPos once
 * input stops. SwitchCamera moves between the back and top poses through a rotating state. posDiff
 * and angleDiff are refreshed each time the camera settles.
 */
using UnityEngine;

public class KTCamera : MonoBehaviour
{
	/// <summary>
	/// Raised when the intro ease-in reaches its target; cleared on destroy so no listener outlives
	/// the camera.
	/// </summary>
	public System.Action onCameraRotationComplete;
	public float speed;
	public bool changeZPos;
	public bool isRotationInverted;

	public Vector3 startingLocalPos;
	public Vector3 startingLocalAngles;
	public Vector3 targetPos;
	public Vector3 targetRotation;

	public Vector3 topTargetPos;
	public Vector3 topTargetRotation;
	public Transform targetTransform;
	bool shouldRevert;
	[HideInInspector]
	public bool startingRotation;


	Constants.CameraState state;
	Constants.CameraState targetState;
	Vector3 posDiff = Vector3.zero;
	Vector3 angleDiff = Vector3.zero;
	Transform target;
	bool isIndependent;
	Transform ragdoll;
	Vector3 rPosDiff = Vector3.zero;
	Transform myTransform;
	bool shouldChangeZPos;

	MouseOrbitImproved mouseOrbit;

	/// <summary>
	/// LateUpdate does nothing until this sets target, and other methods use myTransform, so this
	/// must run before them.
	/// </summary>
	private void OnPlayerInit () 
	{
		GameController.SharedController ().onInitPlayer -= OnPlayerInit;
		target = GameController.SharedController ().player.transform.FindChild ("AttackCheckCollider");
		myTransform = transform;
		myTransform.localPosition = startingLocalPos;
		myTransform.localEulerAngles = startingLocalAngles;
		state = Constants.CameraState.kCameraStarting;
		startingRotation = true;
		SetUpDiffs ();
		SetMinMaxPositions ();
		mouseOrbit = GetComponent<MouseOrbitImproved> ();
	}

	void OnDestroy ()
	{
		onCameraRotationComplete = null;
	}

	void SetUpDiffs ()
	{
		// Offset of camera from target in local space; CheckForLiveRotation only tests whether it
		// is non-zero before reverting.
		posDiff = new Vector3(myTransform.localPosition.x - target.localPosition.x, myTransform.localPosition.y - target.localPosition.y, myTransform.localPosition.z - target.localPosition.z);		
		angleDiff = new Vector3 (myTransform.localEulerAngles.x - target.localEulerAngles.x,
			myTransform.localEulerAngles.y - target.localEulerAngles.y,
			myTransform.localEulerAngles.z - target.localEulerAngles.z);
	}

	void DisableStartingRotation ()
	{
		SetNormalValues ();
		SetUpDiffs ();
		SetMinMaxPositions ();
		if (onCameraRotationComplete != null) {
			onCameraRotationComplete ();
		}
	}

	public void RegisterForPlayerInitEvent ()
	{
		if (GameController.SharedController ()) {
			GameController.SharedController ().onInitPlayer += OnPlayerInit;
		}
	}

	/// <summary>
	/// Snaps to the back pose and ends the intro. It needs CameraLookAt and SWS.splineMove on the
	/// same object, since it reads them without null checks.
	/// </summary>
	public void SetNormalValues (bool stopSplineMove = false)
	{
		// While the intro look-at is still enabled, hide its spline path and disable it so it
		// stops turning the camera.
		if (GetComponent<CameraLookAt> ().enabled) {
			GetComponent<SWS.splineMove> ().pathContainer.gameObject.SetActive (false);
			GetComponent<CameraLookAt> ().enabled = false;
		}
		if (stopSplineMove) {
			GetComponent<SWS.splineMove> ().Stop ();
		}
		myTransform = transform;
		myTransform.localEulerAngles = targetRotation;
		myTransform.localPosition = targetPos;
		startingRotation = false;
		state = Constants.CameraState.kCameraBack;
	}

	// Update is called once per frame
	private void LateUpdate () 
	{
		if (target == null) {
			return;
		} 

		// GetToRotate returns false on every path, so input handling is reached each frame in the
		// back or top state.
		if (!GetToRotate ()) {
			if (state == Constants.CameraState.kCameraBack || state == Constants.CameraState.kCameraTop) {
				CheckForLiveRotation ();
			}
		}
		if (state == Constants.CameraState.kCameraRotating) {
			ChangeCameraAngles ();
		}
	}

	bool GetToRotate ()
	{
		bool toReturn = false;
		if (startingRotation) {
	
			// A factor of deltaTime moves the camera about 1/60 of the remaining way per frame at
			// 60 fps. Rotation starts only within 25 units, and below 0.1 units
			// DisableStartingRotation snaps the camera to the exact pose.
			myTransform.localPosition = Vector3.Slerp(myTransform.localPosition, this.targetPos, Time.deltaTime * 1);
			float dist = Vector3.Distance(targetPos, myTransform.localPosition);
			if (dist <= 25f) {
				myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(this.targetRotation), Time.deltaTime * 1);
				if (dist < 0.1f) {
					toReturn = false;
					DisableStartingRotation ();
				} else {
					toReturn = false;
				}
			} else {
				toReturn = false;
			}
		} 
		return toReturn;
	}
	/// <summary>
	/// Turns a fixed step per call around the target's vertical axis: 2.5° on iPhone or Android, 1°
	/// elsewhere.
	/// </summary>
	void CheckForPreDefinedRotation ()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			myTransform.RotateAround (target.position, Vector3.down, 2.5f);
		} else {
			myTransform.RotateAround (target.position, Vector3.down, 1f);
		}
	}

	void CheckForLiveRotation ()
	{
		if (startingRotation) {
			return;
		}
		// Desktop uses a left-mouse drag; mobile uses one moving finger with its pixel delta
		// scaled by 0.1. In both cases input is ignored while UsingControls is set.
		if (Application.platform != RuntimePlatform.IPhonePlayer && Application.platform != RuntimePlatform.Android) {
			if (Input.GetMouseButton(0) && !GameController.SharedController().UsingControls) {
				RotateCamera (Input.GetAxis ("Mouse X"), Input.GetAxis ("Mouse Y"), false);
			} else if (posDiff != Vector3.zero && !GameController.SharedController().UsingControls && shouldRevert) {
				RevertCamera ();
			}
		} else {
			if (!GameController.SharedController ().UsingControls && Input.touchCount == 1) {
				Touch touchOne = Input.GetTouch (0);
				if (touchOne.phase == TouchPhase.Moved) {
					RotateCamera ((touchOne.deltaPosition.x * 0.1f), (touchOne.deltaPosition.y * 0.1f), true);
				}
			} else if (posDiff != Vector3.zero && !GameController.SharedController ().UsingControls && shouldRevert) {
				RevertCamera ();
			}
		}
	}

	/// <summary>
	/// After SetupForRagdoll, keeps the camera at the recorded world offset from the ragdoll and
	/// facing it.
	/// </summary>
	void CheckForRagdollMovement ()
	{
		if (isIndependent) {
			Vector3 newPos = new Vector3 (ragdoll.position.x + rPosDiff.x, ragdoll.position.y + rPosDiff.y, ragdoll.position.z + rPosDiff.z);
			myTransform.position = newPos;
			myTransform.LookAt (ragdoll.position);
		}
	}

	/// <summary>
	/// Reparenting to the player's parent stops the camera moving with the player, and the orbit
	/// target becomes the collider's parent.
	/// </summary>
	private void DeAttachCamera ()
	{
		myTransform.parent = GameController.SharedController().player.transform.parent;
		target = target.parent;
		SetUpDiffs ();
	}

	/// <summary>
	/// Ignored until interaction is allowed and the game has started. Touch uses the opposite axis
	/// from the mouse, and isRotationInverted flips both. For example, a Mouse X of 0.5 with speed
	/// 0.2 turns 0.5 × 20 × 0.2 = 2° around the up axis.
	/// </summary>
	void RotateCamera (float xVal, float yVal, bool touch)
	{
		if (!GameController.SharedController ().CanInteract || !GameController.SharedController ().HasGameStarted) {
			return;
		}
		if (!shouldRevert) {
			SetMinMaxPositions ();
		}

		Vector3 dir = Vector3.zero;
		Vector3 dir2 = Vector3.zero; 
		Vector3 center = target.position;
		if (touch) {
			dir = Vector3.down;
			dir2 = Vector3.left;
			if (isRotationInverted) {
				dir = Vector3.up;
				dir2 = Vector3.right;
			}
		} else {
			dir = Vector3.up;
			dir2 = Vector3.right;
			if (isRotationInverted) {
				dir = Vector3.down;
				dir2 = Vector3.left;
			}
		}
		if (changeZPos) {
			// With changeZPos the orbit centre is targetTransform instead of the target.
			center = targetTransform.position;
		}

		xVal *= 20f;
		yVal *= 20f;


		myTransform.RotateAround(center, dir, xVal * speed);

		// Marks that the camera left its pose, so releasing input starts RevertCamera.
		shouldRevert = true;
	}

	/// <summary>
	/// Wraps once by 360 and then clamps, so 370 becomes 10 before clamping, while -725 only
	/// reaches -365.
	/// </summary>
	float ClampAngle (float angle, float min, float max)
	{
		if (angle < -360F) {
			angle += 360F;
		}
		if (angle > 360F) {
			angle -= 360F;
		}
		return Mathf.Clamp(angle, min, max);
	}

	/// <summary>
	/// Eases the position and rotation back at 3 × deltaTime per frame. Only the position is
	/// checked: within 0.05 units reverting stops.
	/// </summary>
	private void RevertCamera ()
	{
		Vector3 targetPos = this.targetPos;
		myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime * 3);
		Vector3 targetRot = this.targetRotation;
		myTransform.localRotation = Quaternion.Slerp(myTransform.localRotation, Quaternion.Euler(targetRot), Time.deltaTime * 3);
		float dist = Vector3.Distance (transform.localPosition, targetPos);
		if (dist < 0.05f) {
			shouldRevert = false;
		}
	}

	private void SetMinMaxPositions ()
	{
	}

	/// <summary>
	/// Eases toward the back or top pose at 2 × deltaTime. Within 0.1 units it snaps exactly,
	/// commits targetState and refreshes the offsets.
	/// </summary>
	private void ChangeCameraAngles ()
	{
		Vector3 targetPos = Vector3.zero;
		Vector3 targetAngles = Vector3.zero;
		if (targetState == Constants.CameraState.kCameraBack) {
			targetPos = this.targetPos;
			targetAngles = targetRotation;
		} else if (targetState == Constants.CameraState.kCameraTop) {
			targetPos = topTargetPos;
			targetAngles = topTargetRotation;
		}
		myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, targetPos, Time.deltaTime * 2);
		myTransform.localRotation = Quaternion.Lerp(myTransform.localRotation, Quaternion.Euler(targetAngles), Time.deltaTime * 2);
		float dist = Vector3.Distance(myTransform.localPosition, targetPos);
		if (dist <= 0.1f) {
			state = targetState;
			myTransform.localPosition = targetPos;
			myTransform.localEulerAngles = targetAngles;
			SetUpDiffs ();
			SetMinMaxPositions ();
		} 
	}

	/// <summary>
	/// Acts only in the back or top state, so calls during the intro or a switch are ignored.
	/// </summary>
	public void SwitchCamera ()
	{
		if (state == Constants.CameraState.kCameraBack) {
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraTop;
		} else if (state == Constants.CameraState.kCameraTop) {
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraBack;
		}
	}

	/// <summary>
	/// Snaps straight to the back pose; myTransform must already be set by player init or
	/// SetNormalValues.
	/// </summary>
	public void ResetCamera () 
	{
		myTransform.localPosition = targetPos;
		myTransform.localEulerAngles = targetRotation;
		SetUpDiffs ();
		SetMinMaxPositions ();
		state = Constants.CameraState.kCameraBack;
	}

	public void SetupForRagdoll (Transform trg)
	{
		ragdoll = trg;
		// Records the camera's world offset from the ragdoll, which CheckForRagdollMovement keeps
		// once isIndependent is set.
		rPosDiff = new Vector3 (transform.position.x - trg.position.x, transform.position.y - trg.position.y, transform.position.z - trg.position.z);
	
		isIndependent = true;
	}

	public void RotateEndCamera ()
	{
	}
}
