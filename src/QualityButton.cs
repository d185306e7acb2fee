/*
 * Syncs three quality toggles with the stored quality setting; each press stores the new level,
 * refreshes the toggles, applies the change through GameController and plays a click sound.
 */
using UnityEngine;
using UnityEngine.UI;

public class QualityButton : MonoBehaviour
{
	public Toggle lowToggle;
	public Toggle mediumToggle;
	public Toggle highToggle;

	// Use this for initialization
	void Start()
	{
	}

	public void SetQualityLevel()
	{
		// Exactly one toggle ends up on; a quality value outside the three cases leaves all three
		// off.
		Constants.Quality currQuality = Controller.GetQuality();
		bool isLow = false;
		bool isHigh = false;
		bool isMed = false;
		switch (currQuality) {
			case Constants.Quality.kQualityHigh:
				isHigh = true;
				break;
			case Constants.Quality.kQualityMedium:
				isMed = true;
				break;
			case Constants.Quality.kQualityLow:
				isLow = true;
				break;
			default:
				break;
		}
		lowToggle.isOn = isLow;
		mediumToggle.isOn = isMed;
		highToggle.isOn = isHigh;
		GameController.SharedController().ChangeQuality(true);
	}

	public void ChangeQualitySettings(Constants.Quality newQuality)
	{
		// The setting is stored before SetQualityLevel reads it back to update the toggles.
		Controller.SetQuality(newQuality);
		SetQualityLevel();
		if (GameController.SharedController()) {
			GameController.SharedController().soundManager.PlayButtonClickSound();
		}
	}

	public void HighPressed()
	{
		ChangeQualitySettings(Constants.Quality.kQualityHigh);
	}

	public void MediumPressed()
	{
		ChangeQualitySettings(Constants.Quality.kQualityMedium);
	}

	public void LowPressed()
	{
		ChangeQualitySettings(Constants.Quality.kQualityLow);
	}
}
