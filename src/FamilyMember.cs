using UnityEngine;

/// <summary>
/// A mate (family numbers 1-3) or the cub (4) of the player's family; the number is also its slot
/// in the character editor. Once it is a friend it follows the player, howls with it and runs at
/// the enemy the player calls it to; the first mate in a family without a cub bears one.
/// </summary>
public class FamilyMember : MonoBehaviour {
	public int familyNumber;
	public GameObject model;
	public SkinnedMeshRenderer[] meshRenderers;
	public int tatooMatIndex = 1;

	const int cubNumber = 4;
	// A follower walks once it is farther than followDistance from the player and stops inside
	// stopDistance; beyond runDistance it runs until it is back inside followDistance.
	const float stopDistance = 3f;
	const float followDistance = 5f;
	const float runDistance = 12f;
	// Scaled by fixedDeltaTime as in FamilyInteraction: 2 and 5 units per second at a 0.02 step.
	const float walkSpeed = 100f;
	const float runSpeed = 250f;
	// A helper stands this far from the enemy, on the side its offset names, and bites once a
	// second while it is in reach.
	const float attackDistance = 3f;
	const float biteInterval = 1f;

	Constants.FamilyMemberState state = Constants.FamilyMemberState.kFamilyMemberFree;
	Transform myTransform;
	Rigidbody myRigidBody;
	Animator myAnimator;
	Transform playerTransform;
	Rigidbody playerRigidBody;
	Enemy targetEnemy;
	Vector3 helpOffset;
	int damageFactor;
	string currentTrigger;
	bool isGivingBirth;

	void Awake() {
		myTransform = transform;
		myRigidBody = GetComponent<Rigidbody>();
		myAnimator = model.GetComponent<Animator>();
	}

	void Start() {
		// A friend from an earlier game joins the family as soon as it and the player are in the scene.
		if (Controller.IsFamilyFriend(familyNumber)) {
			if (GameController.SharedController().player) {
				OnInitPlayer();
			} else {
				GameController.SharedController().onInitPlayer += OnInitPlayer;
			}
		}
	}

	void OnInitPlayer() {
		GameController.SharedController().onInitPlayer -= OnInitPlayer;
		PlaceInfrontOfPlayer();
		Join();
	}

	void FixedUpdate() {
		if (state == Constants.FamilyMemberState.kFamilyMemberFollow) {
			Follow();
		} else if (IsHelping) {
			FightEnemy();
		}
	}

	public void Unlock() {
		Controller.UnlockFamilyMember(familyNumber);
		Controller.MakeFamilyFriend(familyNumber);
		GameController.SharedController().ShowFamilyAlert();
		Join();
	}

	public void UnlockOnly() {
		Controller.UnlockFamilyMember(familyNumber);
	}

	void Join() {
		KTPlayer player = GameController.SharedController().player;
		playerTransform = player.transform;
		playerRigidBody = player.GetComponent<Rigidbody>();
		if (!player.familyMembers.Contains(this)) {
			player.familyMembers.Add(this);
		}
		player.CheckForEnablingCallButton();

		gameObject.layer = LayerMask.NameToLayer("Family");
		myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
		state = Constants.FamilyMemberState.kFamilyMemberFollow;
		UpdateTexture();
		UpdateTatoo();
		CheckForBirth();
	}

	void CheckForBirth() {
		// Only one mate gives birth, and only while the family has no cub.
		if (familyNumber == cubNumber || Controller.IsCubBorned()) {
			return;
		}
		foreach (FamilyMember member in GameController.SharedController().player.familyMembers) {
			if (member.isGivingBirth) {
				return;
			}
		}

		isGivingBirth = true;
		BecomeIdle(true, false);
		// FamilyBirth enables this again before it calls StopBirth.
		enabled = false;
		FamilyBirth birth = GetComponent<FamilyBirth>();
		if (!birth) {
			birth = gameObject.AddComponent<FamilyBirth>();
		}
		birth.Init(myAnimator, myRigidBody);
		currentTrigger = "Tired";
	}

	public void StopBirth() {
		isGivingBirth = false;
		myRigidBody.constraints = RigidbodyConstraints.FreezeRotation;
		// FamilyBirth sets the Idle trigger itself.
		currentTrigger = "Idle";
		state = Constants.FamilyMemberState.kFamilyMemberFollow;
	}

	public void HideMapIcon() {
		if (GetComponent<bl_MiniMapItem>()) {
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
			Destroy(GetComponent<bl_MiniMapItem>());
		}
	}

	public void Howl() {
		BecomeIdle(true, false);
		Animate("Howl");
	}

	public void StopHowling() {
		BecomeIdle(false, true);
	}

	/// <summary>
	/// Stands the members in a row three units ahead of the player, 1.5 units apart, facing its way.
	/// </summary>
	public void PlaceInfrontOfPlayer() {
		Transform player = GameController.SharedController().player.transform;
		myTransform.position = player.position + player.forward * 3f + player.right * ((familyNumber - 2) * 1.5f);
		myTransform.rotation = player.rotation;
	}

	/// <summary>
	/// Leaves any fight and stops: a member told to stay in place waits where it is, any other
	/// goes back to following the player.
	/// </summary>
	public void BecomeIdle(bool stayInPlace, bool playIdleAnimation) {
		if (state == Constants.FamilyMemberState.kFamilyMemberFree) {
			return;
		}
		CancelInvoke("Bite");
		targetEnemy = null;
		state = stayInPlace ? Constants.FamilyMemberState.kFamilyMemberIdle : Constants.FamilyMemberState.kFamilyMemberFollow;
		StopMoving();
		if (playIdleAnimation) {
			Animate("Idle");
		}
	}

