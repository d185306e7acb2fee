/*
 * Mirrors one networked character on every client: the owning client turns local KTPlayer events
 * (jump, attack, magic, drinking, death) into Photon RPCs, and every copy replays them through
 * PlayerActions, skipping most once the player is dead. Start reads the spawn data and sets up
 * this copy as either the local player or a remote one. OnPhotonSerializeView streams position,
 * rotation, animator speeds and health from the owner. Remote copies only start interpolating
 * toward the streamed pose after the camera-rotation RPC arrives. Score builds up only on the
 * owning local copy and is submitted when the game ends.
 */
using UnityEngine;
using StealthHunter;
using UnityEngine.UI;

public class NetworkCharacter : Photon.MonoBehaviour {

	public Text nameText;
	private KTPlayer player;
	private PlayerActions playerActions;
	private Transform myTransform;
	private Vector3 realPosition;
	private Quaternion realRotation;
	private Animator modelAnimator;
	private NetworkHealth networkHealth;
	private bool canUpdateTransform;
	private int myScore;
	private int myHealth;

	private void Start () {
		playerActions = GetComponent<PlayerActions>();
		player = GetComponent<KTPlayer>();
		player.onDeath += PlayerDeath;
		player.onJump += Jump;
		player.onAttack += Attack;
		player.onMagicInvincible += MagicInvincible;
		player.onMagicLightening += MagicLightening;
		player.onMagicFireball += MagicFireBall;
		player.onMagicFrostBall += MagicFrostBall;
		player.onStartDrink += StartDrink;
		player.onEndDrink += EndDrink;
		Camera.main.GetComponent<KTCamera>().onCameraRotationComplete += CameraRotationComplete;

		myTransform = transform;
		modelAnimator = player.model.GetComponent<Animator>();

		// The sender must pack the spawn data in this exact order: material index, tattoo index,
		// starting health, then name. A missing entry or a different type throws here.
		object[] instantiationData = photonView.instantiationData;
		int materialIndex=(int)instantiationData[0];
		int tatooIndex=(int)instantiationData[1];
		int health=(int)instantiationData[2];
		string playerName=(string)instantiationData[3];
		myHealth = health;
		player.UpdateMaterial(materialIndex);
		player.UpdateTatoo(tatooIndex);

		// The offline controller is removed from both local and remote copies, so only these
		// network handlers drive the character.
		if (GetComponent<OfflinePlayerController>()) {
			Destroy(GetComponent<OfflinePlayerController>());
		}

		// On a remote copy, its camera and audio listener are disabled so only the local player's
		// stay active. It gets its own minimap marker and loses the home marker. Its floating
		// health bar starts at the spawn health.
		if (!photonView.isMine) {
			if (GetComponentInChildren<Camera>()) {
				GetComponentInChildren<Camera>().enabled = false;
			}
			if (GetComponent<AudioListener>()) {
				GetComponent<AudioListener>().enabled = false;
			}
			if (GetComponent<MiniMapItemPlacer>()) {
				GetComponent<MiniMapItemPlacer>().CreateMiniMapItem();
			}
			if (transform.FindChild("Home")) {
				Transform homeTransform = transform.FindChild("Home");
				if (homeTransform.GetComponent<bl_MiniMapItem>()) {
					homeTransform.GetComponent<bl_MiniMapItem>().DestroyItem(true);
					Destroy(homeTransform.GetComponent<bl_MiniMapItem>());
				}
			}
			if (GetComponent<NetworkHealth>()) {
				networkHealth = GetComponent<NetworkHealth>();
				networkHealth.Init(health);
			}
			player.isControllable = false;
		} else {
			// The owner's copy drops the floating bar over its head and shows health in the screen
			// UI instead.
			if (GetComponent<NetworkHealth>()) {
				Destroy(GetComponent<NetworkHealth>().energyBar.gameObject);
				Destroy(GetComponent<NetworkHealth>());
			}
			nameText.gameObject.SetActive(false);
			GameController.SharedController().uiController.InitializeHealth(health);

			if (PhotonNetwork.player.IsLocal && photonView.isMine) {
				// OnGameEnd removes this handler itself, so the score is submitted once.
				PhotonMatchMaker.SharedInstance().onGameEnd += OnGameEnd;
			}
		}

		if (photonView.isMine) PhotonNetwork.player.NickName = playerName;
		nameText.text = playerName;

		// Every copy subscribes, but Move only forwards input when this copy is mine.
		GameController.SharedController().onMove += Move;
	}

