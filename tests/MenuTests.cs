/*
 * Checks the menu side: the rewarded video pays 500, the third menu open shows an interstitial,
 * and ScaleInOut stops while its object is inactive. Sound, quality and name settings must survive
 * Restart, pause and the quit popup must move between the right screens, and the social buttons
 * must open store and page links for each platform.
 */
using UnityEngine;
using Xunit;

/// <summary>Rewards and ads, settings, the flow between screens, and social links.</summary>
public class MenuTests : GameTest
{
	[Fact]
	public void TheRewardedVideoPaysAndEveryThirdMenuPressAsksForAnAd()
	{
		StartOffline();
		Press("MenuPressed");
		Press("ShowRewardedVideo");
		Assert.Equal(500, Controller.GetCurrency());
		Assert.Contains("You earned 500", UI.popup.messageLabel.text);
		Press("MenuClosePressed");

		// The first open in this test came before the video, so the ad log must be absent after
		// the second open and present after the third.
		Press("MenuPressed");
		Press("MenuClosePressed");
		Assert.False(Logged("Ad Show Interstial"));
		Press("MenuPressed");
		Assert.True(Logged("Ad Show Interstial"));
	}

	[Fact]
	public void APulsingElementStopsPulsingWhileHidden()
	{
		StartOffline();
		GameObject pulse = new GameObject("Pulse");
		pulse.AddComponent<ScaleInOut>();
		Wait(0.1f);
		pulse.SetActive(false);
		// The scale is read after the object is hidden, so any later change would mean it still
		// pulses.
		Vector3 scale = pulse.transform.localScale;
		Wait(0.1f);
		Assert.Equal(scale, pulse.transform.localScale);
	}

	[Fact]
	public void SettingsApplyAndAreSaved()
	{
		StartGame();
		Do("slider Music 0.4");
		Assert.Equal("40 %", UI.musicText.text);
		// Moving the slider updates the shown percentage but leaves the saved value at 1 until
		// PersistSoundValues is pressed.
		Assert.Equal(1f, Controller.GetMusicValue());
		Press("PersistSoundValues");
		Do("toggle Low");
		Do("type Name Greyfang");

		Assert.Equal(LightShadows.None, Game.shadowsLight.shadows);
		Restart();
		Assert.Equal(0.4f, Controller.GetMusicValue());
		Assert.Equal(Constants.Quality.kQualityLow, Controller.GetQuality());
		Assert.True(Named<UnityEngine.UI.Toggle>("Low").isOn);
		Assert.Equal("Greyfang", UI.nameField.text);
	}

	[Fact]
	public void PauseMenuAndQuitPopupMoveBetweenScreens()
	{
		StartOffline();
		Press("PauseClicked");
		Assert.Equal(0f, Time.timeScale);
		Press("ResumeClicked");
		Assert.Equal(1f, Time.timeScale);
		Assert.False(GameObject.Find("PausePanel"));
		Press("MenuPressed");
		Assert.True(UI.menuUIObj.activeSelf);
		Press("MenuClosePressed");
		Assert.True(UI.gameUIObj.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Press("MenuPressed");
		Press("ShowPopup");
		Press("NoPressed");
		Assert.Equal(1f, Time.timeScale);
		Press("ShowPopup");

		Press("YesPressed");
		Wait(0.5f);

		Assert.True(UI.menuUIObj.activeSelf);
		Assert.Null(Player);
	}

	[Fact]
	public void SocialButtonsOpenTheirPages()
	{
		// The platform is set before StartGame and switched to iPhone later, so each button's link
		// follows the platform at the moment it is pressed.
		Application.platform = RuntimePlatform.Android;
		StartGame();
		Press("GoToRate");
		Press("LikeUsPressed");
		Press("SharePressed");

		Assert.Contains(Application.openedUrls, url => url.StartsWith("market://details?id="));
		Assert.Contains(Application.openedUrls, url => url.StartsWith("https://www.facebook.com/"));
		Assert.True(Logged("Share: Come check out"));
		Application.platform = RuntimePlatform.IPhonePlayer;
		Press("GoToRate");
		Assert.Matches(@"^itms-apps://itunes\.apple\.com/app/id\d+$", Application.openedUrls[Application.openedUrls.Count - 1]);
		Press("SharePressed");
		Assert.False(Logged("Exception"));
	}
}
