/*
 * Connects an Enemy's events to the sibling EnemyActions, so in offline play each event runs the
 * matching action locally. Subscriptions are made in Start and removed in OnDestroy while the
 * Enemy still exists, so events raised before Start go unhandled.
 */
using UnityEngine;

public class EnemyOfflineController : MonoBehaviour {

    private Enemy enemy;
    private EnemyActions enemyActions;

    void Start()
    {
        enemyActions = GetComponent<EnemyActions>();
        enemy = GetComponent<Enemy>();
        enemy.onProvoked += OnProvoked;
        enemy.onAttack += OnAttack;
        enemy.onBecomeSafe += OnBecomeSafe;
        enemy.onEndAttack += OnEndAttack;
        enemy.onApplyDamage += OnApplyDamage;
        enemy.onRemove += OnRemove;
    }

    void OnDestroy()
    {
        if (enemy)
        {
            enemy.onProvoked -= OnProvoked;
            enemy.onAttack -= OnAttack;
            enemy.onBecomeSafe -= OnBecomeSafe;
            enemy.onEndAttack -= OnEndAttack;
            enemy.onApplyDamage -= OnApplyDamage;
            enemy.onRemove -= OnRemove;
        }
    }

    void OnProvoked(KTPlayer player, bool isForced)
    {
        // Passes isForced as true, so the enemy reacts from any state except dead or eaten.
        enemyActions.Provoked(player, true);
    }

    void OnAttack()
    {
        enemyActions.Attack();
    }

    void OnBecomeSafe()
    {
        enemyActions.BecomeSafe();
    }

    void OnEndAttack()
    {
        enemyActions.EndAttack();
    }

    void OnApplyDamage(int damage, int playerId)
    {
        // Damage from this path is always allowed to update stats when it kills.
        enemyActions.ApplyDamage(damage, true);
    }

    void OnRemove(bool isEaten)
    {
        enemyActions.Remove(isEaten);
    }
}
