using UnityEngine;

public class EnemyRenderer : MonoBehaviour {

    public Enemy parentEnemy;

    /// <summary>
    /// When the renderer leaves every camera, a dead enemy is removed; one that Remove reports as
    /// not removed only has its components switched off until it becomes visible again.
    /// </summary>
    private void OnBecameInvisible() {

        var removed = parentEnemy.Remove(false);
        if (!removed) {
            parentEnemy.EnableComponents(false, true);
        }

    }

    private void OnBecameVisible() {

        if (parentEnemy){
            parentEnemy.EnableComponents(true, true);
        }

    }
}
