/*
 * Fights enemies through walk, press and AttackUntilDead and checks the results: health, pay and
 * level from a kill, the generator's count, chasing and biting, ranged spitters and trigger
 * groups. It also covers saved boss and super boss kills, mini tasks, the winning clan kill,
 * ambushes and the reset offered once everything is defeated. KillEveryBoss and KillEnemyClan set
 * saved state directly, so the late-game cases need no fighting.
 */
using UnityEngine;
using Xunit;

/// <summary>Fighting enemies, being bitten, and bosses.</summary>
public class EnemyTests : GameTest
{
	/// <summary>
	/// Marks the boss and the super boss of every EnemyBossType value as killed, so a value added
	/// to the enum is covered without changing this loop.
	/// </summary>
	static void KillEveryBoss()
	{
		foreach (Constants.EnemyBossType type in System.Enum.GetValues(typeof(Constants.EnemyBossType))) {
			Controller.KillBoss(type);
			Controller.KillSuperBoss(type);
		}
	}

	[Fact]
	public void AnAttackedEnemyLosesHealthDiesAndPaysPointsAndExperience()
	{
		StartOffline();
		Earn(900);
		Enemy guard = Named<Enemy>("ChestGuard");
		Do("walk ChestGuard");
		Press("AttackClicked");
		// One attack takes the guard to 30 health and turns its bar yellow.
		Assert.Equal(30, guard.health);
		Assert.Equal(Color.yellow, guard.energyBar.GetComponent<EnergyBarToolkit.FilledRendererUGUI>().spriteBarColor);

		AttackUntilDead(guard);

		Assert.Equal(Constants.EnemyState.kEnemyDead, guard.State);
		// 900 earned plus the kill's pay gives 1050, so the kill pays 150, the same Points: 150
		// that HostTests expects.
		Assert.Equal(1050, Controller.GetCurrency());
		Assert.Equal(2, Controller.GetLevel());
		Assert.Equal(1, Controller.GetKills((int)Constants.EnemyType.kEnemyWolf));
		Assert.Equal("Level Up", UI.msgText.text);
		Assert.Equal("EatEnemy", guard.tag);
		Assert.True(Named<Chest>("Chest").gameObject.activeSelf);
	}

