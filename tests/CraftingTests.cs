using UnityEngine.UI;
using Xunit;

/// <summary>Job 14: a magic takes a book, a potion and an ingredient; a tattoo a key and a chest.</summary>
public class CraftingTests : GameTest
{
	[Fact]
	public void MagicIsCraftedOnlyFromBookPotionAndIngredient()
	{
		StartGame();
		Controller.UnlockBook(BookType.kBlack);
		Controller.UnlockPotion(PotionType.kBlack);
		ReopenMenu();
		Assert.False(Named<Button>("CraftButton0").interactable);

		Controller.UnlockOtherMagicItem(OtherMagicItemType.kCauldronBlue);
		ReopenMenu();
		Press("CraftButton0");

		Assert.True(Controller.IsMagicCrafted(MagicType.kLightening));
		Assert.True(UI.menuLighteningButton.button.interactable);
		Assert.False(UI.menuFireballButton.button.interactable);
		Restart();
		Assert.True(Controller.IsMagicCrafted(MagicType.kLightening));
		Assert.False(Named<Button>("CraftButton0").interactable);
	}

	[Fact]
	public void TattooIsCraftedOnlyFromKeyAndChest()
	{
		StartGame();
		Controller.UnlockKey(KeyType.kBlue);
		ReopenMenu();
		Assert.False(Named<Button>("TatooCraftButton0").interactable);

		Controller.UnlockChest(ChestType.kBlue);
		ReopenMenu();
		Press("TatooCraftButton0");

		Assert.True(Controller.IsTatooCrafted(1));
		Assert.True(Named<Toggle>("Tatoo").isOn);
		Assert.False(Controller.IsTatooCrafted(2));
	}
}
