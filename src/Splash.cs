/*
 * Resets time scale, frees unused assets and loads the gameplay scene with time frozen at zero.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class Splash : MonoBehaviour
{
    void Start()
    {
        Time.timeScale = 1.0f;
        LoadGame();
    }

    private void LoadGame()
    {
        Resources.UnloadUnusedAssets();
        Time.timeScale = 0;
        SceneManager.LoadScene("GamePlayScene");
    }
}
