/*
 * Each public method is a UI button target that forwards to the GameController singleton, its
 * uiController, or its player, and most then play a click sound. Gameplay actions go ahead only
 * while CanInteract and HasGameStarted are both true. Menu and map presses are counted in
 * persistent prefs, and every third one shows an interstitial. Store purchases run only on iPhone
 * when a KTInApp controller exists. Rate and share links are chosen per platform, and the two mode
 * handlers set Controller.gameModeType before starting offline play or joining the online lobby.
 */
using UnityEngine;

public class GameplayClickHandler : MonoBehaviour
{
	public Sprite followSprite;

	public Sprite unFollowSprite;

    private void Start()
    {
    }

	/// <summary>
	/// Picks the store link by platform; on iPhone the link form depends on whether GetiOSVersion
	/// is at least 7.0. Any other platform gets an empty string.
	/// </summary>
	private string GetRateURL()
	{
		string  uRL = string.Empty;
		
		if(Application.platform == RuntimePlatform.Android) {
			uRL = "market://details?id=com.wolf.world.multiplayer";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			if(Controller.GetiOSVersion() >= 7.0f) {
				uRL = "itms-apps://itunes.apple.com/app/id1190040710";
			} else {
				uRL = "itms-apps://itunes.apple.com/WebObjects/MZStore.woa/wa/viewContentsUserReviews?type=Purple+Software&id=1190040710";
			}
		}
		
		return uRL;
	}

	/// <summary>
	/// Returns the web store page for the current platform, or an empty string elsewhere.
	/// </summary>
	private string GetShareURL()
	{
		string  uRL = string.Empty;
		
		if(Application.platform == RuntimePlatform.Android) {
			uRL = "https://play.google.com/store/apps/details?id=com.wolf.world.multiplayer";
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			uRL = "https://itunes.apple.com/app/id1190040710";
		}
		
		return uRL;
	}

	/// <summary>
	/// Skips the sound when SharedController gives no controller, so the handlers that call it need
	/// no check of their own.
	/// </summary>
	public void PlayButtonClickSound ()
	{
		if(GameController.SharedController()) {
			GameController.SharedController().soundManager.PlayButtonClickSound();
		}
	}
	
