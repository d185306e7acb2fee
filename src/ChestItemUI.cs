/*
 * Sets the toggle to the chest's unlock state each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ChestItemUI : MonoBehaviour {
	public ChestType type;
	
	void OnEnable()
	{
		bool isUnlocked = Controller.IsChestUnlocked(type);
		
		GetComponent<Toggle>().isOn = isUnlocked;
		
	}
}