	/// <summary>
	/// Sends a following member at the enemy, to stand on the side the offset names (in the
	/// player's frame) and bite with the player's damage times damageFactor. False when it cannot
	/// come or is already fighting another enemy.
	/// </summary>
	public bool Help(int damageFactor, Vector3 offset, Transform enemy) {
		Enemy theEnemy = enemy.GetComponent<Enemy>();
		if (IsHelping) {
			return targetEnemy == theEnemy;
		}
		if (!enabled || state != Constants.FamilyMemberState.kFamilyMemberFollow || !IsAlive(theEnemy)) {
			return false;
		}
		this.damageFactor = damageFactor;
		helpOffset = offset;
		targetEnemy = theEnemy;
		state = Constants.FamilyMemberState.kFamilyMemberRunning;
		return true;
	}

	public bool IsHelping {
		get { return state == Constants.FamilyMemberState.kFamilyMemberRunning || state == Constants.FamilyMemberState.kFamilyMemberAttacking; }
	}

	/// <summary>
	/// An enemy has been sent at this mate: it leaves the player and goes to meet it.
	/// </summary>
	public void RegisterDelegate() {
		foreach (Enemy enemy in FindObjectsOfType<Enemy>()) {
			if (enemy.playerMate == this && IsAlive(enemy)) {
				BecomeIdle(false, false);
				Help(1, Vector3.zero, enemy.transform);
				return;
			}
		}
	}

	public void UpdateTexture() {
		int textureIndex = Controller.GetTextureIndex(familyNumber);

		for (int i = 0; i < meshRenderers.Length; i++) {
			meshRenderers[i].material = GameController.SharedController().characterEditor.mats[textureIndex];
		}
	}

	public void UpdateTatoo() {
		int tatooIndex = Controller.GetTatooIndex(familyNumber);
		for (int i = 0; i < meshRenderers.Length; i++) {
			meshRenderers[i].materials[tatooMatIndex].mainTexture = GameController.SharedController().characterEditor.tatooTextures[tatooIndex];
		}
	}

	void Follow() {
		Vector3 toPlayer = playerTransform.position - myTransform.position;
		toPlayer.y = 0f;
		float dist = toPlayer.magnitude;
		if (dist > runDistance || (currentTrigger == "Run" && dist > followDistance)) {
			MoveAlong(toPlayer, RunSpeed(), "Run");
		} else if (dist > followDistance || (currentTrigger != "Idle" && dist > stopDistance)) {
			// Near the player it keeps the player's pace, running while the player runs.
			float speed = Mathf.Max(walkSpeed * Time.fixedDeltaTime, PlayerSpeed());
			MoveAlong(toPlayer, speed, speed > walkSpeed * Time.fixedDeltaTime ? "Run" : "Walk");
		} else {
			StopMoving();
			Animate("Idle");
		}
	}

	void FightEnemy() {
		if (!IsAlive(targetEnemy)) {
			BecomeIdle(false, false);
			return;
		}
		Vector3 toPlace = targetEnemy.transform.position + playerTransform.TransformDirection(helpOffset) * attackDistance - myTransform.position;
		toPlace.y = 0f;
		if (state == Constants.FamilyMemberState.kFamilyMemberRunning) {
			if (toPlace.magnitude > attackDistance * 0.5f) {
				MoveAlong(toPlace, RunSpeed(), "Run");
			} else {
				state = Constants.FamilyMemberState.kFamilyMemberAttacking;
				StopMoving();
				Bite();
				InvokeRepeating("Bite", biteInterval, biteInterval);
			}
		} else if (toPlace.magnitude > attackDistance) {
			// The enemy moved out of reach: run after it again.
			CancelInvoke("Bite");
			state = Constants.FamilyMemberState.kFamilyMemberRunning;
		} else {
			StopMoving();
			Vector3 toEnemy = targetEnemy.transform.position - myTransform.position;
			toEnemy.y = 0f;
			if (toEnemy != Vector3.zero) {
				myTransform.forward = toEnemy;
			}
		}
	}

	void Bite() {
		if (state != Constants.FamilyMemberState.kFamilyMemberAttacking || !IsAlive(targetEnemy)) {
			BecomeIdle(false, false);
			return;
		}
		currentTrigger = "Attack";
		myAnimator.SetTrigger("Attack");
		targetEnemy.ApplyDamage(GameController.SharedController().player.DamageValue * damageFactor, -1);
	}

	bool IsAlive(Enemy enemy) {
		return enemy && enemy.gameObject.activeInHierarchy && enemy.State != Constants.EnemyState.kEnemyDead && enemy.State != Constants.EnemyState.kEnemyEaten;
	}

	/// <summary>
	/// Faster than the player moves on the ground, so a running member catches up.
	/// </summary>
	float RunSpeed() {
		return Mathf.Max(runSpeed * Time.fixedDeltaTime, PlayerSpeed() * 1.25f);
	}

	float PlayerSpeed() {
		Vector3 playerVelocity = playerRigidBody.velocity;
		playerVelocity.y = 0f;
		return playerVelocity.magnitude;
	}

	void MoveAlong(Vector3 direction, float speed, string trigger) {
		myTransform.forward = direction.normalized;
		Vector3 v = direction.normalized * speed;
		// The vertical velocity is kept for gravity.
		v.y = myRigidBody.velocity.y;
		myRigidBody.velocity = v;
		Animate(trigger);
	}

	void StopMoving() {
		myRigidBody.velocity = new Vector3(0f, myRigidBody.velocity.y, 0f);
	}

	void Animate(string trigger) {
		// A trigger is set only on a change, so a clip is not restarted every step.
		if (currentTrigger != trigger) {
			currentTrigger = trigger;
			myAnimator.SetTrigger(trigger);
		}
	}
}
