/*
 * Enables a tattoo craft button only when the key and the chest are unlocked and tattoo tatooNum
 * is not yet crafted, and swaps the "active" and "deactive" visuals to match. A click crafts the
 * tattoo, refreshes its toggle and the upgrades UI, and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class TatooCraftButton : MonoBehaviour {
	public KeyItemUI keyItem;
	public ChestItemUI chestItem;
	public TatooItemUI tatooItem;
	
	void OnEnable()
	{
		bool canCraft = Controller.IsKeyUnlocked(keyItem.type)
			&& Controller.IsChestUnlocked(chestItem.type)
				&& !Controller.IsTatooCrafted(tatooItem.tatooNum);
		
		Button button = GetComponent<Button>();
		
		button.interactable = canCraft;
		// Removing old listeners first means each enable leaves a single craft handler.
		button.onClick.RemoveAllListeners();
		
		if(canCraft)
		{
			button.onClick.AddListener( () => 
				{
					Controller.CraftTatoo(tatooItem.tatooNum);
					tatooItem.UpdateState();
				
					// Shows the inactive look after crafting and can't be pressed again.
					button.interactable = false;
					transform.FindChild("active").gameObject.SetActive(false);
					transform.FindChild("deactive").gameObject.SetActive(true);
				
					GameController.SharedController().uiController.UpdateUpgradesUI();
					GameController.SharedController().soundManager.PlayCraftSound();
				});
			
			transform.FindChild("active").gameObject.SetActive(true);
			transform.FindChild("deactive").gameObject.SetActive(false);
		}
		else
		{
			transform.FindChild("active").gameObject.SetActive(false);
			transform.FindChild("deactive").gameObject.SetActive(true);
		}
	}
}
