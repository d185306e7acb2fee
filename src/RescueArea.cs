/*
 * Counts deaths among the assigned enemies and, once every one has died, hides the shield and
 * enables the family member's script, collider, physics and interaction.
 */
using UnityEngine;

public class RescueArea : MonoBehaviour {

public Enemy[] enemies;
public GameObject shield;
public FamilyMember memberToRescue;

private int totalEnemies;
private int killedEnemies;

void Start() {
    // With an empty array no handler is attached, so Rescue never runs.
    totalEnemies = enemies.Length;
    for(int i=0; i < totalEnemies; i++) {
        enemies[i].onDeath += OnEnemyDeath;
    }
}

void OnEnemyDeath(Enemy enemy) {
    // Unsubscribing stops a later raise of this enemy's event from being counted again.
    enemy.onDeath -= OnEnemyDeath;
    killedEnemies++;
    if (killedEnemies == totalEnemies) {
        Rescue();
    }
}

void Rescue() {
    shield.gameObject.SetActive(false);
    memberToRescue.enabled = true;
    memberToRescue.GetComponent<BoxCollider>().enabled = true;
    memberToRescue.GetComponent<Rigidbody>().isKinematic = false;
    memberToRescue.GetComponent<FamilyInteraction>().enabled = true;
}
}
