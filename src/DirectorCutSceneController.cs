/*
 * Plays the director cut scene whose storyNumber matches the one stored in Controller, or loads
 * the gameplay scene when none matches.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CinemaDirector;

[System.Serializable]
public class CutSceneGroup
{
	public int storyNumber;
	public Cutscene cutScene;
}


public class DirectorCutSceneController : MonoBehaviour {

	public CutSceneGroup[] cutScenes;

    void Start() {
        Resources.UnloadUnusedAssets();
        PlayCutScene();
	}

	void PlayCutScene() {
		int storyNumber = Controller.cutSceneStoryNumber;
		CutSceneGroup cutSceneGroup = null;
		// The first matching entry wins.
		for (int i = 0; i < cutScenes.Length; i++) {
			if (storyNumber == cutScenes[i].storyNumber) {
				cutSceneGroup = cutScenes[i];
				break;
			}
		}
		if (cutSceneGroup != null) {
			cutSceneGroup.cutScene.Play();
		} else {
			SceneManager.LoadScene("GamePlayScene");
		}
	}
}
