/*
 * Shows each named tutorial at most once: after a short real-time delay it spawns a view with the
 * key's message, optionally pausing until dismissed.
 */
using UnityEngine;
using System.Collections;

public class TutorialController : MonoBehaviour
{
	public TutorialView tutorialViewPrefab;
	public Transform mainCanvasTransform;
	public TutorialData[] tutorialData;

	// Use this for initialization
	void Start()
	{
	}

	private bool IsTutorialShown(string name)
	{
		int val = KTPlayerPrefs.GetInt(name);
		// Any nonzero stored value counts as shown.
		if (val == 0) {
			return false;
		}
		return true;
	}

	private void markTutorialShown(string name)
	{
		KTPlayerPrefs.SetInt(name, 1212);
	}

	private string GetValueForKey(string key)
	{
		string value = string.Empty;
		// Linear search; the first matching key wins and a missing key yields an empty string,
		// which suppresses the tutorial.
		for (int i = 0; i < tutorialData.Length; i++) {
			if (tutorialData[i].key.Equals(key)) {
				value = tutorialData[i].value;
				break;
			}
		}
		return value;
	}

	private IEnumerator CheckTutorial(string name, bool shouldPauseGame)
	{
		yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(0.25f));
		string value = GetValueForKey(name);
		if (!IsTutorialShown(name) && !string.IsNullOrEmpty(value)) {
			if (shouldPauseGame && GameController.SharedController()) {
				GameController.SharedController().PauseGame(true);
			}
			TutorialView tutorialView = Instantiate(tutorialViewPrefab);
			tutorialView.transform.parent = mainCanvasTransform;
			tutorialView.Init(value, "Okay");
			// Marked as soon as it is displayed, so it will not return even if never dismissed.
			markTutorialShown(name);
			// Assigned after Init, which works because the click listener reads onButtonAction
			// only when clicked.
			tutorialView.onButtonAction = () => {
				if (shouldPauseGame && GameController.SharedController()) {
					GameController.SharedController().PauseGame(false);
				}
			};
		}
	}

	public void CheckForTutorial(string name, bool shouldPauseGame)
	{
		StartCoroutine(CheckTutorial(name, shouldPauseGame));
	}
}

[System.Serializable]
public class TutorialData
{
	public string key = string.Empty;
	public string value = string.Empty;
}
