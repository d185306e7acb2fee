using System;
using UnityEngine;
using EnergyBarToolkit;

/// <summary>
/// One enemy or prey animal. It notices the player, chases and bites, and dies, while the state
/// changes themselves go out through its events to EnemyOfflineController or NetworkEnemy, which
/// hand them to EnemyActions. Pooled enemies are reset, placed by EnemyGenerator through Init and
/// go back to the pool through Remove.
/// </summary>
public class Enemy : MonoBehaviour {

	public Constants.EnemyType type;
	public Constants.ExtraType extra;

	public bool canAttack = true;
	public bool canFly;
	public bool attackInAir;
	public bool isColliderTriggerEnemy;
	public bool canColliderTriggerEnemyBeAttacked;
	public bool isAmbushEnemy;

	public int maxHealth = 100;
	public int damageValue = 10;
	public int rewardValue = 100;

	public float provokeDistance = 20f;
	public float attackDistance = 3f;
	public float safeDistance = 80f;
	public float runSpeed = 10f;
	public int idleSpeed = 100;

	public float flyingModelYPos;
	public float attackModelYPos;
	public float groundedModelYPos;

	public EnergyBar energyBar;
	public Animator myAnimator;
	// The trigger the player walks into to eat the body; it is switched on at death.
	public Collider eatTrigger;
	public AudioClip beginAttackClip;
	public AudioClip attackClip;

	[HideInInspector]
	public int health;
	[HideInInspector]
	public bool isOnWater, isControllable = true, isBeginAttackSoundPlayed, isEaten;
	[HideInInspector]
	public FamilyMember playerMate;
	[HideInInspector]
	public Vector3 targetDir;

	public Action<KTPlayer, bool> onProvoked;
	public Action onAttack, onBecomeSafe, onEndAttack;
	public Action<int, int> onApplyDamage;
	public Action<bool> onRemove;
	public Action<Enemy> onDeath, onRemoveFromScene;

	Constants.EnemyState state = Constants.EnemyState.kEnemyIdle;
	Transform target;
	bool isSafe, isVisible, isIdleMoving;
	float targetModelYPos;
	AudioSource attackSource;
	Color barColor;

	void Awake() {
		targetModelYPos = groundedModelYPos;
		if (energyBar && energyBar.GetComponent<FilledRendererUGUI>()) {
			barColor = energyBar.GetComponent<FilledRendererUGUI>().spriteBarColor;
		}
		attackSource = gameObject.AddComponent<AudioSource>();
		attackSource.playOnAwake = false;
		attackSource.rolloffMode = AudioRolloffMode.Linear;
		attackSource.volume = Controller.GetSFXValue();
	}

	void Start() {
		// In Start, so that a creator's change to maxHealth after Instantiate counts.
		health = maxHealth;
		if (energyBar) {
			energyBar.SetValueMax(maxHealth);
			energyBar.SetValueMin(0);
			energyBar.SetValueCurrent(health);
		}
		// A boss or clan killed in an earlier game stays gone.
		if (GetComponent<EnemyBoss>()) {
			GetComponent<EnemyBoss>().CheckIfKilled();
		}
		if (GetComponent<EnemyClanBoss>()) {
			GetComponent<EnemyClanBoss>().CheckIfKilled();
		}
		if (state == Constants.EnemyState.kEnemyIdle && !isColliderTriggerEnemy) {
			StartIdleMovement();
		}
	}

	void Update() {
		if (canFly && myAnimator) {
			Transform model = myAnimator.transform;
			model.localPosition = Vector3.Lerp(model.localPosition, new Vector3(model.localPosition.x, targetModelYPos, model.localPosition.z), Time.deltaTime * 10);
		}
		if (!isControllable || GameController.SharedController() == null) {
			return;
		}
		KTPlayer player = GameController.SharedController().player;
		if (state == Constants.EnemyState.kEnemyIdle) {
			CheckForProvoke(player);
		} else if (state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyAttacking) {
			Chase();
		} else if (state == Constants.EnemyState.kEnemyRunAway && playerTransform) {
			Vector3 away = transform.position - playerTransform.position;
			away.y = 0f;
			MoveAlong(away.normalized);
		}
	}

