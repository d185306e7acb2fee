/*
 * Shows its message as a notification through the game controller, at most once per component
 * instance.
 */
using UnityEngine;
public class EnemyAttackNotification : MonoBehaviour {

    public string message;

    private bool hasShownNotification = false;
    public void ShowNotification() {

        if (!hasShownNotification) {
            hasShownNotification = true;
            GameController.SharedController().ShowAchNotification(message);
        }
    }
}
