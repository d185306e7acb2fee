/*
 * Ties a boss to its saved kill record. CheckIfKilled asks the Controller whether this boss, as a
 * normal or super boss of its type, is dead; if so it hides the whole group and the minimap
 * marker, otherwise it turns the marker on. Killed runs when the boss dies during play, activating
 * any linked task and removing the marker, but it leaves the group active.
 */
using UnityEngine;

public class EnemyBoss : MonoBehaviour
{
    public GameObject myCompleteGroup;
    public Constants.BossCategory bossCategory;
    public Constants.EnemyBossType bossType;

    public Task task;

    private bool canPlayBossAttackSound = true;

    private void HideMeAndUnlockDependentItems()
    {
        HideMiniMapItem();

        myCompleteGroup.SetActive(false);
    }

    public void PlayBossSound() {

        // The boss attack sound plays at most once per instance.
        if (canPlayBossAttackSound) {
            canPlayBossAttackSound = false;
            GameController.SharedController().soundManager.PlayBossAttackSound();
        }
    }

    public void CheckIfKilled()
    {
        bool isKilled = false;
        if (bossCategory == Constants.BossCategory.kBossNormal)
        {
            if (Controller.IsBossKilled(bossType))
            {
                HideMeAndUnlockDependentItems();
                isKilled = true;
            }
        }
        else if (Controller.IsSuperBossKilled(bossType))
        {
            HideMeAndUnlockDependentItems();
            isKilled = true;
        }

        if (!isKilled)
        {
            ShowMiniMapItem();
        }
    }

    public void Killed()
    {
        CheckForTask();
        HideMiniMapItem();
    }

    void CheckForTask()
    {
        if (task)
        {
            task.Activate();
        }
    }

    private void HideMiniMapItem()
    {
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            // The marker component is destroyed after its item, so a later ShowMiniMapItem finds
            // nothing and does nothing.
            Destroy(GetComponent<bl_MiniMapItem>());
        }
    }
    private void ShowMiniMapItem()
    {
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().enabled = true;
        }
    }
}