	void CheckForProvoke(KTPlayer player) {
		if (!canAttack || !player || player.State == Constants.PlayerState.kPlayerDead) {
			return;
		}
		float dist = Vector3.Distance(player.transform.position, transform.position);
		// A player the enemy gave up on must leave its reach once before it is noticed again.
		if (isSafe) {
			if (dist > provokeDistance) {
				isSafe = false;
			}
		} else if (dist < provokeDistance) {
			Provoked(player, false);
		}
	}

	void Chase() {
		if (!playerTransform) {
			return;
		}
		KTPlayer player = playerTransform.GetComponent<KTPlayer>();
		Transform chased = playerMate ? playerMate.transform : playerTransform;
		float dist = Vector3.Distance(chased.position, transform.position);
		if (player.State == Constants.PlayerState.kPlayerDead || dist > safeDistance) {
			if (onBecomeSafe != null) {
				onBecomeSafe();
			}
			return;
		}
		if (dist <= attackDistance) {
			StopMoving();
			if (onAttack != null) {
				onAttack();
			}
		} else if (state == Constants.EnemyState.kEnemyAttacking) {
			// Out of biting reach: EnemyActions sends it chasing again.
			if (dist > attackDistance * 1.5f && onEndAttack != null) {
				onEndAttack();
			}
		} else {
			targetDir = chased.position - transform.position;
			targetDir.y = 0f;
			targetDir = targetDir.normalized;
			MoveAlong(targetDir);
		}
	}

	void MoveAlong(Vector3 dir) {
		if (dir == Vector3.zero) {
			return;
		}
		transform.forward = Vector3.Slerp(transform.forward, dir, Time.deltaTime * 5f);
		Rigidbody body = GetComponent<Rigidbody>();
		if (body && !body.isKinematic) {
			Vector3 v = dir * runSpeed;
			v.y = body.velocity.y;
			body.velocity = v;
		} else {
			transform.position += dir * runSpeed * Time.deltaTime;
		}
	}

	void StopMoving() {
		Rigidbody body = GetComponent<Rigidbody>();
		if (body && !body.isKinematic) {
			body.velocity = new Vector3(0f, body.velocity.y, 0f);
		}
	}

	void StartIdleMovement() {
		PhysicalIdleMovement idleMovement = GetComponent<PhysicalIdleMovement>();
		if (idleMovement && GetComponent<Rigidbody>()) {
			idleMovement.InitMovement(idleSpeed);
			isIdleMoving = true;
		}
	}

	void OnCollisionEnter(Collision other) {
		if (other.gameObject.CompareTag("Water")) {
			isOnWater = true;
		}
	}

	void OnCollisionExit(Collision other) {
		if (other.gameObject.CompareTag("Water")) {
			isOnWater = false;
		}
	}

	// ---------- pool ----------

	public void Reset() {
		CancelInvoke();
		state = Constants.EnemyState.kEnemyFree;
		health = maxHealth;
		isEaten = false;
		isSafe = false;
		isBeginAttackSoundPlayed = false;
		target = null;
		playerMate = null;
		gameObject.tag = "Enemy";
		if (eatTrigger) {
			eatTrigger.enabled = false;
		}
		if (energyBar) {
			energyBar.gameObject.SetActive(true);
			energyBar.SetValueMax(maxHealth);
			energyBar.SetValueCurrent(health);
			if (energyBar.GetComponent<FilledRendererUGUI>()) {
				energyBar.GetComponent<FilledRendererUGUI>().spriteBarColor = barColor;
			}
		}
	}

	/// <summary>
	/// Turns the moving parts on or off. The renderer turns them off when the enemy leaves every
	/// camera, but a chasing enemy keeps going.
	/// </summary>
	public void EnableComponents(bool enable, bool isFromRenderer) {
		if (isFromRenderer) {
			isVisible = enable;
			if (!enable && (IsProvoked() || state == Constants.EnemyState.kEnemyRunAway)) {
				return;
			}
		}
		if (myAnimator) {
			myAnimator.enabled = enable;
		}
		Rigidbody body = GetComponent<Rigidbody>();
		if (body && state != Constants.EnemyState.kEnemyDead) {
			body.isKinematic = !enable;
		}
		PhysicalIdleMovement idleMovement = GetComponent<PhysicalIdleMovement>();
		if (idleMovement && isIdleMoving) {
			if (!enable) {
				idleMovement.StopMovement(true);
			} else if (state == Constants.EnemyState.kEnemyIdle) {
				idleMovement.ResumeMovement();
			}
		}
	}

