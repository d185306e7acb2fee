/*
 * Runs the exit confirmation popup: showing it pauses offline games, No hides it and resumes, and
 * Yes resumes, leaves the online room or shows an ad offline, and reloads the current scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameQuit : MonoBehaviour
{
	public GameObject exitPopup;

	// Use this for initialization
	void Start() {
	}

	private void HidePopup()
	{
		exitPopup.SetActive(false);
		GameController.SharedController().PauseGame(false);
	}

	public void ShowPopup()
	{
		exitPopup.SetActive(true);
		if (Controller.gameModeType == GameModeType.kOffline) {
			GameController.SharedController().PauseGame(true);
		}
	}

	public void NoPressed()
	{
		HidePopup();
	}

	public void YesPressed()
	{
		// Clears the pause before leaving the scene.
		GameController.SharedController().PauseGame(false);

		if (Controller.gameModeType == GameModeType.kOnline) {
			PhotonMatchMaker.SharedInstance().LeaveRoom();
		} else {
			AdManager.ShowInterstial(false);
		}
		SceneManager.LoadScene(SceneManager.GetActiveScene().name);
	}
}
