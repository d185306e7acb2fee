/*
 * Shows on the toggle whether tattoo tatooNum is crafted, both on enable and when UpdateState is
 * called after crafting.
 */
using UnityEngine;
using UnityEngine.UI;

public class TatooItemUI : MonoBehaviour {
	public int tatooNum;
	
	void OnEnable()
	{
		UpdateState();
	}
	
	public void UpdateState()
	{
		bool isUnlocked = Controller.IsTatooCrafted(tatooNum);
		GetComponent<Toggle>().isOn = isUnlocked;
	}
}