	[Fact]
	public void PlacementCountsOnlyTheEnemiesItPlaced()
	{
		StartOffline();
		EnemyGenerator generator = Game.enemyGenerator;
		// Eight placement messages are sent; the private totalEnemies field, read by reflection,
		// must equal the Enemy components actually under the pool. The field is looked up by name,
		// so renaming it makes GetField return null and the test fail.
		for (int i = 0; i < 8; i++) generator.SendMessage("PlaceRegularEnemies");

		int placed = generator.enemyPool.GetComponentsInChildren<Enemy>().Length;
		Assert.Equal(placed, typeof(EnemyGenerator).GetField("totalEnemies", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(generator));
	}

	[Fact]
	public void AProvokedEnemyChasesAndBitesThePlayerDown()
	{
		StartOffline();
		Enemy guard = Named<Enemy>("GemGuard");
		// Putting the player 15 units along negative z from the guard provokes it: within half a
		// second it must be running, and three seconds later attacking.
		Player.transform.position = guard.transform.position + new Vector3(0f, 0f, -15f);
		Wait(0.5f);
		Assert.Equal(Constants.EnemyState.kEnemyRunning, guard.State);
		Wait(3f);

		Assert.Equal(Constants.EnemyState.kEnemyAttacking, guard.State);
		Assert.True(UI.healthSlider.CurrentValue < 325);
		// A minute of bites must kill the player, show the game over items and send the guard back
		// to idle.
		Wait(60f);
		Assert.Equal(Constants.PlayerState.kPlayerDead, Player.State);
		Assert.True(UI.gameOverItems.activeSelf);
		Assert.Equal(Constants.EnemyState.kEnemyIdle, guard.State);
	}

	[Fact]
	public void ASpitterHitsFromAfarAndATriggerAreaProvokesItsGroup()
	{
		StartOffline();
		Enemy spitter = Named<Enemy>("Spitter");
		// At 25 units away the spitter must still lower the player's health while staying more
		// than 15 units off.
		Player.transform.position = spitter.transform.position + new Vector3(0f, 0f, -25f);
		Wait(4f);
		Assert.True(Vector3.Distance(spitter.transform.position, Player.transform.position) > 15f);
		Assert.True(UI.healthSlider.CurrentValue <= 315);

		Do("walk EnemyTrigger");
		Wait(0.5f);
		Assert.NotEqual(Constants.EnemyState.kEnemyIdle, Named<Enemy>("GroupWolf1").State);
		Assert.NotEqual(Constants.EnemyState.kEnemyIdle, Named<Enemy>("GroupBear").State);
	}

	[Fact]
	public void ABossKillIsSavedAlertsActivatesItsTaskAndStaysDead()
	{
		StartOffline();
		Enemy boss = Named<Enemy>("SpiderBoss");
		Do("walk SpiderBoss");

		AttackUntilDead(boss);

		Assert.True(Controller.IsBossKilled(Constants.EnemyBossType.kBossSpider));
		Assert.Equal("Boss Defeated", UI.msgText.text);
		Task task = Named<Task>("BossTask");
		Assert.NotNull(task);
		Do("walk BossTask");
		Assert.True(Controller.IsTaskCompleted(2));
		Restart();
		// After Restart the saved kill keeps SpiderBoss out of the scene, while ClanChief still
		// appears.
		Assert.Null(GameObject.Find("SpiderBoss"));
		Assert.NotNull(GameObject.Find("ClanChief"));
	}

	[Fact]
	public void ASuperBossKillIsSavedApartFromTheBossOfItsType()
	{
		StartOffline();
		Do("walk SuperBoss");

		AttackUntilDead(Named<Enemy>("SuperBoss"));

		Assert.True(Controller.IsSuperBossKilled(Constants.EnemyBossType.kBossSpider));
		// The super boss kill is stored apart: the ordinary spider boss stays unkilled.
		Assert.False(Controller.IsBossKilled(Constants.EnemyBossType.kBossSpider));
		Assert.Equal("Super Boss Defeated", UI.msgText.text);
		Restart();
		Assert.Null(GameObject.Find("SuperBoss"));
	}

	[Fact]
	public void ATaskOfMiniTasksPaysOnceAllAreFound()
	{
		StartOffline();
		Do("walk MiniTask1");
		Assert.False(Controller.IsTaskCompleted(4));
		Assert.Equal(0, Controller.GetCurrency());

		Do("walk MiniTask2");

		Assert.True(Controller.IsTaskCompleted(4));
		Assert.Equal(1000, Controller.GetCurrency());
	}

	[Fact]
	public void AGameWhoseLastKillIsAClanIsWon()
	{
		StartOffline();
		KillEveryBoss();
		// Clans 2 to 4 are marked killed first, so clan 1, whose kill the assert then checks, is
		// the last kill and brings the win message within 1.5 seconds.
		for (int clan = 2; clan <= 4; clan++) Controller.KillEnemyClan(clan);
		Enemy chief = Named<Enemy>("ClanChief");
		Do("walk ClanChief");

		AttackUntilDead(chief);
		Wait(1.5f);

		Assert.True(Controller.IsEnemyClanKilled(1));
		Assert.Equal("You Won The Game!!!!", UI.msgText.text);
		Assert.True(Named<Task>("ClanTask").gameObject.activeSelf);
	}

	[Fact]
	public void AnAmbushArrivesBehindThePlayerAndRunsAwayLater()
	{
		StartOffline();
		Assert.True(Game.amubshController.IsInvoking("CreateAmbush"));
		Game.amubshController.SendMessage("CreateAmbush");
		AmbushEnemy ambusher = Object.FindObjectOfType<AmbushEnemy>();

		// A negative local z in the player's frame means the ambusher was placed behind the
		// player.
		Assert.True(Player.transform.InverseTransformPoint(ambusher.transform.position).z < 0f);
		Wait(1f);
		Assert.Equal("Ambush Attack", UI.msgText.text);
		// Its health starts from the lowered maximum the controller set after Instantiate.
		Assert.Equal(30, ambusher.GetComponent<Enemy>().health);
		Assert.True(ambusher.GetComponent<Enemy>().IsProvoked());
		Wait(15f);
		Assert.Equal(Constants.EnemyState.kEnemyRunAway, ambusher.GetComponent<Enemy>().State);
		Wait(8f);
		// The ambusher converts to false once it has been destroyed, so this asserts it is gone.
		Assert.False(ambusher);
	}

	[Fact]
	public void WhenEverythingIsDefeatedGameOverOffersToResetTheBosses()
	{
		StartOffline();
		KillEveryBoss();
		for (int clan = 1; clan <= 4; clan++) Controller.KillEnemyClan(clan);
		UI.hungerSlider.DecrementSliderValue(1f);
		Wait(3f);

		Press("ResetBosses");

		Assert.False(Controller.IsBossKilled(Constants.EnemyBossType.kBossSpider));
		Assert.False(Controller.IsEnemyClanKilled(1));
		Assert.Equal(Constants.EnemyBossType.kBossSpider, Controller.GetUnlockBoss());
		Assert.False(Game.resetBossesRectTransform.gameObject.activeSelf);
	}
}