	public bool IsFree() {
		return !gameObject.activeSelf;
	}

	public bool IsProvoked() {
		return state == Constants.EnemyState.kEnemyRunning || state == Constants.EnemyState.kEnemyAttacking;
	}

	public bool IsIdle() {
		return state == Constants.EnemyState.kEnemyIdle;
	}

	/// <summary>
	/// Activates a pooled enemy dropped at its spawn point, high above the ground, and settles it
	/// on what lies below.
	/// </summary>
	public void Init(FamilyMember mate) {
		Reset();
		playerMate = mate;
		RaycastHit hit;
		LayerMask ground = GameController.SharedController().enemyGenerator.enemyPlacementLayer;
		if (Physics.Raycast(transform.position, Vector3.down, out hit, Mathf.Infinity, ground.value)) {
			transform.position = hit.point;
		}
		state = Constants.EnemyState.kEnemyIdle;
		EnableComponents(true, false);
		PlayIdleAnimation();
		StartIdleMovement();
	}

	public bool Remove(bool isEaten) {
		bool removed = state == Constants.EnemyState.kEnemyDead;
		if (onRemove != null) {
			onRemove(isEaten);
		}
		// A body left behind goes back to the pool; an eaten one EnemyActions has already hidden.
		if (removed && !isEaten && gameObject.activeSelf) {
			gameObject.SetActive(false);
			if (onRemoveFromScene != null) {
				onRemoveFromScene(this);
			}
		}
		return removed;
	}

	// ---------- behaviour ----------

	public void Provoked(KTPlayer player, bool isForced) {
		if (onProvoked != null) {
			onProvoked(player, isForced);
		}
	}

	public void ApplyDamage(int damage, int attackerViewId) {
		if (state == Constants.EnemyState.kEnemyDead || state == Constants.EnemyState.kEnemyEaten) {
			return;
		}
		// An enemy that waits for its trigger cannot be hurt before it is set off, unless allowed.
		if (isColliderTriggerEnemy && !canColliderTriggerEnemyBeAttacked && state == Constants.EnemyState.kEnemyIdle) {
			return;
		}
		// Being hurt wakes a fighter up; prey only takes the blow.
		if (state == Constants.EnemyState.kEnemyIdle && canAttack && GameController.SharedController().player) {
			Provoked(GameController.SharedController().player, false);
		}
		if (onApplyDamage != null) {
			onApplyDamage(damage, attackerViewId);
		}
	}

	public void Die(bool playDeathAnimation) {
		state = Constants.EnemyState.kEnemyDead;
		CancelInvoke("DecreasePlayerHealth");
		StopLooking();
		StopIdleMovement(false);
		StopSpecialEffects();
		Rigidbody body = GetComponent<Rigidbody>();
		if (body) {
			body.velocity = Vector3.zero;
			body.isKinematic = true;
		}
		if (playDeathAnimation && myAnimator) {
			myAnimator.SetTrigger("Die");
		}
		SetGroundedModelPos(true);
		if (energyBar) {
			energyBar.gameObject.SetActive(false);
		}
		// The body can now be eaten or carried.
		gameObject.tag = "EatEnemy";
		if (eatTrigger) {
			eatTrigger.enabled = true;
		}
		RecordBossKill();
		if (onDeath != null) {
			onDeath(this);
		}
	}

	void RecordBossKill() {
		EnemyBoss boss = GetComponent<EnemyBoss>();
		if (boss) {
			if (boss.bossCategory == Constants.BossCategory.kBossNormal) {
				Controller.KillBoss(boss.bossType);
				GameController.SharedController().ShowBossAlert();
			} else {
				Controller.KillSuperBoss(boss.bossType);
				GameController.SharedController().ShowSuperBossAlert();
			}
			boss.Killed();
		}
		EnemyClanBoss clanBoss = GetComponent<EnemyClanBoss>();
		if (clanBoss) {
			Controller.KillEnemyClan(clanBoss.enemyClanNumber);
			GameController.SharedController().ShowEnemyClanAlert();
			clanBoss.Killed();
		}
	}

	/// <summary>
	/// The reward for the kill: points, which are also the experience the level grows from, and
	/// the kill count of its type.
	/// </summary>
	public void UpdateStats() {
		Controller.UpdateCurrency(rewardValue);
		Controller.UpdateKills((int)type, 1);
		GameController.SharedController().UpdateData(rewardValue, type, extra);
	}

