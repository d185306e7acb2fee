/*
 * Checks crafting gates: a magic's craft button stays off until its book, potion and ingredient
 * are all unlocked, and it turns off again once crafted, even after Restart. Every recipe part can
 * be found in the world and each crafted magic then bought, and a tattoo needs both a key and what
 * the chest gives.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>A magic takes a book, a potion and an ingredient; a tattoo a key and a chest.</summary>
public class CraftingTests : GameTest
{
	[Fact]
	public void MagicIsCraftedOnlyFromBookPotionAndIngredient()
	{
		StartGame();
		Earn(5000);
		Do("press FireballMenuPressed");
		// With 5000 earned but nothing crafted, pressing the fireball buy button must leave the
		// count at zero.
		Assert.Equal(0, Controller.GetFireballs());
		Controller.UnlockBook(BookType.kBlack);
		Controller.UnlockPotion(PotionType.kBlack);
		ReopenMenu();
		Assert.False(Named<Button>("CraftButton0").interactable);

		// Book and potion alone leave CraftButton0 off; the cauldron ingredient is the third part,
		// after which the press crafts MagicType.kLightening and only that magic's menu button
		// turns on.
		Controller.UnlockOtherMagicItem(OtherMagicItemType.kCauldronBlue);
		ReopenMenu();
		Press("CraftButton0");

		Assert.False(Named<Button>("CraftButton0").interactable);
		Assert.True(Controller.IsMagicCrafted(MagicType.kLightening));
		Assert.True(UI.menuLighteningButton.button.interactable);
		Assert.False(UI.menuFireballButton.button.interactable);
		Restart();
		Assert.True(Controller.IsMagicCrafted(MagicType.kLightening));
		Assert.False(Named<Button>("CraftButton0").interactable);
	}

	[Fact]
	public void TheWorldHoldsEveryRecipeAndEachCraftedMagicIsSold()
	{
		StartOffline();
		foreach (Component item in Object.FindObjectsOfType<Component>())
			if (item is Book || item is OtherMagicItem || (item is Nymph && ((Nymph)item).pickUpType == PickUpType.kPotion)) {
				Do("walk " + item.name);
				Wait(3f);
			}
		Earn(20000);
		Press("MenuPressed");
		for (int i = 0; i < 4; i++) Press("CraftButton" + i);

		foreach (string magic in new[] { "Invincibility", "IceBall", "Fireball", "Lightening" }) Press(magic + "MenuPressed");

		Assert.True(Controller.GetInvincibilites() > 0 && Controller.GetIceBalls() > 0 && Controller.GetFireballs() > 0 && Controller.GetLightenings() > 0);
	}

	[Fact]
	public void TattooIsCraftedOnlyFromKeyAndChest()
	{
		StartOffline();
		Do("walk KeyNymph");
		Wait(3f);
		Press("MenuPressed");
		Assert.False(Named<Button>("TatooCraftButton0").interactable);
		Press("MenuClosePressed");

		Do("walk ChestGuard");
		AttackUntilDead(Named<Enemy>("ChestGuard"));
		Do("walk Chest");
		Wait(3f);
		Press("MenuPressed");
		Press("TatooCraftButton0");

		Assert.False(Named<Button>("TatooCraftButton0").interactable);
		Assert.True(Controller.IsTatooCrafted(1));
		Assert.True(Named<Toggle>("Tatoo").isOn);
		Assert.False(Controller.IsTatooCrafted(2));
	}
}
