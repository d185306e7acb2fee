/*
 * Carries out an enemy's state changes on its sibling Enemy component: provoking it into running,
 * starting and ending attacks, calming it back to idle, applying damage and removing it once dead.
 * Every method reads enemy.State first and acts only from certain states, so a call made in the
 * wrong state is ignored. EndAttack loops back into Provoked to resume the chase. A repeating
 * "DecreasePlayerHealth" invoke on the Enemy is the shared damage loop: Attack starts it, and
 * EndAttack and BecomeSafe cancel it.
 */
using UnityEngine;
public class EnemyActions : MonoBehaviour {

    /// <summary>
    /// Filled in Start, so none of the public methods may run before this component's Start.
    /// </summary>
    private Enemy enemy;

	void Start () {

        enemy = GetComponent<Enemy>();
	}

    public void Provoked(KTPlayer player, bool isForced) {

        Constants.EnemyState state = enemy.State;
        var rigidBody = enemy.GetComponent<Rigidbody>();
        var anim = enemy.myAnimator;

        // Reacts from idle, or, when forced, from any state except dead and eaten, so a forced
        // call while running or attacking restarts the chase.
        if (state == Constants.EnemyState.kEnemyIdle || (isForced && state != Constants.EnemyState.kEnemyDead && state != Constants.EnemyState.kEnemyEaten)) {

            enemy.playerTransform = player.transform;
            enemy.StopIdleMovement(false);
            enemy.EnableComponents(true, false);
            // Frees position while keeping rotation locked; any other constraint setup is left as
            // it is.
            if (rigidBody.constraints == RigidbodyConstraints.FreezeAll) {
                rigidBody.constraints = RigidbodyConstraints.FreezeRotation;

            }
            enemy.CalculateInitialDirection(player.transform);

            state = Constants.EnemyState.kEnemyRunning;
            enemy.State = state;
            // Swim plays only when the enemy is on water and its animator has a Swim parameter;
            // otherwise Run plays.
            if (enemy.isOnWater && anim.ContainsParam("Swim"))
            {
                anim.SetTrigger("Swim");
            }
            else
            {
                anim.SetTrigger("Run");
            }

            enemy.CheckAndPlayAttackSound();
            enemy.SetFlyingModelPos(false);
            enemy.ShowBossNotification();
            enemy.StopSpecialEffects();
        }
    }


    public void Attack() {

        Constants.EnemyState state = enemy.State;
        var anim = enemy.myAnimator;

        // Starting an attack needs a state other than attacking, dead or eaten, plus a target
        // player that can take damage; otherwise only the turn toward the target below runs.
        if (state != Constants.EnemyState.kEnemyAttacking && state != Constants.EnemyState.kEnemyDead && state != Constants.EnemyState.kEnemyEaten) {

            if (enemy.playerTransform != null && enemy.playerTransform.GetComponent<KTPlayer>().CanTakeDamage()) {

                state = Constants.EnemyState.kEnemyAttacking;
                enemy.State = state;

                anim.SetTrigger("Attack");
                if (enemy.attackInAir) {
                    enemy.SetFlyingModelPos(true);
                } else {
                    enemy.SetGroundedModelPos(false);
                }
                // Cancelled first so a single damage loop runs at a time.
                enemy.CancelInvoke("DecreasePlayerHealth");
                enemy.CheckForPlayerRotation();
                // The hit interval is half the length of the state playing on layer 0 at this
                // moment: a 1.2 s clip gives a first hit after 0.6 s, then one every 0.6 s.
                var clipInfo = anim.GetCurrentAnimatorStateInfo(0);
                float time = clipInfo.length;
                enemy.InvokeRepeating("DecreasePlayerHealth", time / 2, time / 2);
                enemy.PlayAttackSource();
            }
        }

        // Runs on every call whatever the state; a mate target wins over the player, and with
        // neither set the previous targetDir is reused.
        if (enemy.playerMate == null && enemy.playerTransform != null) {
            enemy.targetDir = Vector3.Normalize(enemy.playerTransform.position - enemy.transform.position);
        } else if (enemy.playerMate != null) {
            enemy.targetDir = Vector3.Normalize(enemy.playerMate.transform.position - enemy.transform.position);
        }
        // Zeroing y keeps the turn horizontal, so the enemy never tilts up or down toward its
        // target.
        enemy.targetDir.y = 0.0f;
        // Each call turns a fraction Time.deltaTime * 2 of the remaining way: at 0.02 s that is 4%
        // of the angle left.
        enemy.transform.forward = Vector3.Slerp(enemy.transform.forward, enemy.targetDir, Time.deltaTime * 2.0f);
    }

