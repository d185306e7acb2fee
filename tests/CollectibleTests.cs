/*
 * Walks the player to a book, a potion nymph and the bonfire and checks what each pays, saves and
 * shows. A collected book must stay gone, and stay ticked in the menu, after Restart and a fresh
 * start.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>What the player collects is paid, saved, ticked and stays gone.</summary>
public class CollectibleTests : GameTest
{
	[Fact]
	public void ABookIsPaidSavedTickedAndStaysGone()
	{
		StartOffline();
		Do("walk Book");

		Assert.True(Controller.IsBookUnlocked(BookType.kBlack));
		// No Earn call comes before the walk and a fresh offline game starts at 0, so the 200 here
		// is the book's pay alone.
		Assert.Equal(200, Controller.GetCurrency());
		Assert.Equal("Black Book Collected!", UI.msgText.text);
		Assert.True(Game.cutSceneCamera.gameObject.activeSelf);
		Wait(2.5f);
		Assert.Null(GameObject.Find("Book"));
		Assert.False(Game.cutSceneCamera.gameObject.activeSelf);
		Restart();
		StartOffline();
		Assert.Null(GameObject.Find("Book"));
		ReopenMenu();
		Assert.Contains(Object.FindObjectsOfType<BookUIItem>(), b => b.type == BookType.kBlack && b.GetComponent<Toggle>().isOn);
	}

	[Fact]
	public void ANymphGivesItsPotionAndFliesAway()
	{
		StartOffline();
		Do("walk PotionNymph");

		Assert.True(Controller.IsPotionUnlocked(PotionType.kBlack));
		Assert.Equal("Black Potion Collected!", UI.msgText.text);
		Wait(3f);
		Assert.Null(GameObject.Find("PotionNymph"));
	}

	[Fact]
	public void TouchingTheBonfireClaimsTheTerritory()
	{
		StartOffline();
		Do("walk Bonfire");

		Assert.Equal("Territory Claimed!", UI.msgText.text);
		Assert.True(Named<Bonfire>("Bonfire").fireObj.activeSelf);
		// The spawn point and the looping fire sound are checked only after the 2.5 second wait,
		// not right after the walk.
		Wait(2.5f);
		Assert.True(Controller.IsSpawnPointUnlocked(1));
		Assert.Contains(Named<Bonfire>("Bonfire").GetComponents<AudioSource>(), s => s.loop && s.isPlaying);
	}
}
