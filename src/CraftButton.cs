/*
 * Enables a craft button only when the book, potion and other magic item are unlocked and the
 * magic is not yet crafted. It swaps the "active" and "deactive" child visuals to match. A click
 * crafts the magic, refreshes the magic toggle and the upgrades UI, and plays a sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class CraftButton : MonoBehaviour {
	public BookUIItem bookItem;
	public PotionUIItem potionItem;
	public OtherMagicUIItem otherMagicItem;
	public MagicItemUI magicItem;
	
	void OnEnable()
	{
		bool canCraft = Controller.IsBookUnlocked(bookItem.type)
			&& Controller.IsPotionUnlocked(potionItem.type)
				&& Controller.IsOtherMagicItemUnlocked(otherMagicItem.type)
					&& !Controller.IsMagicCrafted(magicItem.type);
		
		Button button = GetComponent<Button>();
		
		button.interactable = canCraft;
		// Clearing the listeners on every enable keeps repeated enables from stacking several
		// craft handlers.
		button.onClick.RemoveAllListeners();
		
		if(canCraft)
		{
			button.onClick.AddListener( () => 
				{
					Controller.CraftMagic(magicItem.type);
					magicItem.UpdateState();
					
					// After crafting the button shows its inactive look and can't be pressed again.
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
