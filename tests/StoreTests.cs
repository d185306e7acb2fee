using UnityEngine;
using Xunit;

/// <summary>The store answers unpaid; only the test's own approval grants a purchase.</summary>
public class StoreTests : GameTest
{
	[Fact]
	public void RefusedPurchasesGrantNothing()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		StartGame();

		// The menu hides its paid items; the test calls the handlers their buttons would call.
		GameplayClickHandler click = Game.GetComponent<GameplayClickHandler>();
		click.RemoveAdsPressed();
		click.PurchaseInApp1();
		click.RestorePurchasesPressed();
		Wait(0.1f);

		Assert.True(Logged("purchase failed"));
		Assert.True(Logged("restore failed"));
		Assert.False(Controller.IsRemoveAdsPurchased());
		Assert.Equal(0, Controller.GetCurrency());
	}

	[Fact]
	public void AnApprovedPurchaseGrantsWhatCheckForRewardSays()
	{
		Application.platform = RuntimePlatform.IPhonePlayer;
		StartGame();

		KTInApp.SharedController().StoreApproves(Controller.adventurePoints30000InApp);
		KTInApp.SharedController().StoreApproves(Controller.removeAdsInApp);

		Assert.Equal(30000, Controller.GetCurrency());
		Assert.Equal("30,000", UI.adventurePointsText[0].text);
		Assert.True(Controller.IsRemoveAdsPurchased());
		Assert.True(Controller.isProVersion);
	}
}
