/*
 * Sets the toggle to the other magic item's unlock state whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class OtherMagicUIItem : MonoBehaviour {
	 public OtherMagicItemType type;
	
	void OnEnable()
	{
		bool isUnlocked = Controller.IsOtherMagicItemUnlocked(type);
		
		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