	private void OnDestroy() {
		if (player) {
			player.onDeath -= PlayerDeath;
			player.onJump -= Jump;
			player.onAttack -= Attack;
			player.onMagicInvincible -= MagicInvincible;
			player.onMagicLightening -= MagicLightening;
			player.onMagicFireball -= MagicFireBall;
			player.onMagicFrostBall -= MagicFrostBall;
			player.onStartDrink -= StartDrink;
			player.onEndDrink -= EndDrink;
		}
		if (nameText) {
			nameText.gameObject.SetActive(false);
		}
		// Camera.main can be null while the scene is torn down, so the unsubscribe is guarded.
		if (Camera.main) {
			Camera.main.GetComponent<KTCamera>().onCameraRotationComplete -= CameraRotationComplete;
		}
		GameController.SharedController().onMove -= Move;
		if (GetComponent<MiniMapItemPlacer>()) {
			GetComponent<MiniMapItemPlacer>().DestroyMiniMapItem();
		}
	}

	private void Update () {
		// The factor deltaTime*5 closes part of the gap each frame. At 60 fps that is 5/60 ≈ 8% of
		// the remaining distance per frame.
		if (!photonView.isMine && canUpdateTransform && player.State != Constants.PlayerState.kPlayerDead) {
			myTransform.position = Vector3.Lerp (myTransform.position, this.realPosition, Time.deltaTime*5);
			myTransform.rotation = Quaternion.Lerp (myTransform.rotation, this.realRotation, Time.deltaTime*5);
			if (nameText) {
				nameText.transform.LookAt (Camera.main.transform);
			}
		}
	}

	private void OnGameEnd() {
		PhotonMatchMaker.SharedInstance().onGameEnd -= OnGameEnd;
		GameController.SharedController().scoringController.SubmitScore(myScore);
	}

	private void Move(Vector2 moveVector) {
		if (photonView.isMine) {
			playerActions.Move(moveVector);
		}
	}

	private void LeaveRoom() {
		PhotonMatchMaker.SharedInstance ().LeaveRoom ();
	}

	private void CameraRotationComplete() {
		// The handler removes itself, so it runs only once. The owner then tells every client
		// through the server, itself included.
		Camera.main.GetComponent<KTCamera>().onCameraRotationComplete -= CameraRotationComplete;

		if (photonView.isMine) {
			photonView.RPC ("EnableTransformUpdate", PhotonTargets.AllViaServer);
		}
	}

	[PunRPC]
	private void EnableTransformUpdate() {
		// Runs on each client's copy and unlocks the interpolation in Update for remote copies.
		canUpdateTransform = true;
		playerActions.CameraRotationComplete ();
	}

	private void PlayerDeath(int killingId) {
		// The handler removes itself so a death is reported once. The reward is spawn health times
		// 1.5, truncated: spawn health 100 gives 150.
		player.onDeath -= PlayerDeath;
		if(photonView.isMine) {
			photonView.RPC ("MakePlayerDie", PhotonTargets.All, (int)(myHealth*1.5f),killingId);
		}
	}

	[PunRPC]
	private void MakePlayerDie(int scoreToAdd,int killingId) {
		// The dead-state check keeps a repeated death RPC from replaying the death. The score goes
		// only to the client whose own character's view id equals killingId.
		if (player.State != Constants.PlayerState.kPlayerDead) {
			playerActions.PlayerDeath ();
			if (networkHealth) {
				networkHealth.energyBar.gameObject.SetActive (false);
			}

			if (PhotonNetwork.player.IsLocal && killingId == GameController.SharedController ().player.GetComponent<NetworkCharacter> ().photonView.viewID) {
				GameController.SharedController ().player.GetComponent<NetworkCharacter> ().UpdateScore (scoreToAdd);
			}
		}
	}

