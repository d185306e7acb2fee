/*
 * Makes a collectible mushroom. While a Player-tagged collider is inside its trigger, it offers
 * itself to that player's KTPlayer as something to eat. When the player leaves, it cancels the
 * offer and hides the eat button. Eat grants 1000 currency and 1000 score, plays a sound, removes
 * the minimap entry and destroys the mushroom.
 */
using UnityEngine;

public class Mushroom : MonoBehaviour
{
	void OnTriggerEnter(Collider other)
	{
        if (other.CompareTag("Player"))
        {
            other.GetComponent<KTPlayer>().PrepareToEat(this);
        }
	}

    /// <summary>
    /// Calls PrepareToEat again on every physics step while the player overlaps, not just on entry.
    /// </summary>
    void OnTriggerStay(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            other.GetComponent<KTPlayer>().PrepareToEat(this);
        }
    }

	void OnTriggerExit(Collider other)
	{
		if(other.CompareTag("Player"))
		{
            other.GetComponent<KTPlayer>().EatComplete(false, null, this);
            GameController.SharedController().uiController.ShowEatButton(false);
		}
	}

    public void Eat()
    {
        Controller.UpdateCurrency(1000);
        GameController.SharedController().UpdateData(1000, Constants.EnemyType.kEnemyNone, Constants.ExtraType.kExtraNone);
        GameController.SharedController().soundManager.PlayMushroomSound();

        // The minimap entry is removed before the object is destroyed, which is the same cleanup
        // Food.RemoveMapItem performs.
        if (GetComponent<bl_MiniMapItem>())
        {
            GetComponent<bl_MiniMapItem>().DestroyItem(true);
            Destroy(GetComponent<bl_MiniMapItem>());
        }

        CheckForEatQuestCompletion();

        Destroy(gameObject);
    }

    void CheckForEatQuestCompletion()
    {
    }
}
