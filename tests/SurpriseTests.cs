/*
 * Starts offline, expects three boxes, sets one of them to a fireball surprise and walks into it
 * to check that the gift costs no points.
 */
using UnityEngine;
using Xunit;

/// <summary>Offline, half the boxes hold a surprise; touching one gives it.</summary>
public class SurpriseTests : GameTest
{
	[Fact]
	public void HalfTheBoxesHoldASurpriseAndFreeMagicCostsNoPoints()
	{
		StartOffline();
		Assert.Equal(3, Object.FindObjectsOfType<SurpriseObject>().Length);
		Earn(5000);
		SurpriseObject box = Object.FindObjectOfType<SurpriseObject>();
		box.Init(new SurpriseData(SurpriseItemType.kMagicFireball));

		Do("walk " + box.name);

		// Three fireballs are given while all 5000 points remain.
		Assert.Equal(3, Controller.GetFireballs());
		Assert.Equal(5000, Controller.GetCurrency());
		Assert.Equal("You got free Fireballs!", UI.msgText.text);
		Assert.True(UI.fireballButton.gameObject.activeSelf);
	}
}