	private void Jump() {
		if (photonView.isMine) {
			photonView.RPC ("StartJump", PhotonTargets.All);
		}
	}

	[PunRPC]
	private void StartJump() {
		if (player.State != Constants.PlayerState.kPlayerDead) {
			playerActions.Jump ();
		}
	}

	private void Attack() {
		if (photonView.isMine) {
			photonView.RPC ("StartAttack", PhotonTargets.All);
		}
	}

	[PunRPC]
	private void StartAttack() {
		if (player.State != Constants.PlayerState.kPlayerDead) {
			Collider[] hitColliders = playerActions.Attack ();
			// Melee uses a quarter of damageValue with integer division: 10 becomes 2.
			ApplyDamageToColliders(hitColliders, player.damageValue/4);
		}
	}

	public void AttackPlayer(PhotonView toBeAttackedPhotonView, int damageValue) {
		// The RPC is skipped when the target KTPlayer currently refuses damage. It carries this
		// character's view id as the attacker.
		if(toBeAttackedPhotonView.GetComponent<KTPlayer>() && !toBeAttackedPhotonView.GetComponent<KTPlayer>().CanTakeDamage()) {
			return;
		}
		toBeAttackedPhotonView.RPC ("DoDamage", PhotonTargets.AllViaServer, damageValue, photonView.viewID);
	}

	[PunRPC]
	private void DoDamage(int damageValue, int attackerId) {
		// A copy that has NetworkHealth (a remote copy) only plays the hit reaction. The owner
		// applies the real damage and records the attacker. Other clients then see the new health
		// through the streamed health value.
		if (player.State != Constants.PlayerState.kPlayerDead && player.CanTakeDamage()) {
			if (GetComponent<NetworkHealth>()) {
				player.TakeDamage ();
			} else if (photonView.isMine) {
				player.ApplyDamage (damageValue, true);
				PhotonMatchMaker.localPlayerAttackerId = attackerId;
			}
		}
	}

	private void MagicInvincible() {
		if (photonView.isMine) {
			// Duration is 4 plus half the stamina points, truncated: stamina 3 gives 5.5, then 5.
			int invincibleTime = (int)(4 + (Controller.GetStaminaPoints()*0.5f));
			photonView.RPC ("ApplyInvincibility", PhotonTargets.All, invincibleTime);
		}
	}

	[PunRPC]
	private void ApplyInvincibility(int invincibleTime) {
		if (player.State != Constants.PlayerState.kPlayerDead) {
			playerActions.MagicInvincible (invincibleTime);
		}
	}

	private void MagicLightening() {
		if (photonView.isMine) {
			// Damage is damageValue × stamina × 0.25, truncated: 20 × 3 × 0.25 = 15.
			int damageValue = (int)(player.damageValue * Controller.GetStaminaPoints() * 0.25f);
			photonView.RPC ("ApplyLightening", PhotonTargets.All,damageValue);
		}
	}
		
	[PunRPC]
	private void ApplyLightening(int damageValue) {
		if (player.State != Constants.PlayerState.kPlayerDead) {
			playerActions.MagicLightening (damageValue);
			// The callback is assigned anew on each cast, replacing the previous one.
			// PlayerActions later passes it the colliders hit.
			playerActions.onApplyThunderEffect = (hitColliders, damage) => {
				ApplyDamageToColliders (hitColliders, damage);
			};
		}
	}

	private void MagicFireBall () {
		if (photonView.isMine) {
			int damageValue = player.damageValue;
			photonView.RPC ("ApplyFireBall", PhotonTargets.All,damageValue);
		}
	}

	[PunRPC]
	private void ApplyFireBall(int damageValue) {
		if (player.State != Constants.PlayerState.kPlayerDead) {
			playerActions.MagicFireBall (damageValue);
			playerActions.onApplyFireBallEffect = (hitColliders,damage) => {
				ApplyDamageToColliders (hitColliders, damage);
			};
		}
	}

