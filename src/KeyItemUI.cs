/*
 * Sets the toggle to the key's unlock state on each enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class KeyItemUI : MonoBehaviour {
	public KeyType type;
	
	void OnEnable()
	{
		bool isUnlocked = Controller.IsKeyUnlocked(type);

		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