	public void AttackClicked()
	{
		// The same two-flag gate guards every in-play action below, so presses before start or
		// while input is blocked are ignored.
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().player.Attack();
		}
	}
	
	public void PauseClicked()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().PauseGame(true);
			// The click sound plays only when the pause actually happened.
			PlayButtonClickSound();
		}
	}
	
	public void HomeClicked()
	{
		GameController.SharedController().HomePressed();
		PlayButtonClickSound();
	}
	
	/// <summary>
	/// Restarts first, then plays the sound, bumps the restart counter, shows an interstitial
	/// (skipped for the pro version), and logs an analytics event under the name the button
	/// supplies.
	/// </summary>
	public void RestartClicked(string eventName)
	{
		GameController.SharedController().RestartPressed();
		PlayButtonClickSound();
		Controller.UpdateRestartCount();
		AdManager.ShowInterstial();
		KTFlurry.Instance.LogEvent(eventName);
	}
	
	public void ResumeClicked()
	{
		// The gate is the reverse of the gameplay one: resume happens only while CanInteract is
		// false.
		if(!GameController.SharedController().CanInteract) {
			GameController.SharedController().PauseGame(false);
			PlayButtonClickSound();
		}
	}
	
	public void AdventuresPlayClicked()
	{
		GameController.SharedController().AdventuresPlayClicked();
		PlayButtonClickSound();
	}
	
	public void UpgradesClicked()
	{
		GameController.SharedController().UpgradesPressed();
		PlayButtonClickSound();
	}
	
	public void CameraClicked()
	{
		Camera.main.GetComponent<KTCamera>().SwitchCamera();
	}

	public void CallClicked()
	{
		GameController.SharedController().AskForHelp();
	}
	
	public void ShowMoreGames()
	{
		// Forced, so the interstitial is shown even in the pro version.
		AdManager.ShowInterstial(true);
		PlayButtonClickSound();
	}
	
	public void GoToRate()
	{
		PlayButtonClickSound();
		Application.OpenURL(GetRateURL());
	}
	
	public void RemoveAdsPressed()
	{
		// On other platforms, or without a purchase controller, nothing happens and no sound
		// plays.
		if(Application.platform == RuntimePlatform.IPhonePlayer && KTInApp.SharedController()) {
			KTInApp.SharedController().Purchase("com.wolf.world.multiplayer.2.removeads");
			PlayButtonClickSound();
		}
	}

	public void JumpPressed()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().player.Jump();
		}
	}

	public void SpecialAttackPressed()
	{
	}

	public void ShowRewardedVideo()
	{
		GameController.SharedController().uiController.ShowRewardedVideo();
		PlayButtonClickSound();
	}

	public void UpgradeStrength()
	{
		GameController.SharedController().uiController.UpgradeStength();
		PlayButtonClickSound();
	}

	public void UpgradeAttack()
	{
		GameController.SharedController().uiController.UpgradeAttack();
		PlayButtonClickSound();
	}
	
	public void UpgradeStamina()
	{
		GameController.SharedController().uiController.UpgradeStamina();
		PlayButtonClickSound();
	}

	public void InvincibilityMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseInvicibility(false);
		PlayButtonClickSound();
	}

	public void IceBallMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseIceBall(false);
		PlayButtonClickSound();
	}

	public void FireballMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseFireball(false);
		PlayButtonClickSound();
	}

	public void LighteningMenuPressed()
	{
		GameController.SharedController().uiController.PurchaseLightening(false);
		PlayButtonClickSound();
	}

	public void MusicValueChanged()
	{
		GameController.SharedController().uiController.MusicValueChanged();
		PlayButtonClickSound();
	}

	public void SFXValueChanged()
	{
		GameController.SharedController().uiController.SFXValueChanged();
		PlayButtonClickSound();
	}

	public void MenuPressed()
	{
        // The count persists across sessions and is incremented before the test, so the 3rd, 6th,
        // 9th press shows an ad: a stored 2 becomes 3, and 3 % 3 == 0.
        int menuPressCount = KTPlayerPrefs.GetInt("MenuPressCount");
        menuPressCount++;
        KTPlayerPrefs.SetInt("MenuPressCount", menuPressCount);

        if (menuPressCount > 0 && (menuPressCount % 3) == 0)
        {
            AdManager.ShowInterstial();
        }

		GameController.SharedController().MenuPressed();
		PlayButtonClickSound();
	}

	public void PersistSoundValues()
	{
		GameController.SharedController().uiController.PersistSoundValues();
	}

	public void InvincibilityPressed()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().uiController.InvincibilityPressed();
			PlayButtonClickSound();
		}
	}

	public void IceBallPressed()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().uiController.IceBallPressed();
			PlayButtonClickSound();
		}
	}

	public void FireballPressed()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().uiController.FireballPressed();
			PlayButtonClickSound();
		}
	}

	public void LighteningPressed()
	{
		if(GameController.SharedController().CanInteract && GameController.SharedController().HasGameStarted) {
			GameController.SharedController().uiController.LighteningPressed();
			PlayButtonClickSound();
		}
	}

	public void MenuClosePressed()
	{
		GameController.SharedController().uiController.UpdateGameUI();
		PlayButtonClickSound();
	}

	/// <summary>
	/// Press and release pairs like this one are not gated, so they act even before the game
	/// starts.
	/// </summary>
	public void DoubleRunPressed()
	{
		GameController.SharedController().player.StartDoubleRun();
	}

	public void DoubleRunReleased()
	{
		GameController.SharedController().player.EndDoubleRun();
	}

	public void DrinkButtonPressed()
	{
		GameController.SharedController().uiController.DrinkButtonPressed();
	}

	public void DrinkButtonReleased()
	{
		GameController.SharedController().uiController.DrinkButtonReleased();
	}

	public void LikeUsPressed()
	{
		PlayButtonClickSound();
		Application.OpenURL("https://www.facebook.com/fenvelio/");
	}
	
	public void SharePressed()
	{
		// The text and the platform link are joined with no separator beyond the trailing space in
		// the text.
		string  shareTitile = "Come check out Wolf World Multiplayer. Complete the quests, Defeat Bosses and Super Bosses. Bears, Stags, Cougars. Huge Open World. Free Free Free!! ";
		string  uRL         = GetShareURL();

		// Android shares through ShareBunch and iPhone through ShareController; other platforms
		// share nothing but still play the click sound.
		if(Application.platform == RuntimePlatform.Android) {
			ShareBunch.GetInstance().ShareText(shareTitile + uRL);
		} else if(Application.platform == RuntimePlatform.IPhonePlayer) {
			ShareController.SharedController().ShowView(shareTitile + uRL);
		}

		PlayButtonClickSound();
	}

	public void PurchaseInApp1()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && KTInApp.SharedController()) {
			KTInApp.SharedController().Purchase("com.wolf.world.multiplayer.2.adventurepoints30000");
			PlayButtonClickSound();
		}
	}

	public void PurchaseInApp2()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && KTInApp.SharedController()) {
			KTInApp.SharedController().Purchase("com.wolf.world.multiplayer.2.adventurepoints99000");
			PlayButtonClickSound();
		}
	}

	public void RestorePurchasesPressed()
	{
		if(Application.platform == RuntimePlatform.IPhonePlayer && KTInApp.SharedController()) {
			KTInApp.SharedController().RestorePurchases();
			PlayButtonClickSound();
		}
	}

	public void EditPressed()
	{
		GameController.SharedController().ShowEditScreen();
		PlayButtonClickSound();
	}

	public void EditBackPressed()
	{
		GameController.SharedController().HideEditScreen();
		PlayButtonClickSound();
	}

	public void EatPressed()
	{
		GameController.SharedController().uiController.EatButtonPressed();
	}

	public void EatReleased()
	{
	
	}

	public void EnemyEatPressed()
	{
		GameController.SharedController().uiController.EnemyEatPressed();
	}

	public void EnemyEatReleased()
	{
		GameController.SharedController().uiController.EnemyEatReleased();
	}

	public void FlyPressed()
	{
		GameController.SharedController().StartFly();
	}

	public void FlyReleased()
	{
		GameController.SharedController().EndFly();
	}

	/// <summary>
	/// Resets every boss, hides the button that was passed in, plays the sound, then marks the
	/// spider boss unlocked.
	/// </summary>
	public void ResetBosses(GameObject button)
	{
        Controller.ResetAllBosses();
		button.SetActive(false);
		PlayButtonClickSound();
        Controller.SetUnlockBoss(Constants.EnemyBossType.kBossSpider);
	}

	/// <summary>
	/// Does the same as CallClicked.
	/// </summary>
	public void GroupAttackPressed()
	{
		GameController.SharedController().AskForHelp();
	}
	
	public void FollowUnfollowPressed(UnityEngine.UI.Image buttonImage)
	{
	}
	
	public void PickUpPressed()
	{
		GameController.SharedController().uiController.PickUpPressed();
	}
	
	public void DropDownPressed()
	{
		GameController.SharedController().uiController.DropDownPressed();
	}
	
	public void OnMapPressed()
	{	
		// Only offline play counts map presses, on a counter separate from the menu one; the map
		// opens in both modes.
		if (Controller.gameModeType == GameModeType.kOffline)
		{
			int mapPressCount = KTPlayerPrefs.GetInt ("MapPressCount");
			mapPressCount++;
			KTPlayerPrefs.SetInt("MapPressCount", mapPressCount);
			
			if (mapPressCount > 0 && (mapPressCount % 3) == 0) {
				AdManager.ShowInterstial();
			}
		}

		GameController.SharedController().MapPressed();
		PlayButtonClickSound();
	}

	/// <summary>
	/// The mode is set before the player, the enemy generator and the ambush schedule are
	/// initialized.
	/// </summary>
	public void OnOfflineGamePressed()
	{
		Controller.gameModeType = GameModeType.kOffline;
		GameController.SharedController().InitializePlayer();
		GameController.SharedController().enemyGenerator.Init();
		GameController.SharedController().amubshController.ScheduleAmbush();
	}
	
	public void OnOnlineGamePressed()
	{
		// Only records the mode and joins the lobby; no player is initialized here.
		Controller.gameModeType = GameModeType.kOnline;
		PhotonMatchMaker.SharedInstance().JoinLobby();
	}
}
