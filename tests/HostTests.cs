/*
 * Checks the first screen after start, a whole offline game typed line by line into the host, and
 * the model viewer, which shows only the last chosen model and turns it.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>The start, the model viewer, and the host's commands as a player types them.</summary>
public class HostTests : GameTest
{
	[Fact]
	public void TheStartShowsTheMenuWithTitlePointsLevelUpgradesAndMusic()
	{
		StartGame();

		Assert.Equal("GamePlayScene", SceneManager.GetActiveScene().name);
		Assert.True(UI.menuUIObj.activeSelf);
		Assert.False(UI.gameUIObj.activeSelf);
		Assert.Equal(Title, UI.gameTitleText.text);
		Assert.Equal("0", UI.adventurePointsText[0].text);
		Assert.Equal("1", UI.levelText.text);
		Assert.Equal(0.1f, UI.strengthSlider.fillAmount, 3);
		Assert.Equal("2000 AP", UI.invincibilityButtonText.text);
		Assert.Equal(0f, Time.timeScale);
		Assert.Contains(Camera.main.GetComponents<AudioSource>(), s => s.isPlaying && s.loop && s.clip == Game.soundManager.menuBackgroundClip);
	}

	[Fact]
	public void ATypedSessionPlaysAnOfflineGame()
	{
		StartGame();
		// Each line must return true from host.Run, while quit at the end returns false.
		foreach (string line in new[] { "press OnOfflineGamePressed", "wait 1", "press Okay", "wait 5", "stick 0 1", "wait 2", "release", "walk ChestGuard", "press AttackClicked", "wait 1", "press AttackClicked", "walk Chest", "wait 3", "show" })
			Assert.True(host.Run(line));

		// 150 matches the pay for killing ChestGuard that EnemyTests checks.
		Assert.Contains("Points: 150", screen.ToString());
		Assert.True(Controller.IsChestUnlocked(ChestType.kBlue));
		Assert.False(host.Run("quit"));
	}

	[Fact]
	public void TheModelViewerShowsTheChosenModel()
	{
		StartGame();
		Do("load ModelViewer");
		Do("click Modello 3");
		Do("click Modello 7");

		// Clicking a second model must replace the first: only one object tagged Finish remains,
		// the clone of Modello7.
		GameObject[] shown = GameObject.FindGameObjectsWithTag("Finish");
		Assert.Single(shown);
		Assert.Equal("Modello7(Clone)", shown[0].name);
		Quaternion turn = shown[0].transform.rotation;
		Do("wait 1");
		Assert.NotEqual(turn, shown[0].transform.rotation);
	}
}
