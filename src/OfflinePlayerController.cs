/*
 * Routes input and player events to the sibling PlayerActions component and applies the resulting
 * damage to enemies. Start subscribes to the KTPlayer events, the main camera's rotation-complete
 * event and the shared GameController's move event. OnDestroy removes each of those subscriptions
 * and cancels pending invokes. Melee hits are resolved right away from the colliders PlayerActions
 * returns. Each spell instead installs a callback that PlayerActions later calls with the
 * colliders and damage to apply.
 */
using UnityEngine;

public class OfflinePlayerController : MonoBehaviour {
	/// <summary>
	/// Both are sibling components fetched in Start, and the handlers use them without null checks,
	/// so both must be on this GameObject.
	/// </summary>
	KTPlayer player;
	PlayerActions playerActions;
	// Use this for initialization
	void Start () {
		playerActions = GetComponent<PlayerActions>();

		player = GetComponent<KTPlayer>();
		// Every subscription here has a matching removal in OnDestroy, and a new event needs both.
		player.onDeath += PlayerDeath;
		player.onJump += Jump;
		player.onAttack += Attack;
		player.onMagicInvincible += MagicInvincible;
		player.onMagicLightening += MagicLightening;
		player.onMagicFireball += MagicFireBall;
		player.onMagicFrostBall += MagicFrostBall;
		player.onStartDrink += StartDrink;
		player.onEndDrink += EndDrink;

		// Camera.main must carry a KTCamera when Start runs, or this line throws a
		// NullReferenceException.
		Camera.main.GetComponent<KTCamera>().onCameraRotationComplete += CameraRotationComplete;

		GameController.SharedController().onMove += Move;

		// The method is invoked by name 0.2 s later, so the string must match the method name.
		// CancelInvoke in OnDestroy drops the call if the object is destroyed first.
		Invoke("SetupMaterialAndTatoo", 0.2f);
	}

	void OnDestroy() {
		// Unity's bool test is false both for null and for a destroyed component.
		if(player) {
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
		if(Camera.main) {
			Camera.main.GetComponent<KTCamera>().onCameraRotationComplete -= CameraRotationComplete;
		}
		GameController.SharedController().onMove -= Move;
		CancelInvoke();
	}

	void Move(Vector2 moveVector) {
		playerActions.Move(moveVector);
	}

	void CameraRotationComplete() {
		playerActions.CameraRotationComplete();
	}

	void PlayerDeath(int killingId) {
		// Removing itself means later onDeath events no longer reach PlayerDeath, and the removal
		// in OnDestroy becomes a no-op.
		player.onDeath -= PlayerDeath;
		playerActions.PlayerDeath();
	}

	void Jump() {
		playerActions.Jump();
	}

	void Attack() {
		// Only colliders that carry an Enemy that is not in the dead state take damage, and each
		// one takes the player's current damageValue.
		Collider[] hitColliders = playerActions.Attack();
		if (hitColliders.Length > 0) {
			for (int i = 0; i < hitColliders.Length; i++) {
				if(hitColliders[i].gameObject.GetComponent<Enemy>()) {
					Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
					if(enemy.State != Constants.EnemyState.kEnemyDead) {
						int damage = player.damageValue;

						enemy.ApplyDamage(damage, -1);
					}
				}
			}
		}
	}
	
	void MagicInvincible() {
		// The cast truncates, so a stamina of 6 gives 4 + 3 = 7, and a stamina of 5 gives 6.5,
		// which becomes 6.
		int duration = (int)(4 + (Controller.GetStaminaPoints() * 0.5f));
		playerActions.MagicInvincible(duration);
	}

	void MagicLightening() {
		// With damageValue 20 and stamina 3, the damage is 20 * 3 * 0.25 = 15. With damageValue 10
		// and stamina 1, the 2.5 truncates to 2, and a stamina of 0 gives 0.
		int lighteningDamage = (int)(player.damageValue * Controller.GetStaminaPoints() * 0.25f);
		playerActions.MagicLightening(lighteningDamage);

		// Plain assignment replaces any earlier handler. The damage applied is the value
		// PlayerActions passes in, not the lightning value computed above.
		playerActions.onApplyThunderEffect = (Collider[] hitColliders, int damage) => {
			if (hitColliders.Length > 0) {
				for (int i = 0; i < hitColliders.Length; i++) {
					if(hitColliders[i].gameObject.GetComponent<Enemy>()) {
						Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
						if(enemy.State != Constants.EnemyState.kEnemyDead) {
							enemy.ApplyDamage(damage, -1);
						}
					}
				}
			}
		};
	}

	void MagicFireBall() {
		// Unlike lightning, the fireball gets the raw damageValue with no stamina scaling.
		playerActions.MagicFireBall(player.damageValue);

		playerActions.onApplyFireBallEffect = (Collider[] hitColliders, int damage) => {
			if (hitColliders.Length > 0) {
				for (int i = 0; i < hitColliders.Length; i++) {
					if(hitColliders[i].gameObject.GetComponent<Enemy>()) {
						Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
						if(enemy.State != Constants.EnemyState.kEnemyDead) {
							enemy.ApplyDamage(damage, -1);
						}
					}
				}
			}
		};
	}

	void MagicFrostBall() {
		playerActions.MagicFrostBall(player.damageValue);

		playerActions.onApplyFrostBallEffect = (Collider[] hitColliders, int damage) => {
			if (hitColliders.Length > 0) {
				for (int i = 0; i < hitColliders.Length; i++) {
					if(hitColliders[i].gameObject.GetComponent<Enemy>()) {
						Enemy enemy = hitColliders[i].gameObject.GetComponent<Enemy>();
						if(enemy.State != Constants.EnemyState.kEnemyDead) {
							enemy.ApplyDamage(damage, -1);
						}
					}
				}
			}
		};
	}

	#region Setup Player Graphics
	void SetupMaterialAndTatoo() {
		// Both lookups pass index 0 to Controller.
		int textureIndex = Controller.GetTextureIndex(0);
		int tatooIndex = Controller.GetTatooIndex(0);
		player.UpdateMaterial(textureIndex);
		player.UpdateTatoo(tatooIndex);
	}
	#endregion

	void StartDrink(bool canPlayEatSound) {
		playerActions.StartDrink(canPlayEatSound);
	}
	
	void EndDrink() {
		playerActions.EndDrink();
	}
}
