/*
 * When enabled, asks the tutorial controller to show the tutorial keyed by this object's name.
 */
using UnityEngine;

public class TutorialCheck : MonoBehaviour
{
	public bool shouldPauseGame;

	void OnEnable()
	{
		if (GameController.SharedController()) {
			GameController.SharedController().tutorialController.CheckForTutorial(this.transform.name, shouldPauseGame);
		}
	}
}
