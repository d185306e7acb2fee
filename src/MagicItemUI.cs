/*
 * Shows on the toggle whether the magic is crafted, both on enable and whenever UpdateState is
 * called after crafting.
 */
using UnityEngine;
using UnityEngine.UI;

public class MagicItemUI : MonoBehaviour {
	public MagicType type;
	
	void OnEnable()
	{
		UpdateState();
	}
	
	public void UpdateState()
	{
		bool isUnlocked = Controller.IsMagicCrafted(type);

		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