    public void EndAttack() {
		
        Constants.EnemyState state = enemy.State;
        // Outside the attacking state this does nothing.
        if (state == Constants.EnemyState.kEnemyAttacking) {
            enemy.CancelInvoke("DecreasePlayerHealth");
            if (enemy.playerTransform) {
                // Forced so the enemy goes straight back to running at the player; with no player
                // it stays in the attacking state with the damage loop stopped.
                Provoked(enemy.playerTransform.GetComponent<KTPlayer>(), true);
            }
        }
    }

    public void BecomeSafe() {
        var state = enemy.State;
        // Only running or attacking enemies calm down; idle, dead or eaten ones are untouched.
        if (state == Constants.EnemyState.kEnemyRunning ||
            state == Constants.EnemyState.kEnemyAttacking) {

            enemy.IsSafe = true;
            state = Constants.EnemyState.kEnemyIdle;
            enemy.State = state;

            enemy.isBeginAttackSoundPlayed = false;
            enemy.PlayIdleAnimation();
            enemy.StopLooking();
            // With no target, Attack can no longer start an attack until the enemy is provoked
            // again.
            enemy.playerTransform = null;
            enemy.CancelInvoke("DecreasePlayerHealth");

        }
    }

    /// <summary>
    /// Returns true if the enemy died on this call or was already dead; a dead enemy takes no
    /// further damage.
    /// </summary>
    public bool ApplyDamage(int damageToApply, bool canUpdateStats) {

        bool hasJustDied = false;
        var state = enemy.State;
        if (state != Constants.EnemyState.kEnemyDead) {

            //Decrement health
            enemy.health -= damageToApply;
            enemy.energyBar.SetValueCurrent(enemy.health);

            float healthPercentage = ((float)enemy.health / enemy.maxHealth) * 100.0f;
            // Truncated: 25 health of 200 is 12.5%, compared as 12.
            int percentageToCompare = (int)healthPercentage;

            // Health is not clamped, so it can go below zero before Die runs.
            if (enemy.health <= 0) {
                
                //Die
                if (canUpdateStats)
                {
                    enemy.UpdateStats();
                }
                enemy.Die(true);
                hasJustDied = true;
               
            }

            // At 10% or below the bar turns red, at 30% or below yellow: 20/200 gives 10 and red,
            // 50/200 gives 25 and yellow. Health at or under zero also gives red, and the colour
            // is never set back for higher values.
            if (percentageToCompare <= 10) {
                var bar = enemy.energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
                if (bar.spriteBarColor != Color.red) {
                    bar.spriteBarColor = Color.red;
                }
            } else if (percentageToCompare <= 30) {
                var bar = enemy.energyBar.gameObject.GetComponent<EnergyBarToolkit.FilledRendererUGUI>();
                if (bar.spriteBarColor != Color.yellow) {
                    bar.spriteBarColor = Color.yellow;
                }
            }

        } else {
            //Already dead
            hasJustDied = true;
        }
        return hasJustDied;
    }

    /// <summary>
    /// Returns true for any dead enemy, eaten or not, after lowering the controller's enemy count;
    /// only an eaten one is also hidden, marked eaten and reported through onRemoveFromScene. A
    /// living enemy returns false and nothing changes.
    /// </summary>
    public bool Remove(bool isEaten) {

        var state = enemy.State;
        if (state == Constants.EnemyState.kEnemyDead) {
            GameController.SharedController().ReduceEnemies(enemy);
            if (isEaten) {
                enemy.isEaten = true;
                gameObject.SetActive(false);
                enemy.State = Constants.EnemyState.kEnemyEaten;
                
                if (enemy.onRemoveFromScene != null) {
                    enemy.onRemoveFromScene(enemy);
                }
                
            }
            return true;
        }
        return false;
    }
}
