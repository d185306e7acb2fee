/*
 * Sets the toggle to the gem's unlock state whenever the object is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class GemItemUI : MonoBehaviour 
{
	public GemType type;
	
	void OnEnable()
	{
		bool isUnlocked = Controller.IsGemUnlocked(type);
		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
