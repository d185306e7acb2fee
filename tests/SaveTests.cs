/*
 * Checks that KTPlayerPrefs values survive a PlayerPrefs reload, and that an upgrade spends points
 * and raises its price only when enough points are held.
 */
using UnityEngine;
using Xunit;

public class SaveTests : GameTest
{
	[Fact]
	public void SavedValuesReadBackAfterARestart()
	{
		KTPlayerPrefs.SetInt("Coins", 1250);
		// 5000000000 is beyond the int range, so this checks that SetLong keeps the whole 64-bit
		// value.
		KTPlayerPrefs.SetLong("Time", 5000000000L);
		// The tab checks that a string with a control character reads back unchanged.
		KTPlayerPrefs.SetString("Name", "Grey\tFang");

		PlayerPrefs.Reload();

		Assert.Equal(1250, KTPlayerPrefs.GetInt("Coins"));
		Assert.Equal(5000000000L, KTPlayerPrefs.GetLong("Time"));
		Assert.Equal("Grey\tFang", KTPlayerPrefs.GetString("Name"));
		// A key that was never set reads as 0.
		Assert.Equal(0, KTPlayerPrefs.GetInt("NeverSet"));
	}

	[Fact]
	public void UpgradeSpendsPointsRaisesTheStatAndDoublesItsPrice()
	{
		StartGame();
		Assert.Equal(Title, UI.gameTitleText.text);
		Assert.Equal(325, Controller.GetStrength());
		Assert.Equal("100 AP", UI.strengthUpgradeText.text);
		Earn(150);

		// Strength is 325 and costs 100: 150 points pay for it, leaving 50, strength becomes 345
		// and the price doubles to 200, and both values survive Restart.
		Press("UpgradeStrength");

		Assert.Equal(345, Controller.GetStrength());
		Assert.Equal(50, Controller.GetCurrency());
		Assert.Equal("200 AP", UI.strengthUpgradeText.text);
		Restart();
		Assert.Equal(345, Controller.GetStrength());
		Assert.Equal(200, Controller.GetStrengthUpgradePrice());
	}

	[Fact]
	public void UpgradeWithTooFewPointsShowsThePopupAndChangesNothing()
	{
		StartGame();
		Earn(99);

		Press("UpgradeAttack");

		Assert.True(UI.popup.IsPopupActive());
		Assert.Contains("Not enough", UI.popup.messageLabel.text);
		Assert.Equal(Controller.attackStartingValue, Controller.GetAttack());
		Assert.Equal(99, Controller.GetCurrency());
		Do("press Ok");
		Assert.False(UI.popup.IsPopupActive());
	}
}
