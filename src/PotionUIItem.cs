/*
 * Sets the toggle to the potion's unlock state each time the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class PotionUIItem : MonoBehaviour {
	public PotionType type;
	
	void OnEnable()
	{
		bool isUnlocked = Controller.IsPotionUnlocked(type);

		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
