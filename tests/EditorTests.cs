/*
 * Drives the character editor through toggles picked by option index and checks locks, prices and
 * purchases. Done must write the chosen skin and tattoo onto the player's materials and the saved
 * indexes, and must dress the mate and the cub in the look chosen for each.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>The character editor's options, shown and chosen through KTToggle.</summary>
public class EditorTests : GameTest
{
	/// <summary>
	/// Returns the editor's KTToggle at index i; in the first test 0 starts on, 3 is locked and 7
	/// is hidden.
	/// </summary>
	static KTToggle Option(int i) { return Game.characterEditor.optionToggles[i]; }

	[Fact]
	public void OptionsShowTheirLockAndALockedChoiceCanBeBought()
	{
		StartOffline();
		Earn(1500);
		Press("MenuPressed");
		Press("EditPressed");

		Assert.True(Option(0).toggle.isOn);
		Assert.False(Option(1).lockObject.activeSelf);
		Assert.True(Option(3).lockObject.activeSelf);
		Assert.False(Option(7).gameObject.activeSelf);
		Assert.False(Game.characterEditor.purchaseButton.gameObject.activeSelf);

		Do("toggle Option3");
		Assert.True(Game.characterEditor.purchaseButton.gameObject.activeSelf);
		// Starting from 1500, the 1000 price leaves 500, which the currency assert checks after
		// the purchase.
		Assert.Equal("Unlock with 1000", Game.characterEditor.priceText.text);
		Press("PurchaseButtonPressed");

		Assert.Equal(500, Controller.GetCurrency());
		Assert.True(Controller.IsTexturePurchased(0, 3));
		Assert.False(Option(3).lockObject.activeSelf);
	}

	[Fact]
	public void DonePutsTheChosenLookOnThePlayerAndLeavingKeepsIt()
	{
		StartOffline();
		Renderer body = Player.myRenderer[0];
		Press("MenuPressed");
		Press("EditPressed");
		Do("toggle Option1");
		Do("toggle TatooType");
		// Tattoo 2 is crafted mid-edit, then the texture and tattoo tabs are toggled again before
		// Option2 is picked; the asserts expect that option to put tatooTextures[2] on the second
		// material.
		Controller.CraftTatoo(2);
		Do("toggle TextureType");
		Do("toggle TatooType");
		Do("toggle Option2");

		Press("DonePressed");

		Assert.StartsWith("Skin1", body.materials[0].name);
		Assert.Same(Game.characterEditor.tatooTextures[2], body.materials[1].mainTexture);
		Press("EditPressed");
		Press("EditBackPressed");
		Assert.StartsWith("Skin1", body.materials[0].name);
		Assert.Equal(1, Controller.GetTextureIndex(0));
		Assert.Equal(2, Controller.GetTatooIndex(0));
	}

	[Fact]
	public void DoneDressesTheMateAndTheCubInTheLookJustChosen()
	{
		StartGame();
		Controller.UnlockFamilyMember(1);
		Controller.MakeFamilyFriend(1);
		Game.familyController.CubBorned();
		Restart();
		StartOffline();
		Earn(1000);
		Controller.CraftTatoo(1);
		Press("MenuPressed");
		Press("EditPressed");
		Do("toggle mate");
		Do("toggle Option1");
		Assert.StartsWith("Skin1", Game.characterEditor.characterRenderers[0].sharedMaterials[0].name);
		Do("toggle TatooType");
		Do("toggle Option5");
		Press("PurchaseButtonPressed");
		Do("toggle offspring");
		Do("toggle Option1");

		Press("DonePressed");

		Renderer mate = Named<FamilyMember>("FamilyMember_1").meshRenderers[0], cub = Named<FamilyMember>("FamilyMember_4").meshRenderers[0];
		Assert.StartsWith("Skin1", mate.sharedMaterials[0].name);
		Assert.Equal("Tatoo5", mate.sharedMaterials[1].mainTexture.name);
		Assert.Equal("Tatoo1", cub.sharedMaterials[1].mainTexture.name);
		// The captive has not joined in this test, so its second material must keep no texture
		// after Done.
		Assert.Null(Named<FamilyMember>("Captive").meshRenderers[0].sharedMaterials[1].mainTexture);
	}
}