	public void StopIdleMovement(bool canResume) {
		if (isIdleMoving) {
			GetComponent<PhysicalIdleMovement>().StopMovement(canResume);
		}
	}

	public void CalculateInitialDirection(Transform target) {
		targetDir = target.position - transform.position;
		targetDir.y = 0f;
		targetDir = targetDir.normalized;
		if (targetDir != Vector3.zero) {
			transform.forward = targetDir;
		}
	}

	public void SetFlyingModelPos(bool isAttacking) {
		if (canFly) {
			targetModelYPos = isAttacking ? attackModelYPos : flyingModelYPos;
		}
	}

	public void SetGroundedModelPos(bool isImmediate) {
		targetModelYPos = groundedModelYPos;
		if (isImmediate && myAnimator) {
			Transform model = myAnimator.transform;
			model.localPosition = new Vector3(model.localPosition.x, groundedModelYPos, model.localPosition.z);
		}
	}

	/// <summary>
	/// The player turns to face the enemy biting it.
	/// </summary>
	public void CheckForPlayerRotation() {
		if (playerTransform) {
			playerTransform.GetComponent<KTPlayer>().MakeLookAt(this);
		}
	}

	public void StopLooking() {
		if (playerTransform) {
			playerTransform.GetComponent<KTPlayer>().StopLookAt(this);
		}
	}

	public void CheckAndPlayAttackSound() {
		if (!isBeginAttackSoundPlayed && beginAttackClip) {
			isBeginAttackSoundPlayed = true;
			attackSource.PlayOneShot(beginAttackClip);
		}
	}

	public void PlayAttackSource() {
		if (attackClip) {
			attackSource.clip = attackClip;
			attackSource.Play();
		}
	}

	public void ShowBossNotification() {
		if (GetComponent<EnemyBoss>()) {
			GetComponent<EnemyBoss>().PlayBossSound();
		}
		if (GetComponent<EnemyClanBoss>()) {
			GetComponent<EnemyClanBoss>().PlayBossSound();
		}
		if (GetComponent<EnemyAttackNotification>()) {
			GetComponent<EnemyAttackNotification>().ShowNotification();
		}
	}

	public void StopSpecialEffects() {
		if (GetComponent<SpecialEffectEnemy>()) {
			GetComponent<SpecialEffectEnemy>().Stop();
		}
	}

	public void PlayIdleAnimation() {
		if (state == Constants.EnemyState.kEnemyIdle && myAnimator) {
			myAnimator.SetTrigger("Idle");
		}
	}

	public void PlayIdleAnim() {
		PlayIdleAnimation();
	}

	public void PlayAttackAnim() {
		if (myAnimator) {
			myAnimator.SetTrigger("Attack");
		}
	}

	/// <summary>
	/// Invoked by name while attacking: each bite hurts the player, or plays the hit on the mate
	/// the enemy was sent at.
	/// </summary>
	void DecreasePlayerHealth() {
		if (playerMate) {
			playerMate.model.GetComponent<Animator>().SetTrigger("GotHit");
		} else if (playerTransform) {
			playerTransform.GetComponent<KTPlayer>().ApplyDamage(damageValue);
		}
	}

	/// <summary>
	/// An ambusher gives up the fight and runs from the player.
	/// </summary>
	public void RunAway() {
		if (state == Constants.EnemyState.kEnemyDead || state == Constants.EnemyState.kEnemyEaten) {
			return;
		}
		CancelInvoke("DecreasePlayerHealth");
		StopLooking();
		state = Constants.EnemyState.kEnemyRunAway;
		if (myAnimator) {
			myAnimator.SetTrigger("Run");
		}
	}

	public void HideMiniMapItem() {
		if (GetComponent<bl_MiniMapItem>()) {
			GetComponent<bl_MiniMapItem>().DestroyItem(true);
			Destroy(GetComponent<bl_MiniMapItem>());
		}
	}

	public void CheckForEatQuestCompletion() {
	}

	public Constants.EnemyType Type {
		get { return type; }
	}

	public Constants.EnemyState State {
		get { return state; }
		set { state = value; }
	}

	public bool IsSafe {
		set { isSafe = value; }
	}

	public bool IsVisible {
		get { return isVisible; }
	}

	public Transform playerTransform {
		get { return target; }
		set { target = value; }
	}
}
