/*
 * Follows family members from meeting to fighting: a wild member or a freed captive joins when the
 * player stands 7 units away and is saved as a friend. A first mate brings a cub, a saved cub
 * reappears on the next start, and the call button either sends the family at a nearby enemy or
 * reports that there are none.
 */
using UnityEngine;
using Xunit;

/// <summary>The family joins, helps in a fight, and has a cub.</summary>
public class FamilyTests : GameTest
{
	[Fact]
	public void AWildMemberWalksToThePlayerJoinsAndIsSavedAsAFriend()
	{
		StartOffline();
		FamilyMember wild = Named<FamilyMember>("FamilyMember_1");
		Assert.NotNull(wild);
		Player.transform.position = wild.transform.position + new Vector3(0f, 0f, -7f);

		// The assert after each WaitUntil repeats its condition, so the test fails if the
		// condition never became true.
		WaitUntil(() => Player.familyMembers.Contains(wild), 15f);

		Assert.Contains(wild, Player.familyMembers);
		Assert.True(Controller.IsFamilyFriend(1));
		Assert.True(Controller.IsFamilyMemberUnlocked(1));
		Assert.Contains("family member", UI.msgText.text);
		// The first mate of a family without a cub gives birth to one.
		WaitUntil(() => Controller.IsCubBorned(), 20f);
		Assert.True(Controller.IsCubBorned());

		// The birth reloads the scene: on the next game the mate and the cub follow and help.
		Wait(1f);
		StartOffline();
		Wait(1f);
		Assert.Contains(Named<FamilyMember>("FamilyMember_1"), Player.familyMembers);
		Assert.Contains(Named<FamilyMember>("FamilyMember_4"), Player.familyMembers);
		Player.transform.position = Named<Enemy>("GemGuard").transform.position + new Vector3(0f, 0f, -8f);
		Wait(0.2f);
		Press("CallClicked");
		Assert.Equal("Help is on the Way", UI.helpText.text);
	}

	[Fact]
	public void ACaptiveJoinsOnceItsLastGuardDies()
	{
		StartOffline();
		FamilyMember captive = Named<FamilyMember>("Captive");
		Enemy[] guards = { Named<Enemy>("Captor1"), Named<Enemy>("Captor2") };
		// Damage of 1000 from source -1 kills a captor; with one captor left the captive's
		// FamilyInteraction stays off, and only the second death enables it and removes the
		// Shield.
		guards[0].ApplyDamage(1000, -1);
		Wait(0.5f);
		Assert.False(captive.GetComponent<FamilyInteraction>().enabled);

		guards[1].ApplyDamage(1000, -1);
		Wait(0.5f);
		Assert.True(captive.GetComponent<FamilyInteraction>().enabled);
		Assert.False(Named<Transform>("Shield"));
		Player.transform.position = captive.transform.position + new Vector3(0f, 0f, -7f);
		WaitUntil(() => Player.familyMembers.Contains(captive), 15f);

		Assert.True(Controller.IsFamilyFriend(3));
	}

	[Fact]
	public void CallingForHelpSendsTheFamilyAtTheNearestEnemyOrSaysThereIsNone()
	{
		StartOffline();
		Enemy guard = Named<Enemy>("GemGuard");
		Player.transform.position = guard.transform.position + new Vector3(0f, 0f, -8f);
		Wait(0.2f);
		UI.EnableCallButton();
		Press("CallClicked");
		// Before any member has joined, the call reports that there are no soldiers, spelled as
		// the game shows it.
		Assert.Equal("You don't have any Soliders yet", UI.helpText.text);

		// With a cub already born the mate joins the fight rather than giving birth.
		Controller.CubBorned();
		FamilyMember mate = Named<FamilyMember>("FamilyMember_1");
		Player.transform.position = mate.transform.position + new Vector3(0f, 0f, -7f);
		WaitUntil(() => Player.familyMembers.Contains(mate), 15f);
		Player.transform.position = guard.transform.position + new Vector3(0f, 0f, -8f);
		// The mate is placed in front of the player only after the player has moved next to the
		// guard.
		mate.PlaceInfrontOfPlayer();
		Wait(0.2f);
		Press("CallClicked");
		Assert.Equal("Help is on the Way", UI.helpText.text);
		Assert.True(mate.IsHelping);
		// The guard losing health within ten seconds shows that the helping mate actually
		// attacked.
		WaitUntil(() => guard.health < guard.maxHealth, 10f);
		Assert.True(guard.health < guard.maxHealth);
	}

	[Fact]
	public void ASavedCubAppearsOnTheNextStart()
	{
		StartGame();
		// Calling CubBorned on the family controller and then restarting is enough for the cub
		// FamilyMember_4 to appear and follow.
		Game.familyController.CubBorned();
		Restart();
		StartOffline();
		Wait(1f);

		FamilyMember cub = Named<FamilyMember>("FamilyMember_4");
		Assert.NotNull(cub);
		Assert.Contains(cub, Player.familyMembers);
	}
}
