/*
 * Drives the floating health bar over remote characters. It turns the bar toward the camera, and
 * NetworkCharacter fills it at spawn and updates it from streamed health.
 */
using UnityEngine;
using EnergyBarToolkit;

public class NetworkHealth : MonoBehaviour {

	public EnergyBar energyBar;

	private void Update () {
		if(gameObject.activeSelf) {
			energyBar.transform.LookAt (Camera.main.transform);
		}
	}

	public void Init(int health) {
		energyBar.SetValueMax (health);
		energyBar.SetValueMin (0);
		energyBar.SetValueCurrent (health);
	}

	public void SetCurrentValue(int updatedHealth) { 
		energyBar.SetValueCurrent (updatedHealth);
		FilledRendererUGUI filledRenderUgui = energyBar.gameObject.GetComponent<FilledRendererUGUI> ();
		// Health of 10 or less turns the bar red, and 11 to 30 turns it yellow. Above 30 the color
		// is left unchanged. At 0 or below the bar is hidden.
		if (updatedHealth <= 10) {
			if (filledRenderUgui.spriteBarColor != Color.red) {
				filledRenderUgui.spriteBarColor = Color.red;
			}
		} else if(updatedHealth <= 30) {
			if (filledRenderUgui.spriteBarColor != Color.yellow) {
				filledRenderUgui.spriteBarColor = Color.yellow;
			}
		}

		if (updatedHealth <= 0) {
			energyBar.gameObject.SetActive(false);
		}
	}
}
