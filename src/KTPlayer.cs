/*
 * Runs one controllable player animal: input, a small state machine, physics, audio, eating and
 * carrying food, calling family members for help, and high flying. Move stores the joystick vector
 * and picks a walking or running state. Update turns the body, eases the model's height toward
 * targetModelYPos and feeds the Animator, and FixedUpdate turns that state into rigidbody velocity
 * or forces. Collision and trigger callbacks set shared flags such as isOnWater, isGrounded and
 * eatingEnemy, and show or hide UI buttons through GameController. Jump, attack, magic, drink and
 * death are raised as events for other components to handle. Start must run first, because it
 * caches the transform, rigidbody, collider and audio sources that every other method uses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class KTPlayer : MonoBehaviour
{
	/// <summary>
	/// Raised by Die with the id passed to it.
	/// </summary>
	public System.Action<int> onDeath;
	public System.Action onHighSpeedStart, onHighSpeedEnd;
	public System.Action onJump, onAttack;
	public System.Action<bool> onStartDrink;
	public System.Action onEndDrink;
	/// <summary>
	/// Only raised here, by ThrowFireball, ApplyInvincibility, ApplyThunderbolt and ThrowIceBall.
	/// </summary>
	public System.Action onMagicInvincible, onMagicFireball, onMagicLightening, onMagicFrostBall;

	/// <summary>
	/// Radius for the enemy search in CallFamilyMembers and the distance test in
	/// CheckForNearbyEnemies.
	/// </summary>
	public float sphereRadius;
	public float attackRadius = 5;
	/// <summary>
	/// The *ModelYPos values are targets for the model's local Y, which Update eases toward through
	/// targetModelYPos.
	/// </summary>
	public float flyingModelYPos;
	public float deathModelYPos;
	/// <summary>
	/// Start overwrites this with the model's own starting local Y, so the inspector value never
	/// takes effect.
	/// </summary>
	public float groundedModelYPos = 0.04f;
	public float swimmingYPos;
	/// <summary>
	/// While on water, Update lifts the player back up to this Y if it sinks below it.
	/// </summary>
	public float minYPos;
	public float attackModelYPos = 0.5f;
	/// <summary>
	/// StartHighFly adds this to the current local Y to get the cruising height, so a start at y 2
	/// gives 47.
	/// </summary>
	public float highFlyingYAddPos = 45;

	public bool canFly;
	public bool canChangeModelPosForSwim;
	public bool canSwim;
	public bool changeSwimPosForCub;
	public bool canChangeModelPosOnDeath;
	/// <summary>
	/// canFlyOnWalk makes Walk use the flying model height instead of the grounded one.
	/// </summary>
	public bool canHighFly, canFlyOnWalk;

	public GameObject model;
	public LayerMask terrainLayer;
	public LayerMask enemyLayer;
	public LayerMask onlineEnemyLayer;
	public AudioClip[] startingClip;
	public AudioClip[] attackingClip;
	public AudioClip[] randomSoundClip;
	public AudioClip runningClip;
	public AudioClip deathClip;
	public AudioClip jumpClip;
	public AudioClip flyingClip;
	public AudioClip swimmingClip;
	public AudioClip eatingClip;
	public AudioClip foodPickUpClip;
	public AudioClip foodDropClip;
	public MagicBall fireballPrefab;
	public MagicBall iceballPrefab;
	public Transform throwHandTransform;
	public RagdollSwitcher ragdollSwitcher;
	public Transform homeTransform;
	public Transform faceTransform;

	public Renderer[] myRenderer;
	public GameObject effectHitTarget;
	public Transform foodPickupLocation;
	public Transform foodDropLocation;
	public PlayerSpawnPoint[] spawnPoints;
	public bool canEditBaby;
	[HideInInspector]
	public Cub cub;
	//member variables
	private Transform myTransform;
	private Rigidbody myRigidBody;

	/// <summary>
	/// Changed through SetState, which guards locked states, but Move writes it directly.
	/// </summary>
	private Constants.PlayerState state;
	/// <summary>
	/// x is turn input, applied as rotation in Update; y is forward speed, used for velocity in
	/// DoPhysics and for walk, run and idle choices.
	/// </summary>
	private Vector2 movingVec = Vector2.zero;
	private Vector3 startingPos;
	private Vector3 startingAngles;

	/// <summary>
	/// Move ignores all input until CameraRotationComplete sets this.
	/// </summary>
	bool isCameraRotationComplete = false;
	[HideInInspector]
	public bool isOnWater = false;
	bool isHighFlying = false;
	bool isInAir = false;
	[HideInInspector]
	public bool isInvincible = false;
	bool isDoubleRun;
	[HideInInspector]
	public bool isDrinking, isControllable = true, isGrounded = true;
	bool isEating, isHowling, isStoppedByRoof, isPickingUpFood;
	float targetModelYPos;
	/// <summary>
	/// highFlyingRoofPosY is -1 while no roof is touching; a roof collision stores the ceiling
	/// height here.
	/// </summary>
	float myScale, highFlyingYPos, highFlyingRoofPosY = -1;
	[HideInInspector]
	public bool isSecondAttack;
	[HideInInspector]
	public int damageValue;

	/// <summary>
	/// The single enemy Look turns toward; MakeLookAt and StopLookAt manage it.
	/// </summary>
	private Enemy rotationTargetEnemy;

	/// <summary>
	/// Each source is a component added at runtime by GetAudioSource; startingSource is only
	/// created in SetupStartingSound.
	/// </summary>
	private AudioSource attackSource, runningSource, startingSource, jumpSource, eatingSource, foodPickDropSource;
	private Collider myCollider;
	private Animator modelAnimator;
	[HideInInspector]
	public Water water;
	bool isCub;
	bool canLimitEnemyArea;
	public float runningVolume = 0.2f;
	[HideInInspector]
	public Enemy eatingEnemy;
	Mushroom eatingMushroom;
	[HideInInspector]
	public List<FamilyMember> familyMembers = new List<FamilyMember>();
	[HideInInspector]
	public Material normalMat;
	public Material invincibilityMat;
	/// <summary>
	/// Index into each renderer's materials array whose texture UpdateTatoo replaces.
	/// </summary>
	public int tatooMatIndex = 1;

	void Start()
	{
		modelAnimator = model.GetComponent<Animator>();
		if (ragdollSwitcher)
			ragdollSwitcher.EnableRagdoll(false);
		// Delayed calls run after Start, once other objects have had their own Start.
		Invoke("SetHomeMiniMapObj", 0.2f);
		myTransform = this.transform;
		myRigidBody = this.GetComponent<Rigidbody>();
		state = Constants.PlayerState.kPlayerIdle;
		movingVec = Vector2.zero;
		isCameraRotationComplete = false;
		startingPos = myTransform.position;
		startingAngles = myTransform.eulerAngles;
		SetupAudioSources();
		rotationTargetEnemy = null;
		// IncreaseDrag and DecreaseDrag have empty bodies, so calls to them change nothing.
		IncreaseDrag();

		int playerLevel = Controller.GetLevel();

		// Grows 0.0125 per level: level 1 gives 1.0, level 9 gives 1.1, and level 17 or above is
		// capped at 1.2.
		myScale = 1.0f + (playerLevel - 1) * 0.0125f;
		if (myScale > 1.2f)
			myScale = 1.2f;

		myTransform.localScale = Vector3.one * myScale;

		// Camera follow speed tracks size, so scale 1.2 gives speed 4.8.
		Camera.main.GetComponent<CameraLookAt>().SetSpeed(myScale * 4);

		UpdateDamageValue();


		if (damageValue > 200)
			damageValue = 200;

		myCollider = GetComponent<Collider>();

		// Taking the model's current height as the grounded target keeps the Update lerp from
		// moving the model at startup.
		groundedModelYPos = model.transform.localPosition.y;
		SetGroundedPos(false);

		// OnDestroy unsubscribes unconditionally; removing a handler that was never added leaves a
		// C# delegate unchanged.
		Invoke("RegisterForVolumeEvents", 0.25f);

		// startingPos was recorded above, before this move, so MovePlayerToHomePosition returns to
		// the scene-placed position rather than the spawn point.
		if (!isCub)
		{
			SetStartingPosition();
		}

	}

	void OnDestroy()
	{
		UnRegisterForVolumeEvents();
	}

	void RegisterForVolumeEvents()
	{
		GameController.SharedController().soundManager.AdjustVolume += HandleAdjustVolume;
	}

	void UnRegisterForVolumeEvents()
	{
		GameController.SharedController().soundManager.AdjustVolume -= HandleAdjustVolume;
	}

	/// <summary>
	/// SetParent keeps the world position, so the home marker stays where the player started
	/// instead of following the player.
	/// </summary>
	void SetHomeMiniMapObj()
	{
		if (homeTransform)
		{
			homeTransform.SetParent(this.transform.parent);
			homeTransform.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Offline only: picks a random spawn (Random.Range with ints excludes the upper bound), then
	/// casts down from 10 units above to snap onto terrain. The spawn array must not be empty. If
	/// the ray misses, the player stays at the spawn point.
	/// </summary>
	void SetStartingPosition()
	{
		if (Controller.gameModeType == GameModeType.kOffline)
		{
			int randomSpawnPosition = Random.Range(0, GameController.SharedController().spawnPoints.Length);
			Transform spawnPoint = GameController.SharedController().spawnPoints[randomSpawnPosition].transform;

			myTransform.position = spawnPoint.position;

			RaycastHit hit;

			if (Physics.Raycast(myTransform.position + new Vector3(0f, 10f, 0f), Vector3.down, out hit, Mathf.Infinity, terrainLayer.value))
			{
				myTransform.position = hit.point;
			}
		}
	}

	/// <summary>
	/// Every source but runningSource takes the new volume directly; the running and swimming loop
	/// uses the fixed runningVolume, or silence when volume is 0, so 0.7 still gives 0.2.
	/// </summary>
	void HandleAdjustVolume(float volume)
	{
		if (attackSource)
		{
			attackSource.volume = volume;
		}

		if (startingSource)
		{
			startingSource.volume = volume;
		}

		if (runningSource)
		{
			if (volume == 0)
			{
				runningSource.volume = 0;
			}
			else
			{
				runningSource.volume = runningVolume;
			}


		}

		if (eatingSource)
		{
			eatingSource.volume = volume;
		}

		if (foodPickDropSource)
		{
			foodPickDropSource.volume = volume;
		}

		if (jumpSource)
		{
			jumpSource.volume = volume;
		}
	}

	void Update()
	{
		if (isControllable)
		{
			if (state == Constants.PlayerState.kPlayerRunning || state == Constants.PlayerState.kPlayerWalking)
			{
				// Turns movingVec.x * 2 degrees per second, so x = 45 turns 90 degrees each
				// second.
				myTransform.Rotate(0, movingVec.x * Time.deltaTime * 2, 0);
				if (state == Constants.PlayerState.kPlayerRunning && isHighFlying)
				{
					// During a high-flying run the body eases toward the cruise height, or toward
					// the stored ceiling while a roof is touching.
					float yVal = highFlyingYPos;
					if (isStoppedByRoof)
					{
						yVal = highFlyingRoofPosY;
					}
					myTransform.localPosition = Vector3.Lerp(myTransform.localPosition, new Vector3(myTransform.localPosition.x, yVal, myTransform.localPosition.z), Time.deltaTime);
				}

			}

			Look();
			RotateOnSlope();
		}


		// Eases the visual model's local Y toward the target at ten times frame time; the body's
		// own position is untouched.
		if (canFly || canChangeModelPosForSwim || (isCub && changeSwimPosForCub))
		{
			model.transform.localPosition = Vector3.Lerp(model.transform.localPosition, new Vector3(model.transform.localPosition.x, targetModelYPos, model.transform.localPosition.z), Time.deltaTime * 10);
		}




		if (state != Constants.PlayerState.kPlayerDead)
		{

			if (isControllable)
			{
				modelAnimator.SetFloat("SpeedY", movingVec.y);
				modelAnimator.SetFloat("SpeedX", movingVec.x);
			}


			if (canSwim)
			{
				if (modelAnimator.GetBool("IsInWater") != isOnWater)
				{
					modelAnimator.SetBool("IsInWater", isOnWater);
				}
			}

			// Input with both components in [0, 1) counts as stopped, so (0.5, 0) asks for idle
			// and (0, -0.5) does not. SetState is not forced here, so jumping, attacking and dead
			// states stay.
			if ((movingVec.y < 1f) && (movingVec.x < 1f) && (movingVec.y >= 0) && (movingVec.x >= 0))
			{
				SetState(Constants.PlayerState.kPlayerIdle);

			}


		}

		if (myTransform.position.y < minYPos)
		{
			// The clamp only applies on water; elsewhere the player can fall below minYPos.
			if (isOnWater)
				myTransform.position = new Vector3(myTransform.position.x, minYPos, myTransform.position.z);
		}
	}

	void FixedUpdate()
	{
		DoPhysics();
	}

	/// <summary>
	/// Landing on terrain or water ends a jump-down and, for high flyers not currently high flying,
	/// ends the airborne state. Water also sets the swimming height and records the Water
	/// component. The drink button is shown offline, or online only for the locally owned
	/// character.
	/// </summary>
	void OnCollisionEnter(Collision other)
	{
		if (other.gameObject.CompareTag("Terrain") || other.gameObject.CompareTag("Water"))
		{
			if (state == Constants.PlayerState.kPlayerJumpingDown)
			{
				state = Constants.PlayerState.kPlayerIdle;
			}

			if (isInAir)
			{
				if (!isHighFlying)
				{
					if (canHighFly)
					{
						isInAir = false;
						modelAnimator.SetTrigger("Idle");
						BecomeIdle(true);
					}
				}
			}

			if (other.gameObject.CompareTag("Water"))
			{
				isOnWater = true;
				SetGroundedPos(false);
				if (other.gameObject.GetComponent<Water>())
				{
					water = other.gameObject.GetComponent<Water>();
				}

				if (Controller.gameModeType == GameModeType.kOffline)
				{
					GameController.SharedController().uiController.ShowDrinkButton(true);

				}
				else
				{
					if (GetComponent<NetworkCharacter>().photonView.isMine)
					{
						GameController.SharedController().uiController.ShowDrinkButton(true);
					}

				}
			}

			isGrounded = true;
		}
		else if (other.gameObject.CompareTag("SpecialEffect"))
		{
			if (state != Constants.PlayerState.kPlayerDead)
			{
				if (!isInvincible)
				{
					if (Constants.canAttack)
					{
						ApplyDamage(10);
					}

				}
			}
		}
		else if (other.gameObject.CompareTag("Roof"))
		{
			if (isInAir)
			{
				if (isHighFlying)
				{
					if (canHighFly)
					{
						highFlyingRoofPosY = myTransform.localPosition.y;
						isStoppedByRoof = true;
					}
				}
			}
		}
		else if (other.gameObject.CompareTag("Nymph"))
		{
			other.gameObject.GetComponent<Nymph>().PickUp();
		}

	}

	/// <summary>
	/// Leaving water hides the drink button and clears the water state. SetGroundedPos runs after
	/// isOnWater is cleared so the target becomes the grounded height.
	/// </summary>
	void OnCollisionExit(Collision other)
	{
		if (other.gameObject.CompareTag("Water"))
		{

			if (Controller.gameModeType == GameModeType.kOffline)
			{
				GameController.SharedController().uiController.ShowDrinkButton(false);


			}
			else
			{
				if (GetComponent<NetworkCharacter>().photonView.isMine)
				{
					GameController.SharedController().uiController.ShowDrinkButton(false);

				}
			}

			isOnWater = false;
			water = null;
			SetGroundedPos(false);
			isGrounded = false;


		}
		else if (other.gameObject.CompareTag("Terrain"))
		{
			isGrounded = false;
		}
		else if (other.gameObject.CompareTag("Roof"))
		{
			if (isInAir)
			{
				if (canHighFly)
				{
					isStoppedByRoof = false;
					highFlyingRoofPosY = -1;
				}
			}
		}
	}

	/// <summary>
	/// Dispatches on the trigger's tag; each branch hands the contact to the touched object's own
	/// component.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("CaveEnter"))
		{
			GameController.SharedController().enemyGenerator.IsInCave = true;
		}
		else if (other.CompareTag("CaveExit"))
		{
			GameController.SharedController().enemyGenerator.IsInCave = false;
		}
		else if (other.CompareTag("WiseCat"))
		{

			other.gameObject.GetComponent<WiseObject>().PresentTip();
		}
		else if (other.CompareTag("Book"))
		{
			other.gameObject.GetComponent<Book>().PickUp();
		}
		else if (other.CompareTag("OtherMagicItem"))
		{

			other.gameObject.GetComponent<OtherMagicItem>().PickUp();
		}
		else if (other.CompareTag("EatEnemy"))
		{
			// Only eat zones carrying an EnemyEatTransform are offered, and the Enemy is read from
			// the same collider's object.
			if (other.gameObject.GetComponent<EnemyEatTransform>())
			{
				PrepareEatEnemy(other.GetComponent<Enemy>());
			}


		}
		else if (other.CompareTag("EnemyArea"))
		{
			if (canLimitEnemyArea && !isCub)
				GameController.SharedController().enemyGenerator.CanPlaceEnemies = true;
		}
		else if (other.CompareTag("Chest"))
		{
			other.GetComponent<Chest>().PickUp();
		}
		else if (other.CompareTag("Gem"))
		{
			other.GetComponent<Gem>().PickUp();
		}
		else if (other.CompareTag("Bonfire"))
		{
			other.GetComponent<Bonfire>().TouchBoneFire();
		}
		else if (other.CompareTag("SurpriseObject"))
		{
			other.GetComponent<SurpriseObject>().Collect();
		}

	}

	/// <summary>
	/// Leaving an eat zone hides the buttons and, through EatComplete with no mushroom, also drops
	/// any mushroom target. The held enemy is released only when it is the enemy being left and is
	/// not being carried, so carried food stays attached when its trigger moves away.
	/// </summary>
	void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("EatEnemy"))
		{
			if (other.gameObject.GetComponent<EnemyEatTransform>())
			{
				if (Controller.gameModeType == GameModeType.kOffline)
				{
					EatComplete(false, other.GetComponent<Enemy>());


					if (eatingEnemy != null)
					{
						if (!isPickingUpFood)
						{
							if (eatingEnemy == other.GetComponent<Enemy>())
							{
								eatingEnemy.onRemoveFromScene -= OnRemoveEatingEnemyFromScene;
								eatingEnemy = null;
							}
						}
					}

					GameController.SharedController().uiController.ShowEatButton(false);
					GameController.SharedController().uiController.ShowPickUpButton(false);

				}
				else
				{
					if (GetComponent<NetworkCharacter>().photonView.isMine)
					{
						EatComplete(false, other.GetComponent<Enemy>());

						if (eatingEnemy != null)
						{
							if (!isPickingUpFood)
							{
								if (eatingEnemy == other.GetComponent<Enemy>())
								{
									eatingEnemy.onRemoveFromScene -= OnRemoveEatingEnemyFromScene;
									eatingEnemy = null;
								}
							}
						}
						GameController.SharedController().uiController.ShowEatButton(false);
						GameController.SharedController().uiController.ShowPickUpButton(false);
					}
				}
			}
		}
		else if (other.CompareTag("EnemyArea"))
		{
			if (canLimitEnemyArea && !isCub)
				GameController.SharedController().enemyGenerator.CanPlaceEnemies = false;
		}

	}

	/// <summary>
	/// Repeats the offer each physics step, so an enemy still overlapped takes the eat slot once it
	/// frees up; PrepareEatEnemy does nothing while the slot is held.
	/// </summary>
	void OnTriggerStay(Collider other)

	{
		if (other.CompareTag("EatEnemy"))
		{
			if (other.gameObject.GetComponent<EnemyEatTransform>())
			{
				PrepareEatEnemy(other.GetComponent<Enemy>());
			}
		}

	}
	/// <summary>
	/// Matches the removed enemy to eatingEnemy by position, not by reference. On a match it hides
	/// the UI, unsubscribes, marks the enemy edible again and frees the slot.
	/// </summary>
	void OnRemoveEatingEnemyFromScene(Enemy enemy)
	{

		if (enemy.transform.position == eatingEnemy.transform.position)
		{
			if (Controller.gameModeType == GameModeType.kOffline)
			{
				GameController.SharedController().uiController.ShowEatButton(false);
				GameController.SharedController().uiController.ShowPickUpButton(false);
				GameController.SharedController().uiController.EnemyEatReleased();
				eatingEnemy.onRemoveFromScene -= OnRemoveEatingEnemyFromScene;



				SetEatingEnemyBeEaten(true);
				eatingEnemy = null;
			}
			else
			{
				if (GetComponent<NetworkCharacter>().photonView.isMine)
				{
					GameController.SharedController().uiController.ShowEatButton(false);
					GameController.SharedController().uiController.ShowPickUpButton(false);
					GameController.SharedController().uiController.EnemyEatReleased();
					eatingEnemy.onRemoveFromScene -= OnRemoveEatingEnemyFromScene;


					SetEatingEnemyBeEaten(true);
					eatingEnemy = null;
				}

			}
		}

	}
	/// <summary>
	/// Returns true whenever the slot was empty, even online when the enemy was not adopted because
	/// this is not the local character or CanBeEaten was false. Offline also shows the pick-up
	/// button; online only shows the eat button.
	/// </summary>
	public bool PrepareEatEnemy(Enemy enemy)
	{
		if (eatingEnemy == null)
		{
			if (Controller.gameModeType == GameModeType.kOffline)
			{
				eatingEnemy = enemy;
				eatingEnemy.onRemoveFromScene += OnRemoveEatingEnemyFromScene;

				GameController.SharedController().uiController.ShowEatButton(true);

				if (Controller.gameModeType == GameModeType.kOffline)
				{
					GameController.SharedController().uiController.ShowPickUpButton(true);
					GameController.SharedController().uiController.ShowDropDownButton(false);
				}
			}
			else
			{
				if (GetComponent<NetworkCharacter>().photonView.isMine)
				{
					if (enemy.GetComponent<EnemyEatTransform>().CanBeEaten())
					{
						eatingEnemy = enemy;
						eatingEnemy.onRemoveFromScene += OnRemoveEatingEnemyFromScene;

						GameController.SharedController().uiController.ShowEatButton(true);
					}
				}
			}
			return true;
		}
		return false;
	}

	/// <summary>
	/// A second mushroom is ignored until EatComplete clears the first.
	/// </summary>
	public void PrepareToEat(Mushroom mushroom)
	{
		if (eatingMushroom == null)
		{
			eatingMushroom = mushroom;
			GameController.SharedController().uiController.ShowEatButton(true);
			GameController.SharedController().uiController.ShowPickUpButton(false);
			GameController.SharedController().uiController.ShowDropDownButton(false);
		}
	}

	/// <summary>
	/// Has no effect online; the edible flag is only set offline.
	/// </summary>
	public void SetEatingEnemyBeEaten(bool canBeEaten)
	{
		if (eatingEnemy != null)
		{
			if (Controller.gameModeType == GameModeType.kOffline)
				eatingEnemy.GetComponent<EnemyEatTransform>().SetCanBeEaten(canBeEaten);

		}
	}

	public void CheckForOwnershipForOnlineGame()
	{
		if (eatingEnemy != null)
		{
			if (eatingEnemy.GetComponent<NetworkEnemy>())
			{
				eatingEnemy.GetComponent<NetworkEnemy>().CheckAndRequestOwnership();
			}
		}

	}
	/// <summary>
	/// attackingClip needs at least one entry, because its first clip seeds attackSource.
	/// </summary>
	void SetupAudioSources()
	{
		float volume = Controller.GetSFXValue();
		attackSource = GetAudioSource(attackingClip[0], volume);
		eatingSource = GetAudioSource(eatingClip, volume, true);
		foodPickDropSource = GetAudioSource(foodDropClip, volume);

		if (volume == 0)
		{
			runningSource = GetAudioSource(runningClip, 0f, true);
		}
		else
		{
			runningSource = GetAudioSource(runningClip, runningVolume, true);
		}

		jumpSource = GetAudioSource(jumpClip, volume);
	}
	/// <summary>
	/// Needs startingSource, so SetupStartingSound must have run first.
	/// </summary>
	void PlayStartingSource()
	{
		startingSource.clip = startingClip[Controller.GetStartClipIndex(startingClip.Length)];
		startingSource.volume = Controller.GetSFXValue();
		startingSource.Play();
	}
	void PlayRandomSound()
	{
		startingSource.clip = randomSoundClip[Controller.GetStartClipIndex(randomSoundClip.Length)];
		startingSource.volume = Controller.GetSFXValue();
		startingSource.Play();
	}
	/// <summary>
	/// Waits half a second, plays a starting call, then plays a random sound every 30 seconds from
	/// 30 seconds on. Calling it again adds a second source and a second repeating call.
	/// </summary>
	public IEnumerator SetupStartingSound()
	{
		yield return new WaitForSeconds(0.5f);
		startingSource = GetAudioSource(startingClip[0], Controller.GetSFXValue());
		PlayStartingSource();
		InvokeRepeating("PlayRandomSound", 30f, 30f);

	}
	/// <summary>
	/// Each call adds a new AudioSource component to this GameObject; none of them play on awake.
	/// </summary>
	AudioSource GetAudioSource(AudioClip clip, float volume, bool loop = false)
	{
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.clip = clip;
		source.playOnAwake = false;
		source.loop = loop;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.volume = volume;

		return source;
	}

	/// <summary>
	/// Without any fly, swim or cub flag and without forcing, the target is left as it was. The
	/// swimming height wins only on water, unforced, for swimmers; canFly on water without canSwim
	/// gets the grounded height.
	/// </summary>
	public void SetGroundedPos(bool isForcedGround = false)
	{
		if (canFly || canChangeModelPosForSwim || canSwim || isForcedGround || (isCub && changeSwimPosForCub))
		{
			if (isOnWater && !isForcedGround && canSwim)
			{
				targetModelYPos = swimmingYPos;
			}
			else
				targetModelYPos = groundedModelYPos;
		}

	}

	public void SetFlyingPos()
	{
		if (canFly)
		{
			targetModelYPos = flyingModelYPos;
		}

	}

	public void SetAttackingPos()
	{
		if (canFly)
		{
			targetModelYPos = attackModelYPos;
		}
	}

	/// <summary>
	/// While airborne it only plays the InAir trigger and leaves the state unchanged.
	/// </summary>
	void Walk()
	{
		DecreaseDrag();

		if (isInAir)
		{
			modelAnimator.SetTrigger("InAir");
		}
		else
		{
			SetState(Constants.PlayerState.kPlayerWalking);
		}

		if (isOnWater)
		{
			PlayRunningSound(true);
		}
		else
		{
			PlayRunningSound(false);
		}

		if (canFlyOnWalk)
		{
			SetFlyingPos();
		}
		else
		{
			SetGroundedPos();
		}

	}

	/// <summary>
	/// Swimmers on water are put into the walking state, unforced, even when running was asked for.
	/// The flying height is used only if the state really became running and input is forward: y =
	/// 6 gives flying height, and y = -2 gives grounded height.
	/// </summary>
	void Run(bool isForced = false)
	{
		DecreaseDrag();

		if (isOnWater)
		{
			if (canSwim)
			{
				SetState(Constants.PlayerState.kPlayerWalking, false);
			}
			else
				SetState(Constants.PlayerState.kPlayerRunning, isForced);
		}
		else
		{
			SetState(Constants.PlayerState.kPlayerRunning, isForced);
		}

		if (isOnWater)
		{
			PlayRunningSound(true);
		}
		else
		{
			PlayRunningSound(false);
		}
		if (state == Constants.PlayerState.kPlayerRunning)
		{
			if (movingVec.y > 0)
			{
				SetFlyingPos();
			}
			else
			{
				SetGroundedPos();
			}
		}
	}

	/// <summary>
	/// Unforced changes are refused when the state is unchanged or is jumping up, jumping down,
	/// attacking or dead. Forcing overrides all of these except dead and also re-applies the same
	/// state. Any accepted change ends a howl, and entering idle stops the running loop.
	/// </summary>
	public void SetState(Constants.PlayerState newState, bool isForcing = false)
	{
		if (state != newState && state != Constants.PlayerState.kPlayerJumpingUp && state != Constants.PlayerState.kPlayerJumpingDown
			&& state != Constants.PlayerState.kPlayerAttacking && state != Constants.PlayerState.kPlayerDead)
		{
			state = newState;
			if (newState == Constants.PlayerState.kPlayerIdle)
			{
				StopRunningSound();
			}

			StopHowl();
		}
		else
		{
			if (isForcing)
			{
				if (state != Constants.PlayerState.kPlayerDead)
				{
					state = newState;
					if (newState == Constants.PlayerState.kPlayerIdle)
					{
						StopRunningSound();


					}
					StopHowl();
				}
			}
		}
	}

	public void PlayJumpSound()
	{
		jumpSource.Play();
	}

	public void PlayAttackSound()
	{
		// The clip index comes from Controller, so attackingClip must be long enough for any index
		// it returns.
		attackSource.clip = attackingClip[Controller.GetAttackClipIndex()];
		attackSource.Play();

	}

	/// <summary>
	/// Walking or running sets horizontal velocity to forward * movingVec.y and keeps the current
	/// vertical velocity, so gravity and jumps still act. No velocity is applied while howling or
	/// not controllable. Inside FixedUpdate, Time.deltaTime is the fixed step, so at 0.02 a jump up
	/// adds 600 per step and a jump down adds 1000.
	/// </summary>
	void DoPhysics()
	{
		if (state == Constants.PlayerState.kPlayerWalking || state == Constants.PlayerState.kPlayerRunning)
		{
			if (!isHowling)
			{
				if (isControllable)
				{
					Vector3 forward = this.transform.TransformDirection(Vector3.forward);
					Vector3 vec = forward * movingVec.y;

					vec.y = myRigidBody.velocity.y;

					myRigidBody.velocity = vec;
				}
			}
		}
		else if (state == Constants.PlayerState.kPlayerJumpingUp)
		{
			myRigidBody.AddForce(Vector3.up * Time.deltaTime * 30000);
		}

		if (state == Constants.PlayerState.kPlayerJumpingDown)
		{
			myRigidBody.AddForce(Vector3.down * Time.deltaTime * 50000);
		}

		// After high flight ends isInAir stays true, so canHighFly characters get an upward push
		// each step until a terrain or water collision clears it.
		if (!isHighFlying)
		{
			if (isInAir)
			{
				if (canHighFly)
				{
					myRigidBody.AddForce(Vector3.up * 300);
				}
			}
		}
	}

	/// <summary>
	/// A high flyer goes back into a forced run instead of idle when the delay ends.
	/// </summary>
	public IEnumerator GoToIdle(float delay, bool isForcing = false)
	{
		yield return new WaitForSeconds(delay);

		if (state != Constants.PlayerState.kPlayerDead)
		{
			if (isHighFlying)
			{
				Run(true);
			}
			else
			{
				BecomeIdle(isForcing);
			}
		}
	}

	/// <summary>
	/// Started by name in TakeDamage so StopCoroutine with the same string can cancel an earlier
	/// recovery.
	/// </summary>
	IEnumerator GoToIdleForced(float delay)
	{
		yield return new WaitForSeconds(delay);

		if (state != Constants.PlayerState.kPlayerDead)
		{

			BecomeIdle(true);


		}

	}

	public void IncreaseDrag()
	{

	}

	public void DecreaseDrag()
	{

	}

	/// <summary>
	/// Casts down from the collider centre for its full height. On terrain the body tilts toward
	/// the surface normal at twice frame time; on anything else, or with no hit, pitch and roll
	/// snap back to zero and yaw is kept.
	/// </summary>
	void RotateOnSlope()
	{
		Ray ray = new Ray(myCollider.bounds.center, Vector3.down);
		RaycastHit hit;

		if (Physics.Raycast(ray, out hit, myCollider.bounds.extents.y * 2, terrainLayer))
		{
			if (hit.transform.tag.Equals("Terrain"))
			{
				Quaternion rot = Quaternion.FromToRotation(this.transform.up, hit.normal) * myTransform.rotation;
				rot.eulerAngles = new Vector3(rot.eulerAngles.x, rot.eulerAngles.y, rot.eulerAngles.z);
				myTransform.rotation = Quaternion.Lerp(myTransform.rotation, rot, Time.deltaTime * 2);
			}
			else
			{
				myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);
			}
		}
		else
		{
			myTransform.localEulerAngles = new Vector3(0, myTransform.localEulerAngles.y, 0);
		}
	}

	/// <summary>
	/// Only in idle, taking-damage or attacking states, and only within 20 units, the body turns in
	/// yaw toward the target while pitch and roll stay.
	/// </summary>
	void Look()
	{
		if (state == Constants.PlayerState.kPlayerIdle ||
			state == Constants.PlayerState.kPlayerTakingDamage ||
			state == Constants.PlayerState.kPlayerAttacking)
		{
			if (rotationTargetEnemy != null)
			{
				float dist = Vector3.Distance(rotationTargetEnemy.transform.position, myTransform.position);
				if (dist < 20)
				{
					Quaternion lookRotation = Quaternion.LookRotation(rotationTargetEnemy.transform.position - myTransform.position);
					lookRotation.eulerAngles = new Vector3(myTransform.eulerAngles.x, lookRotation.eulerAngles.y, myTransform.eulerAngles.z);
					myTransform.rotation = Quaternion.Slerp(myTransform.rotation, lookRotation, Time.deltaTime * 5);
				}
			}
		}

	}

	/// <summary>
	/// The loop swaps between the running and swimming clips only when the other one is loaded. It
	/// stops first and resets volume from the SFX setting, and starts the loop if it is not already
	/// playing.
	/// </summary>
	void PlayRunningSound(bool isSwimmping)
	{
		if (isSwimmping)
		{
			if (runningSource.clip == runningClip)
			{
				runningSource.Stop();

				if (Controller.GetSFXValue() == 0)
				{
					runningSource.volume = 0;
				}
				else
				{
					runningSource.volume = runningVolume;
				}

				runningSource.clip = swimmingClip;
			}
		}
		else
		{
			if (runningSource.clip == swimmingClip)
			{
				runningSource.Stop();

				if (Controller.GetSFXValue() == 0)
				{
					runningSource.volume = 0;
				}
				else
				{
					runningSource.volume = runningVolume;
				}

				runningSource.clip = runningClip;
			}

		}

		if (!runningSource.isPlaying)
		{
			runningSource.Play();
		}

	}

	public void StopRunningSound()
	{
		if (runningSource.isPlaying)
		{
			runningSource.Stop();
		}
	}
	/// <summary>
	/// Unity reports destroyed members as false, so those entries are skipped.
	/// </summary>
	void SendBackFamilyMembers()
	{
		for (int i = 0; i < familyMembers.Count; i++)
		{
			if (familyMembers[i])
				familyMembers[i].BecomeIdle(false, false);
		}
	}

	/// <summary>
	/// Only an empty slot can be claimed; the result is false both when another enemy holds it and
	/// when this enemy already does.
	/// </summary>
	public bool MakeLookAt(Enemy enemy)
	{
		if (rotationTargetEnemy == null)
		{
			rotationTargetEnemy = enemy;
			return true;
		}
		else
		{
			if (rotationTargetEnemy != enemy)
			{
				return false;
			}
			else
				return false;
		}
	}

	/// <summary>
	/// Only the current target can release the slot.
	/// </summary>
	public void StopLookAt(Enemy enemy)
	{
		if (rotationTargetEnemy != null)
		{
			if (rotationTargetEnemy == enemy)
			{
				rotationTargetEnemy = null;
			}
		}
	}

	public Constants.PlayerState State
	{
		get
		{
			return state;
		}
	}

	/// <summary>
	/// Always hides the eat and pick-up buttons. A completed eat consumes the enemy if one is held,
	/// otherwise the mushroom, and refills hunger and plays the sound even when neither was held.
	/// eatingEnemy is not cleared here.
	/// </summary>
	public void EatComplete(bool isComplete = false, Enemy enemy = null, Mushroom mushroom = null)
	{
		GameController.SharedController().uiController.ShowEatButton(false);

		GameController.SharedController().uiController.ShowPickUpButton(false);

		if (isComplete)
		{
			if (eatingEnemy != null)
			{
				eatingEnemy.CheckForEatQuestCompletion();
				eatingEnemy.Remove(true);
			}
			else if (eatingMushroom != null)
			{
                eatingMushroom.Eat();
			}

			GameController.SharedController().uiController.RefillHunger();
			GameController.SharedController().soundManager.PlayFoodEatenSound();
		}

		// Parsed as (match && non-null) || null, so EatComplete(false, enemy) clears the mushroom
		// and passing a different mushroom keeps the held one.
		if (eatingMushroom == mushroom && mushroom != null || mushroom == null)
		{
			eatingMushroom = null;
		}
	}

	/// <summary>
	/// Ignored until the camera rotation completes and while attacking, jumping or dead. The state
	/// is written directly, without SetState's locks, then refined into walk or run.
	/// </summary>
	public void Move(Vector2 movingVal)
	{
		if (isCameraRotationComplete)
		{
			if (state != Constants.PlayerState.kPlayerAttacking && state != Constants.PlayerState.kPlayerJumping && state != Constants.PlayerState.kPlayerDead)
			{
				movingVec = movingVal;

				float speedVal = 1.0f;

				// Double speed holds only while the stamina bar can still be drained, so y = 3
				// becomes 6 and counts as running.
				if (isDoubleRun)
				{
					if (GameController.SharedController().uiController.DepleteStaminaBar())
						speedVal = 2.0f;
				}


				movingVec.y *= speedVal;

				state = Constants.PlayerState.kPlayerIdle;

				// Any movement cancels drinking or eating.
				if (isDrinking)
				{
					EndDrink();
				}
				else if (isEating)
				{
					EndEat();
					GameController.SharedController().uiController.EnemyEatReleased();
				}

				// Only 0 < y < 4 walks; zero or negative y counts as running. For example, y = 0
				// runs with grounded height, and Update then drops to idle if x is in [0, 1).
				if (movingVec.y < 4 && movingVec.y > 0)
				{
					state = Constants.PlayerState.kPlayerWalking;
				}
				else
				{
					state = Constants.PlayerState.kPlayerRunning;
				}



				// A howl keeps the player idle and skips Walk and Run entirely.
				if (isHowling)
				{
					state = Constants.PlayerState.kPlayerIdle;
					return;
				}

				if (state == Constants.PlayerState.kPlayerWalking)
				{
					Walk();
				}
				else if (state == Constants.PlayerState.kPlayerRunning)
				{
					Run(false);
				}
				else if (state != Constants.PlayerState.kPlayerDead)
				{
					BecomeIdle(false);
				}

			}
		}
	}

	public void BecomeIdle(bool isForcing = false)
	{

		// An airborne player keeps the InAir animation while its logical state goes idle.
		if (isInAir)
		{
			modelAnimator.SetTrigger("InAir");
		}

		SetState(Constants.PlayerState.kPlayerIdle, isForcing);
		StopRunningSound();

		IncreaseDrag();
		SetGroundedPos();
	}

	/// <summary>
	/// Movement is left to onJump listeners; this only clears the input so the player stops moving.
	/// </summary>
	public void Jump()
	{
		if (onJump != null)
		{
			onJump();
		}

		if (isControllable)
		{
			movingVec = Vector2.zero;
		}
	}

	/// <summary>
	/// Unsubscribes itself, so each jump needs a fresh subscription. Going through GoToIdle lets a
	/// high flyer resume running instead of going idle.
	/// </summary>
	public void JumpComplete()
	{
		model.GetComponent<PlayerModel>().onJumpComplete -= JumpComplete;
		StartCoroutine(GoToIdle(0.001f, true));
	}

	public void Attack()
	{
		if (onAttack != null)
		{
			onAttack();
		}

		if (isControllable)
		{
			movingVec = Vector2.zero;
		}
	}

	public void AttackComplete()
	{
		model.GetComponent<PlayerModel>().onCompleteAttackComplete -= AttackComplete;
		StartCoroutine(GoToIdle(0.001f, true));
	}

	public void Die(int killingId)
	{
		if (onDeath != null)
		{
			onDeath(killingId);
		}
	}

	/// <summary>
	/// A temporary source is added for the clip and destroyed after the clip's length.
	/// </summary>
	public void PlayDeathSound()
	{
		AudioSource deadSource = GetAudioSource(deathClip, Controller.GetSFXValue());
		deadSource.Play();
		Destroy(deadSource, deadSource.clip.length);
	}

	/// <summary>
	/// Removes the rigidbody and the colliders before switching the ragdoll on; without a
	/// RagdollSwitcher nothing changes.
	/// </summary>
	void EnableRagdoll()
	{
		if (ragdollSwitcher)
		{
			Destroy(myRigidBody);
			myCollider.enabled = false;
			Destroy(model.GetComponent<BoxCollider>());
			ragdollSwitcher.EnableRagdoll(true);
		}

	}

	public float GetXJoystickValue()
	{
		return movingVec.x;
	}

	public bool CanTakeDamage()
	{
		if (state == Constants.PlayerState.kPlayerDead)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Only disables the call button, when no provoked enemy is within sphereRadius; enabling is
	/// left to CheckForEnablingCallButton.
	/// </summary>
	public void CheckForNearbyEnemies()
	{
		Enemy[] currentEnemies = GameController.SharedController().enemyGenerator.GetProvokedEnemies();


		bool isEnemyNearby = false;

		foreach (Enemy curEnemy in currentEnemies)
		{
			float dist = Vector3.Distance(myTransform.position, curEnemy.transform.position);

			if (dist < sphereRadius)
			{
				isEnemyNearby = true;
				break;
			}
		}

		if (!isEnemyNearby)
		{
			GameController.SharedController().uiController.DisableCallButton();
		}
	}

	public void CheckForEnablingCallButton()
	{
		if (familyMembers.Count > 0)
		{
			GameController.SharedController().uiController.EnableCallButton();
		}
	}

	/// <summary>
	/// Health drops only when not invincible and either Constants.canAttack or the hit is
	/// multiplayer. The hit reaction runs regardless, and TakeDamage applies its own checks.
	/// </summary>
	public void ApplyDamage(int damage, bool isMultiplayerAttack = false)
	{
		if (!isInvincible)
		{
			if (Constants.canAttack || isMultiplayerAttack)
			{
				GameController.SharedController().uiController.ReduceHealth(damage);
			}

		}


		TakeDamage();

	}

	/// <summary>
	/// Reacts only from idle and when not invincible. It forces the taking-damage state, cancels
	/// any pending recovery and schedules a new one 0.05 seconds after the current animator state's
	/// length.
	/// </summary>
	public void TakeDamage()
	{

		if (state == Constants.PlayerState.kPlayerIdle)
		{
			if (!isInvincible)
			{
				SetState(Constants.PlayerState.kPlayerTakingDamage, true);
				StopRunningSound();
				this.IncreaseDrag();
				SetGroundedPos();
				StopCoroutine("GoToIdleForced");
				modelAnimator.SetTrigger("GotHit");
				float time = modelAnimator.GetCurrentAnimatorStateInfo(0).length;
				StartCoroutine("GoToIdleForced", time + 0.05f);
			}
		}
	}

	public void CameraRotationComplete()
	{
		isCameraRotationComplete = true;
	}

	public void ThrowFireball()
	{

		if (onMagicFireball != null)
		{
			onMagicFireball();
		}

	}

	public void ApplyInvincibility()
	{

		if (onMagicInvincible != null)
		{
			onMagicInvincible();
		}
	}

	public void ThrowIceBall()
	{


		if (onMagicFrostBall != null)
		{
			onMagicFrostBall();
		}

	}

	public void ApplyThunderbolt()
	{
		if (onMagicLightening != null)
		{
			onMagicLightening();
		}
	}

	/// <summary>
	/// Only the first renderer gets normalMat back.
	/// </summary>
	void TurnOffInvincibility()
	{

		isInvincible = false;
		myRenderer[0].material = normalMat;

	}


	/// <summary>
	/// Finds the nearest live, visible enemy inside sphereRadius on enemyLayer and asks each family
	/// member to help against it. A dead player or no enemy gives kHelpNoEnemy. With zero family
	/// members the not-helping count 0 equals Count 0, so the result is kHelpNoFamily.
	/// </summary>
	public Constants.HelpState CallFamilyMembers()
	{

		if (state == Constants.PlayerState.kPlayerDead)
		{
			return Constants.HelpState.kHelpNoEnemy;
		}

		Constants.HelpState curState = Constants.HelpState.kHelpNoEnemy;

		Enemy theEnemy = null;
		float distance = -1;

		Collider[] colliders = Physics.OverlapSphere(this.GetComponent<Collider>().bounds.center, sphereRadius, enemyLayer.value);

		for (int i = 0; i < colliders.Length; i++)
		{
			if (colliders[i].gameObject.GetComponent<Enemy>())
			{
				Enemy enemy = colliders[i].gameObject.GetComponent<Enemy>();
				float dist = Vector3.Distance(myTransform.position, enemy.transform.position);
				if (enemy.State != Constants.EnemyState.kEnemyDead)
				{
					if (enemy.IsVisible)
					{
						if (distance == -1 || dist < distance)
						{
							distance = dist;
							theEnemy = enemy;
						}
					}

				}
			}
		}

		if (theEnemy != null)
		{
			curState = Constants.HelpState.kHelpOn;
			float[] presetYPositions = new float[familyMembers.Count];
			Vector3[] precidedLocations = new Vector3[familyMembers.Count];

			// The first four members get left, forward, right and back offsets; any further
			// members keep Vector3.zero.
			if (precidedLocations.Length > 0)
				precidedLocations[0] = Vector3.left;
			if (precidedLocations.Length > 1)
				precidedLocations[1] = Vector3.forward;
			if (precidedLocations.Length > 2)
				precidedLocations[2] = Vector3.right;
			if (precidedLocations.Length > 3)
				precidedLocations[3] = Vector3.back;

			float lastValue = -3;

			for (int k = 0; k < presetYPositions.Length; k++)
			{

				presetYPositions[k] = lastValue;

				lastValue += 1.5f;

				if (k == (presetYPositions.Length / 2 - 1))
				{
					lastValue += 1.5f;
				}
			}

			int countOfMembersNotHelping = 0;
			bool doesAtleastOneMemberHelping = false;
			for (int i = 0; i < familyMembers.Count; i++)
			{
				bool help = familyMembers[i].Help(1, precidedLocations[i], theEnemy.transform);

				if (!help)
				{
					countOfMembersNotHelping++;
				}

				if (familyMembers[i].IsHelping)
				{
					doesAtleastOneMemberHelping = true;
				}
			}

			// Any member already helping gives kHelpOn, and kHelpNoFamily needs every Help call to
			// have returned false.
			if (doesAtleastOneMemberHelping)
			{
				curState = Constants.HelpState.kHelpOn;
			}
			else if (countOfMembersNotHelping == familyMembers.Count)
			{
				curState = Constants.HelpState.kHelpNoFamily;
			}
			else
			{
				curState = Constants.HelpState.kHelpOn;
			}

		}
		else
		{
			curState = Constants.HelpState.kHelpNoEnemy;
		}

		return curState;
	}

	/// <summary>
	/// Move reads this flag to double forward speed while stamina lasts.
	/// </summary>
	public void StartDoubleRun()
	{
		isDoubleRun = true;
		if (onHighSpeedStart != null)
		{
			onHighSpeedStart();
		}


	}

	public void EndDoubleRun()
	{
		isDoubleRun = false;
		if (onHighSpeedEnd != null)
		{
			onHighSpeedEnd();
		}

	}

	/// <summary>
	/// Drinking itself is left to onStartDrink listeners.
	/// </summary>
	public void StartDrink(bool playEatSound)
	{
		if (onStartDrink != null)
		{
			onStartDrink(playEatSound);
		}

	}

	public void EndDrink()
	{

		if (onEndDrink != null)
		{
			onEndDrink();
		}
	}

	/// <summary>
	/// The flag is set in any state, but the animation and sound start only from idle.
	/// </summary>
	public void StartEat()
	{
		if (!isEating)
		{
			isEating = true;
			if (state == Constants.PlayerState.kPlayerIdle)
			{
				modelAnimator.SetTrigger("Eat");
				eatingSource.Play();
			}
		}
	}

	public void EndEat()
	{
		if (isEating)
		{
			isEating = false;
			if (state == Constants.PlayerState.kPlayerIdle)
			{
				modelAnimator.SetTrigger("Idle");

			}
		}
	}

	/// <summary>
	/// Plays the sound only from idle with an enemy target.
	/// </summary>
	public void Eat(bool playSound = true)
	{
		if (state == Constants.PlayerState.kPlayerIdle)
		{
			if (eatingEnemy != null)
			{
				if (playSound)
				{
					eatingSource.Play();
				}
			}
		}
	}

	/// <summary>
	/// When calling family, StopHowl is subscribed to the model's howl completion and unsubscribes
	/// itself. Otherwise the howl lasts until SetState accepts a change or StopHowling runs.
	/// </summary>
	public void Howl(bool isCallingFamily = false)
	{
		if (state != Constants.PlayerState.kPlayerDead)
		{
			isHowling = true;
			modelAnimator.SetTrigger("Howl");

			if (isCallingFamily)
			{
				model.GetComponent<PlayerModel>().onHowlComplete += StopHowl;
			}
		}
	}

	void StopHowl()
	{
		if (isHowling)
		{
			model.GetComponent<PlayerModel>().onHowlComplete -= StopHowl;

			isHowling = false;
			modelAnimator.SetTrigger("Idle");
		}
	}

	/// <summary>
	/// Clears the flag directly, so the Idle trigger fires only when goToIdle is true.
	/// </summary>
	public void StopHowling(bool goToIdle = false)
	{
		isHowling = false;

		if (goToIdle)
		{
			modelAnimator.SetTrigger("Idle");
		}
	}

	public void MakeFamilyMembersHowl()
	{
		foreach (FamilyMember member in familyMembers)
		{
			member.Howl();
		}
	}

	public void StopFamilyMembersHowl()
	{
		foreach (FamilyMember member in familyMembers)
		{
			member.StopHowling();
		}
	}

	/// <summary>
	/// index must be valid for the editor's mats array; every renderer gets that whole material.
	/// </summary>
	public void UpdateMaterial(int index = 0)
	{
		for (int i = 0; i < myRenderer.Length; i++)
		{
			myRenderer[i].material = GameController.SharedController().characterEditor.mats[index];
		}
	}

	/// <summary>
	/// Renderer.materials hands back per-renderer instances, so the texture changes only this
	/// character's copies.
	/// </summary>
	public void UpdateTatoo(int index = 0)
	{
		Texture tex = GameController.SharedController().characterEditor.tatooTextures[index];
		for (int i = 0; i < myRenderer.Length; i++)
		{
			myRenderer[i].materials[tatooMatIndex].mainTexture = tex;
		}
	}

	public void UpdateDamageValue()
	{
		damageValue = Controller.GetAttack();
	}

	/// <summary>
	/// Carrying attaches the food at foodPickupLocation and sets isPickingUpFood so OnTriggerExit
	/// keeps it. Marking it not edible only applies offline. Without a target it hides all three
	/// food buttons.
	/// </summary>
	public void PickedUpFood()
	{
		if (state != Constants.PlayerState.kPlayerDead && eatingEnemy != null)
		{
			if (Controller.gameModeType == GameModeType.kOffline)
			{

				isPickingUpFood = true;
				eatingEnemy.GetComponent<EnemyEatTransform>().SetPickUpPosition(foodPickupLocation);
				SetEatingEnemyBeEaten(false);

				eatingEnemy.GetComponent<Food>().Pick();

				foodPickDropSource.clip = foodPickUpClip;
				foodPickDropSource.Play();
			}
			else
			{
				if (GetComponent<NetworkCharacter>().photonView.isMine)
				{
					isPickingUpFood = true;
					eatingEnemy.GetComponent<EnemyEatTransform>().SetPickUpPosition(foodPickupLocation);
					SetEatingEnemyBeEaten(false);

					eatingEnemy.GetComponent<Food>().Pick();

					foodPickDropSource.clip = foodPickUpClip;
					foodPickDropSource.Play();
				}
			}
		}
		else if (eatingEnemy == null)
		{
			GameController.SharedController().uiController.ShowEatButton(false);
			GameController.SharedController().uiController.ShowPickUpButton(false);
			GameController.SharedController().uiController.ShowDropDownButton(false);

		}
	}

	/// <summary>
	/// Puts the food at foodDropLocation under the player root's parent, then snaps it 0.1 above
	/// terrain found by a ray from 5 units up, keeping the drop point if the ray misses. Finally it
	/// releases the slot and its subscription.
	/// </summary>
	public void DroppedFood()
	{
		if (state != Constants.PlayerState.kPlayerDead && eatingEnemy != null)
		{
			isPickingUpFood = false;
			eatingEnemy.transform.position = foodDropLocation.position;


			eatingEnemy.transform.parent = myTransform.root.parent;

			eatingEnemy.GetComponent<Food>().Drop();
			SetEatingEnemyBeEaten(true);

			RaycastHit hit;

			if (Physics.Raycast(eatingEnemy.transform.position + new Vector3(0, 5, 0), Vector3.down, out hit, Mathf.Infinity, terrainLayer.value))
			{
				eatingEnemy.transform.position = hit.point + new Vector3(0, 0.1f, 0);
			}

			eatingEnemy.onRemoveFromScene -= OnRemoveEatingEnemyFromScene;
			eatingEnemy = null;

			foodPickDropSource.clip = foodDropClip;
			foodPickDropSource.Play();
		}
		else if (eatingEnemy == null)
		{
			GameController.SharedController().uiController.ShowEatButton(false);
			GameController.SharedController().uiController.ShowPickUpButton(false);
			GameController.SharedController().uiController.ShowDropDownButton(false);

		}
	}

	/// <summary>
	/// Starts only from running or attacking. The cruise height is recomputed only when not already
	/// airborne, so starting again mid-air keeps the earlier height. Freezing Y position leaves
	/// height to the lerp in Update.
	/// </summary>
	public void StartHighFly()
	{

		if (canHighFly)
		{
			if (!isHighFlying)
			{
				if (state == Constants.PlayerState.kPlayerRunning ||
					state == Constants.PlayerState.kPlayerAttacking)
				{
					if (!isInAir)
						highFlyingYPos = myTransform.localPosition.y + highFlyingYAddPos;

					myRigidBody.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
					isHighFlying = true;
					isInAir = true;
				}
			}
		}
	}

	/// <summary>
	/// Unfreezes Y but leaves isInAir set, so DoPhysics keeps pushing upward until landing.
	/// </summary>
	public void EndHighFly()
	{

		if (canHighFly)
		{
			if (isHighFlying)
			{
				myRigidBody.constraints = RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationY | RigidbodyConstraints.FreezeRotationZ;
				isHighFlying = false;
			}
		}
	}

	/// <summary>
	/// Family members are repositioned after the player so they are placed relative to the home
	/// position.
	/// </summary>
	public void MovePlayerToHomePosition()
	{
		myTransform.position = startingPos;
		myTransform.eulerAngles = startingAngles;

		foreach (FamilyMember member in familyMembers)
		{
			member.PlaceInfrontOfPlayer();
		}
	}

	public void JumpAndPlay()
	{
		if (state != Constants.PlayerState.kPlayerDead)
			modelAnimator.SetTrigger("JumpAndPlay");
	}

	public void StopJumpAndPlay()
	{
		if (state != Constants.PlayerState.kPlayerDead)
			modelAnimator.SetTrigger("Idle");
	}

	public void PlayEatSource()
	{
		eatingSource.Play();
	}

	public void StopEatSource()
	{
		eatingSource.Stop();
	}

	/// <summary>
	/// Forward input scaled by Controller.GetSpeed; DoPhysics uses the raw input, not this value.
	/// </summary>
	public float Speed
	{
		get
		{
			return movingVec.y * Controller.GetSpeed();
		}
	}

	public int DamageValue
	{
		get
		{
			return damageValue;
		}
	}

	public bool CanBeFollowed
	{
		get
		{
			return false;
		}
	}

	public bool IsCub
	{
		get
		{
			return isCub;
		}
	}

	public bool IsCameraRotationComplete
	{
		get
		{
			return isCameraRotationComplete;
		}
	}
}
