/*
 * Does for an enemy clan, identified by enemyClanNumber, what a boss does with its kill record.
 * CheckIfKilled hides the group and the minimap marker when the Controller records the clan as
 * killed, and otherwise shows the marker. Killed activates any linked task and removes the marker,
 * and PlayBossSound plays at most once per instance.
 */
using UnityEngine;

public class EnemyClanBoss : MonoBehaviour {

    public GameObject myCompleteGroup;
    public int enemyClanNumber;

    public Task task;
    private bool canPlayBossAttackSound = true;

    #region Public

    public void PlayBossSound() {

        if (canPlayBossAttackSound) {
            canPlayBossAttackSound = false;
            GameController.SharedController().soundManager.PlayBossAttackSound();
        }
    }

    public void CheckIfKilled() {

        if (Controller.IsEnemyClanKilled(enemyClanNumber)) {

            HideMiniMapItem();
            myCompleteGroup.SetActive(false);


        } else {
            ShowMiniMapItem();
        }

    }

    public void Killed() {

        CheckForTask();
        HideMiniMapItem();
    }

    void CheckForTask() {
        if (task) {
            task.Activate();
        }
    }

    void HideMiniMapItem() {
        if (GetComponent<bl_MiniMapItem>()) {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Destroy(GetComponent<bl_MiniMapItem>());
        }
    }

    void ShowMiniMapItem() {
        if (GetComponent<bl_MiniMapItem>()) {
            GetComponent<bl_MiniMapItem>().enabled = true;
        }
    }
    #endregion
}