	private void MagicFrostBall () {
		if (photonView.isMine) {
			int damageValue = player.damageValue;
			photonView.RPC ("ApplyFrostBall", PhotonTargets.All,damageValue);
		}
	}

	[PunRPC]
	private void ApplyFrostBall(int damageValue) {
		if (player.State != Constants.PlayerState.kPlayerDead) {
			playerActions.MagicFrostBall (damageValue);
			playerActions.onApplyFrostBallEffect = (hitColliders,damage) => {
				ApplyDamageToColliders (hitColliders, damage);
			};
		}
	}

	private void StartDrink(bool canPlayEatSound) {
		if (photonView.isMine) {
			photonView.RPC ("StartPlayerDrink", PhotonTargets.All,canPlayEatSound);
		}
	}

	[PunRPC]
	private void StartPlayerDrink(bool canPlayEatSound) {
		playerActions.StartDrink (canPlayEatSound);
	}

	private void EndDrink() {
		if (photonView.isMine) {
			photonView.RPC ("EndPlayerDrink", PhotonTargets.All);
		}
	}

	[PunRPC]
	private void EndPlayerDrink() {
		playerActions.EndDrink ();
	}


	/// <summary>
	/// Living enemies take the damage credited to this view id. Other characters are attacked
	/// through AttackPlayer, but this character's own collider is skipped. Colliders with neither
	/// component are ignored.
	/// </summary>
	private void ApplyDamageToColliders(Collider[] hitColliders, int damage) {
		if (hitColliders.Length > 0) {
			for (int i = 0; i < hitColliders.Length; i++) {
				if (hitColliders [i].gameObject.GetComponent<Enemy> ()) {
					Enemy enemy = hitColliders [i].gameObject.GetComponent<Enemy>();
					if(enemy.State != Constants.EnemyState.kEnemyDead) {
						enemy.ApplyDamage (damage, photonView.viewID);
					}
				} else if (hitColliders [i].gameObject.GetComponent<NetworkCharacter> ()) {
					if(photonView.viewID != hitColliders [i].gameObject.GetComponent<NetworkCharacter> ().photonView.viewID) {
						AttackPlayer (hitColliders [i].gameObject.GetComponent<NetworkCharacter> ().photonView, damage);
					}
				}
			}
		}
	}

	private void OnPhotonSerializeView (PhotonStream stream, PhotonMessageInfo info) {
		// Reads must follow the write order: position, rotation, SpeedX, SpeedY, health.
		if (stream.isWriting) {
			//We own this player: send the others our data
			stream.SendNext (myTransform.position);
			stream.SendNext (myTransform.rotation);
			stream.SendNext(modelAnimator.GetFloat("SpeedX"));
			stream.SendNext(modelAnimator.GetFloat("SpeedY"));
			stream.SendNext (GameController.SharedController().uiController.healthSlider.CurrentValue);

		} else {
			//Network player, receive data
			realPosition = (Vector3)stream.ReceiveNext ();
			realRotation = (Quaternion)stream.ReceiveNext ();
			float animatorFloatX = (float)stream.ReceiveNext ();
			float animatorFloatY= (float)stream.ReceiveNext ();

			if(modelAnimator != null && player.State != Constants.PlayerState.kPlayerDead) {
				modelAnimator.SetFloat("SpeedX", animatorFloatX);
				modelAnimator.SetFloat("SpeedY", animatorFloatY);
			}

			// Health is read even when the animator floats were not applied, so every value in the
			// stream is consumed in order.
			float lastUpdatedHealth = (float)stream.ReceiveNext();
			if(networkHealth!=null) {
				networkHealth.SetCurrentValue ((int)lastUpdatedHealth);
			}
		}
	}

	public void UpdateScore(int scoreToAdd) {
		// Only the owning local copy adds to its score and updates the on-screen counter.
		if(PhotonNetwork.player.IsLocal && photonView.isMine) {
			myScore += scoreToAdd;
			GameController.SharedController().uiController.UpdateScore(myScore);
		}
	}
}
