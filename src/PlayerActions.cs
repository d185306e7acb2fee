/*
 * Turns controller calls into changes on the same object's KTPlayer and its model's Animator:
 * state changes, animation triggers, sounds and physics overlap searches. Attack returns its hits
 * at once. Spells find theirs later, after a delay or when a ball lands, and pass them to the
 * matching callback as it stands at that moment. PlayerModel completion handlers and timed Invokes
 * bring the player back out of jumps, attacks and invincibility.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Carries out the player's moves, attacks and spells on KTPlayer, for OfflinePlayerController
/// offline and NetworkCharacter online. Spell hits are reported through the onApply...Effect
/// callbacks, which the caller sets right after casting.
/// </summary>
public class PlayerActions : MonoBehaviour {
	public float jumpUpShare = 0.4f;
	public float magicBallForce = 2000f;
	public float lighteningStrikeDelay = 0.5f;

	public Action<Collider[], int> onApplyThunderEffect;
	public Action<Collider[], int> onApplyFireBallEffect;
	public Action<Collider[], int> onApplyFrostBallEffect;

	KTPlayer player;

	/// <summary>
	/// The player is fetched on first use and cached. The Animator and PlayerModel below are looked
	/// up on every access instead.
	/// </summary>
	KTPlayer Player {
		get {
			if (player == null) {
				player = GetComponent<KTPlayer>();
			}
			return player;
		}
	}

	Animator ModelAnimator {
		get { return Player.model.GetComponent<Animator>(); }
	}

	PlayerModel Model {
		get { return Player.model.GetComponent<PlayerModel>(); }
	}

	public void Move(Vector2 moveVector) {
		Player.Move(moveVector);
	}

	public void CameraRotationComplete() {
		Player.CameraRotationComplete();
	}

	/// <summary>
	/// The jump pushes up for the first part of its clip, then down until it lands; the clip's end
	/// brings the player back to idle.
	/// </summary>
	public void Jump() {
		Constants.PlayerState state = Player.State;
		if (state == Constants.PlayerState.kPlayerDead || state == Constants.PlayerState.kPlayerJumpingUp
			|| state == Constants.PlayerState.kPlayerJumpingDown || state == Constants.PlayerState.kPlayerAttacking) {
			return;
		}
		Player.SetState(Constants.PlayerState.kPlayerJumpingUp, true);
		ModelAnimator.SetTrigger("Jump");
		Player.PlayJumpSound();
		// Removing the handler before adding it keeps a single handler however many jumps are
		// started.
		Model.onJumpComplete -= Player.JumpComplete;
		Model.onJumpComplete += Player.JumpComplete;
		// Cancelling first drops a fall left pending by an earlier jump. With jumpUpShare 0.4 and
		// a 1-second state, falling starts 0.4 seconds later.
		CancelInvoke("StartFalling");
		Invoke("StartFalling", ModelAnimator.GetCurrentAnimatorStateInfo(0).length * jumpUpShare);
	}

	void StartFalling() {
		// Only a player who is still going up starts falling; one who died meanwhile is left
		// alone.
		if (Player.State == Constants.PlayerState.kPlayerJumpingUp) {
			Player.SetState(Constants.PlayerState.kPlayerJumpingDown, true);
		}
	}

	/// <summary>
	/// Swings at what is within attackRadius and returns those colliders for the caller to damage.
	/// </summary>
	public Collider[] Attack() {
		if (Player.State == Constants.PlayerState.kPlayerDead) {
			// The array is empty rather than null, so callers can always loop over the result.
			return new Collider[0];
		}
		Player.SetState(Constants.PlayerState.kPlayerAttacking, true);
		Player.SetAttackingPos();
		// The two attack clips take turns.
		ModelAnimator.SetTrigger(Player.isSecondAttack ? "Attack2" : "Attack");
		Player.isSecondAttack = !Player.isSecondAttack;
		Player.PlayAttackSound();
		Model.onCompleteAttackComplete -= Player.AttackComplete;
		Model.onCompleteAttackComplete += Player.AttackComplete;
		return Physics.OverlapSphere(transform.position, Player.attackRadius, EnemyLayer.value);
	}

	LayerMask EnemyLayer {
		get { return Controller.gameModeType == GameModeType.kOnline ? Player.onlineEnemyLayer : Player.enemyLayer; }
	}

	public void MagicInvincible(int seconds) {
		// The normal material is saved only on the first cast, so a repeat cast does not record
		// the invincibility material as normal. Restarting the Invoke makes the duration count
		// from the latest cast.
		if (!Player.isInvincible) {
			Player.normalMat = Player.myRenderer[0].material;
		}
		Player.isInvincible = true;
		Player.myRenderer[0].material = Player.invincibilityMat;
		Player.CancelInvoke("TurnOffInvincibility");
		Player.Invoke("TurnOffInvincibility", seconds);
	}

	public void MagicLightening(int damage) {
		ModelAnimator.SetTrigger("Howl");
		StartCoroutine(StrikeLightening(damage));
	}

	IEnumerator StrikeLightening(int damage) {
		// After lighteningStrikeDelay, 0.5 s by default, the spell finds every collider within 40
		// units. The callback is read only then, so one set right after the cast still receives
		// the hits.
		yield return new WaitForSeconds(lighteningStrikeDelay);
		Collider[] hitColliders = Physics.OverlapSphere(transform.position, Player.sphereRadius, EnemyLayer.value);
		if (onApplyThunderEffect != null) {
			onApplyThunderEffect(hitColliders, damage);
		}
	}

	public void MagicFireBall(int damage) {
		ThrowBall(Player.fireballPrefab, damage, (hitColliders, hitDamage) => {
			if (onApplyFireBallEffect != null) {
				onApplyFireBallEffect(hitColliders, hitDamage);
			}
		});
	}

	public void MagicFrostBall(int damage) {
		ThrowBall(Player.iceballPrefab, damage, (hitColliders, hitDamage) => {
			if (onApplyFrostBallEffect != null) {
				onApplyFrostBallEffect(hitColliders, hitDamage);
			}
		});
	}

	void ThrowBall(MagicBall prefab, int damage, Action<Collider[], int> onHit) {
		ModelAnimator.SetTrigger("Throw");
		// The ball spawns at the throwing hand, facing the player's way. Its hits reach the
		// caller's callback through onHit.
		MagicBall ball = Instantiate(prefab, Player.throwHandTransform.position, transform.rotation);
		ball.onHit = onHit;
		ball.Throw(transform, damage, magicBallForce);
	}

	public void StartDrink(bool playEatSound) {
		if (!Player.isDrinking) {
			Player.isDrinking = true;
			// The flag is set in any state, but the drink trigger and sound start only when the
			// player is idle.
			if (Player.State == Constants.PlayerState.kPlayerIdle) {
				ModelAnimator.SetTrigger("Drink");
				if (playEatSound) {
					Player.PlayEatSource();
				}
			}
		}
	}

	public void EndDrink() {
		if (Player.isDrinking) {
			Player.isDrinking = false;
			Player.StopEatSource();
			if (Player.State == Constants.PlayerState.kPlayerIdle) {
				ModelAnimator.SetTrigger("Idle");
			}
		}
	}

	public void PlayerDeath() {
		Player.SetState(Constants.PlayerState.kPlayerDead, true);
		Player.StopRunningSound();
		Player.PlayDeathSound();
		ModelAnimator.SetTrigger("Die");
		if (Player.canChangeModelPosOnDeath) {
			Transform model = Player.model.transform;
			// Only the model's local height changes; x and z stay the same.
			model.localPosition = new Vector3(model.localPosition.x, Player.deathModelYPos, model.localPosition.z);
		}
		Player.SendMessage("EnableRagdoll");
	}
}
