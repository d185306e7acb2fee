/*
 * Checks the water and hunger meters: draining over time, warnings at thresholds, death when a
 * meter empties, refilling by drinking, and eating a carried body or a mushroom. The meters are
 * KTSlider objects on UI, set directly through DecrementSliderValue, IncrementSliderValue and
 * Refill where waiting would take too long.
 */
using UnityEngine;
using Xunit;

/// <summary>The meters, drinking, and eating or carrying what was hunted.</summary>
public class SurvivalTests : GameTest
{
	[Fact]
	public void MetersDrainWarnAndAnEmptyOneEndsTheGame()
	{
		// With ads removed, the game-over screen hides the remove-ads button and moves the restart
		// button up by 113.
		Controller.PurchaseRemoveAds();
		StartOffline();
		float water = UI.waterSlider.CurrentValue;
		Wait(10f);
		Assert.True(UI.waterSlider.CurrentValue < water);
		// Lowers the water meter to 0.25, and the thirsty warning follows.
		UI.waterSlider.DecrementSliderValue(UI.waterSlider.CurrentValue - 0.25f);
		Wait(0.2f);
		Assert.Equal("Your Wolf is getting thirsty!", UI.msgText.text);
		Vector2 restart = Game.restartButtonRectTransform.anchoredPosition;

		// An empty hunger meter kills the player within three seconds.
		UI.hungerSlider.DecrementSliderValue(1f);
		Wait(3f);

		Assert.Equal(Constants.PlayerState.kPlayerDead, Player.State);
		Assert.True(UI.gameOverItems.activeSelf);
		Assert.False(Game.removeAdsButtonRectTransform.gameObject.activeSelf);
		Assert.Equal(restart.y + 113f, Game.restartButtonRectTransform.anchoredPosition.y);
	}

	[Fact]
	public void AMeterWarnsAtEveryThresholdItFallsPastAndAgainAfterRisingAboveIt()
	{
		StartOffline();
		KTSlider water = UI.waterSlider;
		int below30 = 0, below20 = 0;
		water.SliderLessThan30 += () => below30++;
		water.SliderLessThan20 += () => below20++;
		water.Refill();
		float max = water.CurrentValue;

		// From full, losing 85% passes both 30% and 20% in one step, and each warning fires once.
		water.DecrementSliderValue(max * 0.85f);
		Assert.Equal(1, below30);
		Assert.Equal(1, below20);

		// Rising to 45% moves back above both thresholds, so falling again to 15% fires both
		// warnings a second time.
		water.IncrementSliderValue(max * 0.3f);
		water.DecrementSliderValue(max * 0.3f);
		Assert.Equal(2, below30);
		Assert.Equal(2, below20);
	}

	[Fact]
	public void DrinkingAtTheWaterRefillsIt()
	{
		StartOffline();
		Do("walk Water");
		float water = UI.waterSlider.CurrentValue;

		Press("DrinkButtonPressed");
		Wait(4f);
		Assert.True(Player.isDrinking);
		Press("DrinkButtonReleased");

		Assert.True(UI.waterSlider.CurrentValue > water + 0.15f);
		Assert.False(Player.isDrinking);
	}

	[Fact]
	public void AHuntedBodyCanBeCarriedThenEatenAndAMushroomPays()
	{
		StartOffline();
		Enemy guard = Named<Enemy>("ChestGuard");
		Do("walk ChestGuard");
		// 1000 damage kills the guard so its body can be picked up.
		guard.ApplyDamage(1000, -1);
		Wait(0.5f);
		Press("PickUpPressed");
		// The carried body follows the player's 10-unit move and stays within 3 units of it.
		Player.transform.position += new Vector3(10f, 0f, 0f);
		Wait(0.5f);
		Assert.True(Vector3.Distance(guard.transform.position, Player.transform.position) < 3f);
		Press("DropDownPressed");
		Wait(0.5f);
		// A body with no pick-up point is held at its eat position in the grip.
		guard.GetComponent<EnemyEatTransform>().pickUpRefPoint = null;
		Press("PickUpPressed");
		Assert.Equal(Player.foodPickupLocation, guard.transform.parent);
		Assert.Equal(Vector3.zero, guard.transform.localPosition);
		Press("DropDownPressed");
		Wait(0.5f);
		// Hunger is emptied first so that eating has room to raise it by more than 0.4.
		UI.DepleteHunger();
		float hunger = UI.hungerSlider.CurrentValue;

		Press("EnemyEatPressed");
		Wait(3f);

		Assert.True(UI.hungerSlider.CurrentValue > hunger + 0.4f);
		Assert.False(guard.gameObject.activeSelf);
		int points = Controller.GetCurrency();
		Do("walk Mushroom");
		Press("EatPressed");
		Wait(3f);
		// The mushroom pays 1000 points and is removed from the scene.
		Assert.Equal(points + 1000, Controller.GetCurrency());
		Assert.Null(GameObject.Find("Mushroom"));
	}
}
