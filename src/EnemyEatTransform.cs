/*
 * Positions an enemy when it is picked up by parenting it to a given transform. Also keeps an
 * eatable flag, which offline play stores here and online play hands to NetworkEnemy.
 */
using UnityEngine;

public class EnemyEatTransform : MonoBehaviour {

    public Vector3 eatPosition;
    public Vector3 eatRotation;

    public Transform pickUpRefPoint;

    private Vector3 refPointOriginalPos;

    private bool canBeEaten = true; //used only on mate opponents

	void Awake () {

        if (pickUpRefPoint != null) {
            // Saved once so every pickup starts from the reference point's original local
            // position.
            refPointOriginalPos = pickUpRefPoint.localPosition;
        }
	}
	
    public void SetPickUpPosition(Transform parentTransform) {


        transform.SetParent(parentTransform);

        // With a reference point, the enemy turns to yaw 270 and shifts so that the reference
        // point, not its pivot, lands on the parent's position; without one, a fixed local pose is
        // used.
        if (pickUpRefPoint != null) {
            pickUpRefPoint.localPosition = refPointOriginalPos;

            transform.localEulerAngles = new Vector3(0, 270, 0);
            Vector3 posToMove = pickUpRefPoint.position - transform.position;

            pickUpRefPoint.position = parentTransform.position;
            transform.position = pickUpRefPoint.position - posToMove;

        } else {
            transform.localPosition = eatPosition;
            transform.localEulerAngles = eatRotation;
        }
    }

    public bool CanBeEaten() {
        return canBeEaten;
    }

    public void SetCanBeEaten(bool canBeEaten) {

        if (Controller.gameModeType == GameModeType.kOffline) {
            this.canBeEaten = canBeEaten;
        } else {
            // Online, the local flag is left unchanged, so CanBeEaten keeps returning its previous
            // value.
            if (GetComponent<NetworkEnemy>()) {
                GetComponent<NetworkEnemy>().SetCanBeEaten(canBeEaten);
            }
        }
    }
}
