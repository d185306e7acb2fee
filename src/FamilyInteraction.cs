/*
 * Runs a wild family member through a small state machine. It sits a quarter second after Start;
 * the player entering its trigger sends it walking toward the player, and an attack check collider
 * touching it then makes it howl with the player through a spline camera shot before, four seconds
 * later, restoring camera and UI, unlocking the member and removing this component. From the
 * asking state, FightPlayer instead attacks, runs away and destroys the object.
 */
using UnityEngine;

public class FamilyInteraction : MonoBehaviour {
	Animator myAnimator;
	Transform myTransform;
	Rigidbody myRigidBody;

	/// <summary>
	/// Every transition method checks this first, so a repeated trigger or a late Invoke does
	/// nothing outside its expected state.
	/// </summary>
	FamilyInteractionState state;

	Transform playerTransform;
	/// <summary>
	/// Speeds are multiplied by fixedDeltaTime, so 100 at a 0.02 s step gives a velocity of 2 units
	/// per second.
	/// </summary>
	const float walkSpeed = 100f;
	const float runSpeed = 250f;

	void Start () {
		myAnimator = GetComponent<FamilyMember>().model.GetComponent<Animator>();
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody>();

		Invoke("Sit",0.25f);
	}

	void Update()
	{
		if(state == FamilyInteractionState.kMovingTowardsPlayer)
		{
			myTransform.LookAt(playerTransform.position);
		}
	}

	void FixedUpdate()
	{
		if(state == FamilyInteractionState.kMovingTowardsPlayer)
		{
			Vector3 v = myTransform.forward * walkSpeed * Time.fixedDeltaTime;
			// Keeps the current vertical velocity so gravity still acts while walking.
			v.y = myRigidBody.velocity.y;
			myRigidBody.velocity = v;
		}
		else if(state == FamilyInteractionState.kRunningAway)
		{
			Vector3 v = myTransform.forward * runSpeed * Time.fixedDeltaTime;
			v.y = myRigidBody.velocity.y;
			myRigidBody.velocity = v;
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Player"))
		{
			// Removing the trigger sphere stops further Player enters; MoveTowardsPlayer only acts
			// from kIdle anyway.
			Destroy(GetComponent<SphereCollider>());
			MoveTowardsPlayer();
		}
		else if(other.CompareTag("AttackCheckCollider"))
		{
			BecomeFamily();
		}
	}

	void CheckForQuestCompletion()
	{
	}

	void Sit()
	{
		myAnimator.SetTrigger("Sit");
		state = FamilyInteractionState.kIdle;
		GetComponent<FamilyMember>().enabled = false;
	}

	void MoveTowardsPlayer()
	{
		if(state == FamilyInteractionState.kIdle)
		{
			playerTransform = GameController.SharedController().player.transform;
			state = FamilyInteractionState.kMovingTowardsPlayer;
			myAnimator.SetTrigger("Walk");
			// Only rotation stays frozen, so the velocity set in FixedUpdate can move the body
			// while LookAt steers it.
			myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
		}
	}

	void FightPlayer()
	{
		if(state == FamilyInteractionState.kAskingPlayer)
		{
			state = FamilyInteractionState.kFightingPlayer;
			myAnimator.SetTrigger("Attack");
			Invoke("RunAway",4f);
		}
	}

	void RunAway()
	{
		if(state == FamilyInteractionState.kFightingPlayer)
		{
			state = FamilyInteractionState.kRunningAway;
			myAnimator.SetTrigger("Run");
			myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
			// Turns to face the opposite way so the run velocity carries it back along its last
			// heading.
			myTransform.forward = myTransform.forward * -1;

			GetComponent<FamilyMember>().UnlockOnly();
			CheckForQuestCompletion();

			Invoke("RemoveMe",8f);
		}
	}

	void RemoveMe()
	{
		GetComponent<FamilyMember>().HideMapIcon();
		Destroy(this.gameObject);
	}

	void BecomeFamily()
	{
		if(state == FamilyInteractionState.kMovingTowardsPlayer)
		{
			state = FamilyInteractionState.kBecomingFamily;

			GameController.SharedController().uiController.DisableGameUI();
			Camera.main.GetComponent<KTCamera>().enabled = false;
			myAnimator.SetTrigger("Howl");
			GameController.SharedController().soundManager.PlayClanFoundSound();
			playerTransform.GetComponent<KTPlayer>().Howl(false);
			GameController.SharedController().StopJoystickMovement();
			Camera.main.GetComponent<SWS.splineMove>().StartMove();
			Camera.main.GetComponent<SWS.splineMove>().pathContainer.enabled = true;
			Camera.main.GetComponent<CameraLookAt>().enabled = true;
			gameObject.layer = LayerMask.NameToLayer("Family");

			Invoke("ReturnToNormalRoutine",4f);
		}
	}

	void ReturnToNormalRoutine()
	{
		GameController.SharedController().uiController.EnableGameUI();
		Camera.main.GetComponent<KTCamera>().startingRotation = true;
		Camera.main.GetComponent<KTCamera>().enabled = true;
		Camera.main.GetComponent<KTCamera>().SetNormalValues(true);
		myAnimator.SetTrigger("Idle");
		playerTransform.GetComponent<KTPlayer>().StopHowling(false);

		GetComponent<FamilyMember>().enabled = true;
		GetComponent<FamilyMember>().Unlock();
		CheckForQuestCompletion();
		// Removes only this component; the FamilyMember on the same object keeps running as a
		// family member.
		Destroy(this);
	}
}
