/*
 * Checks the offline player: the start and its camera glide, jumping, running and double running,
 * flying, melee range and the four spells. Most tests begin with StartOffline. The first test
 * walks the full start path itself so it can check the spawn position, the first-time message and
 * the saved OfflineGameStart flag.
 */
using UnityEngine;
using Xunit;

/// <summary>The offline start, moving, jumping, attacking and the spells.</summary>
public class PlayerTests : GameTest
{
	/// <summary>
	/// TransformPoint follows the player's rotation, so distanceAhead 3 puts the enemy 3 units
	/// straight in front whichever way the player faces; isControllable false keeps it standing as
	/// a target.
	/// </summary>
	static Enemy Ahead(Enemy prefab, float distanceAhead)
	{
		Enemy e = Object.Instantiate(prefab, Player.transform.TransformPoint(new Vector3(0f, 0f, distanceAhead)), Quaternion.identity);
		e.isControllable = false;
		return e;
	}

	[Fact]
	public void TheOfflineStartSpawnsThePlayerAndUnlocksMovementAfterTheGlide()
	{
		StartGame();
		Press("OnOfflineGamePressed");
		Assert.NotNull(Player);
		Assert.Contains(Player.transform.position, GamePlayScene.spawnPositions);
		Assert.False(Player.IsCameraRotationComplete);
		Assert.Equal(1, KTPlayerPrefs.GetInt("OfflineGameStart"));
		Assert.Equal("Build your Magic and Skills in the Offline Map", UI.msgText.text);
		Wait(1f);
		Press("Okay");
		// The stick is held forward during the glide, and the idle state shows that movement stays
		// locked until the camera rotation completes.
		GameHost.Stick(0f, 1f);
		Wait(0.5f);
		Assert.Equal(Constants.PlayerState.kPlayerIdle, Player.State);

		// Once the glide is done, the same held stick moves the player more than 5 units in one
		// second.
		Wait(6f);
		Assert.True(Player.IsCameraRotationComplete);
		Vector3 start = Player.transform.position;
		Wait(1f);
		Assert.Equal(Constants.PlayerState.kPlayerRunning, Player.State);
		Assert.True(Vector3.Distance(start, Player.transform.position) > 5f);
		Wait(30f);
		// Thirty seconds on, the enemy generator's pool holds at least one enemy.
		Assert.True(Game.enemyGenerator.enemyPool.GetComponentsInChildren<Enemy>().Length > 0);
	}

	[Fact]
	public void AJumpGoesUpAndComesBackToIdleWhenItsClipEnds()
	{
		StartOffline();
		float ground = Player.transform.position.y;
		Press("JumpPressed");
		Wait(0.2f);
		Assert.Equal(Constants.PlayerState.kPlayerJumpingUp, Player.State);
		Assert.True(Player.transform.position.y > ground);

		Wait(2f);
		Assert.Equal(Constants.PlayerState.kPlayerIdle, Player.State);
		// Precision 1 compares to one decimal place, so the landing height must round to the
		// starting height.
		Assert.Equal(ground, Player.transform.position.y, 1);
	}

	[Fact]
	public void DoubleRunDoublesTheSpeedWhileTheStaminaDrains()
	{
		StartOffline();
		GameHost.Stick(0f, 1f);
		Wait(1f);
		Vector3 a = Player.transform.position;
		Wait(1f);
		float run = Vector3.Distance(a, Player.transform.position);
		float stamina = UI.gameMenuStaminaSlider.fillAmount;

		Press("DoubleRunPressed");
		a = Player.transform.position;
		Wait(1f);
		// Precision 0 rounds both sides to whole units: a 6-unit normal run must become about 12
		// units with double run.
		Assert.Equal(2f * run, Vector3.Distance(a, Player.transform.position), 0);
		Assert.True(UI.gameMenuStaminaSlider.fillAmount < stamina);
	}

	[Fact]
	public void AHighFlyRisesWhileHeldAndSinksSlowlyAfter()
	{
		StartOffline();
		GameHost.Stick(0f, 1f);
		Wait(0.5f);
		Press("FlyPressed");
		Wait(3f);
		float high = Player.transform.position.y;
		Assert.True(high > 40f);

		Press("FlyReleased");
		Wait(1f);
		Assert.InRange(Player.transform.position.y, 30f, high);
		Wait(10f);
		// Eleven seconds after the release the player has sunk back to about height 0.
		Assert.Equal(0f, Player.transform.position.y, 1);
	}

	[Fact]
	public void AnAttackReachesAnEnemyInRangeAndNotOneBeyond()
	{
		StartOffline();
		// One attack reaches the prey 3 units ahead but not the one 8 units ahead, which keeps its
		// full health.
		Enemy near = Ahead(Prefabs.prey, 3f), far = Ahead(Prefabs.prey, 8f);
		Wait(0.1f);

		Press("AttackClicked");

		Assert.Equal(Constants.EnemyState.kEnemyDead, near.State);
		Assert.Equal(far.maxHealth, far.health);
	}

	[Fact]
	public void EachSpellSpendsAChargeAndWorks()
	{
		StartOffline();
		Controller.UpdateInvincibilites(1);
		Controller.UpdateFireballs(1);
		Controller.UpdateIceBalls(1);
		Controller.UpdateLightenings(1);
		UI.UpdateGameUI();
		Enemy target = Named<Enemy>("ChestGuard");
		// Walking to ChestGuard for three seconds lets it start attacking, and the wolf placed 12
		// units ahead stands beyond it.
		Do("walk ChestGuard");
		Wait(3f);
		Assert.Equal(Constants.EnemyState.kEnemyAttacking, target.State);
		Enemy beyond = Ahead(Prefabs.wolf, 12f);

		Press("InvincibilityPressed");
		Assert.True(Player.isInvincible);
		Assert.Equal(0, Controller.GetInvincibilites());
		Assert.False(UI.invincibilityButton.gameObject.activeSelf);
		// Invincibility still holds at 3.5 seconds and has ended by 4.5.
		Wait(3.5f);
		Assert.True(Player.isInvincible);
		Wait(1f);
		Assert.False(Player.isInvincible);

		Press("FireballPressed");
		Wait(1f);
		Assert.Equal(0, Controller.GetFireballs());
		// The ball bursts on the biting enemy, the first thing on its way.
		Assert.Equal(30, target.health);
		Assert.Equal(beyond.maxHealth, beyond.health);
		Press("LighteningPressed");
		Wait(1f);
		// Lightning takes the guard from 30 to 13 health, and the ice ball then finishes it.
		Assert.Equal(13, target.health);
		Press("IceBallPressed");
		Wait(1f);
		Assert.Equal(Constants.EnemyState.kEnemyDead, target.State);
		Assert.Equal(0, Controller.GetIceBalls() + Controller.GetLightenings());
	}
}
