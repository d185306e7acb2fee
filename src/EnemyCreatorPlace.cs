/*
 * Holds a group of small enemies and one big enemy placed in the scene, activating the small ones
 * on Start and provoking either set on demand from a trigger.
 */
using UnityEngine;

public class EnemyCreatorPlace : MonoBehaviour {

    public Enemy[] smallEnemies;
    public Enemy bigEnemy;

    void Start () {
	    for (int i = 0; i < smallEnemies.Length; i++) {

            smallEnemies[i].gameObject.SetActive(true);

        }
	}


    public void ProvokeSmallEnemies(KTPlayer player) {

        for (int i = 0; i < smallEnemies.Length; i++) {

            // Kinematic is switched off before provoking so physics can move each enemy.
            smallEnemies[i].GetComponent<Rigidbody>().isKinematic = false;
            smallEnemies[i].Provoked(player, false);
        }


        // The call button check runs only when at least one small enemy was provoked.
        if (smallEnemies.Length > 0) {
            GameController.SharedController().player.CheckForEnablingCallButton();
        }
    }

    public void ProvokeBigEnemy(KTPlayer player) {

        bigEnemy.GetComponent<Rigidbody>().isKinematic = false;
        bigEnemy.Provoked(player, false);

        GameController.SharedController().player.CheckForEnablingCallButton();
    }
}
