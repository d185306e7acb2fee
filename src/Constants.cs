/*
 * Holds the game-wide enums, a data record for adventures, and a few tuning values.
 */
using UnityEngine;

public static class Constants
{
	/// <summary>
	/// States carry explicit numbers, so inserting a member does not renumber the others.
	/// </summary>
	public enum GameState
	{
		kGameStateNotStarted = 0,
		kGameStateStarted = 1,
		kGameStatePaused = 2,
		kGameStateEnded = 3,
		kGameStateWaiting = 4
	};

	public enum CameraState
	{
		kCameraStarting = 0,
		kCameraBack = 1,
		kCameraTop = 2,
		kCameraRotating = 3
	};

    /// <summary>
    /// Members after the first are numbered implicitly (Adventures 1, Battles 2), so reordering or
    /// inserting changes their values.
    /// </summary>
    public enum GameType
    {
        kGameTypeNormal = 0,
        kGameTypeAdventures,
        kGameTypeBattles
    };

	public enum Quality {
		kQualityHigh = 0,
		kQualityMedium = 1,
		kQualityLow = 2
	};

	public  enum AdventuresPanelType {
		kAdventuresPanelStart = 0,
		kAdventuresPanelFailed = 1,
		kAdventuresPanelCompleted = 2
	};

	public enum HelpState {
		kHelpNoFamily = 0,
		kHelpNoEnemy = 1,
		kHelpOn = 2
	};

	public enum EnemyTriggerType {
		kEnemyTriggerSmall = 0,
		kEnemyTriggerBig = 1
	};

	public enum BossCategory {
		kBossNormal = 0,
		kBossSuper
	};

	/// <summary>
	/// Implicit numbering runs from kBossNone 0 through kBossEagle 9. Any value stored or compared
	/// as an int shifts if members are reordered.
	/// </summary>
	public enum EnemyBossType {
		kBossNone = 0,
		kBossSpider,
		kBossPlantMonster,
		kBossBee,
		kBossDragonFly,
		kBossRhinoBeetle,
		kBossScorpion,
		kBossAnt,
		kEnemyButterFly,
		kBossEagle
	};

	/// <summary>
	/// kExtraCount is 5, which equals the number of members declared before it.
	/// </summary>
	public enum ExtraType {
		kExtraNone = 0,
		kExtraMate,
		kExtraSpecialLion,
		kExtraBabyPteranodon,
		kExtraBabyFireAnt,
		kExtraCount
	};

	/// <summary>
	/// Implicitly numbered from 0 (Idle) to 7 (Follow).
	/// </summary>
	public enum FamilyMemberState {
		kFamilyMemberIdle = 0,
		kFamilyMemberRunning,
		kFamilyMemberDead,
		kFamilyMemberAttacking,
		kFamilyMemberRunningBack,
		kFamilyMemberFree, 
		kFamilyMemberChangingDirection,
		kFamilyMemberFollow
	};

	public enum EnemyType
	{
		kEnemyNone = 0,
		kEnemyFish = 1,
		kEnemyRabbit = 2,
		kEnemyFawn = 3,
		kEnemyCougar = 4,
		kEnemyBear = 5,
		kEnemyStag = 6,
		kEnemyElemental = 7,
		kEnemyBee = 8,
		kEnemySpider = 9,
		kEnemyScorpion = 10,
		kEnemyCerebus = 11,
		kEnemyFireWolf = 12,
		kEnemyPurpleWolf = 13,
		kEnemyEagle = 14,
		kEnemyWolf = 15,
		kEnemyPhrynus = 16,
		kEnemyFireDragon = 17,
		kEnemyCat = 18,
		kEnemyFireCat = 19,
		kEnemyIceCat = 20,
		kEnemyGoat = 21,
		kEnemyBuffalo = 22,
		kEnemyFireTiger = 23,
		kEnemyBlackTiger = 24,
		kEnemyFlyingMonster = 25,
		kEnemyRhinoBeetle = 26,
		kEnemyHorse = 27
	};

	public enum EnemyState
	{
		kEnemyFree = 0,
		kEnemyIdle = 1,
		kEnemyRunning = 2,
		kEnemyDead = 3,
		kEnemyChangingDirection = 4,
		kEnemyAttacking = 5,
		kEnemeyChangingForcedDirection = 6,
		kEnemyEaten = 7,
		kEnemyRunAway = 8
	};

	public enum LogOwner
	{
		kOwnerNone = 0,
		kOwnerPlayer = 1,
		kOwnerPlayerMate = 2,
	};

	public enum PlayerState
	{
		kPlayerIdle = 0,
		kPlayerWalking = 1,
		kPlayerRunning = 2,
		kPlayerJumpingUp = 3,
		kPlayerJumpingDown = 4,
		kPlayerJumping = 5,
		kPlayerAttacking = 6,
		kPlayerTakingDamage = 7,
		kPlayerDead = 8
	};

	/// <summary>
	/// A value type whose fields are set only by the constructor and read through getter methods.
	/// The two arrays are reference types, so a caller holding a returned array can change the
	/// contents seen through every copy of the struct.
	/// </summary>
	public struct AdventuresData
	{
		string  heading;
		string  description;
		EnemyType[] targetType;
		int[]   killCount;
		int     bonusValue;
		ExtraType   extraType;
		int     extraCount;

		/// <summary>
		/// Arrays are stored as passed, not copied, and the struct keeps no check that killCount
		/// and targetType have matching lengths.
		/// </summary>
		public AdventuresData(string heading, string description, int[] killCount, int bonusValue, EnemyType[] targetType, ExtraType extraType, int extraCount)
		{
			this.heading = heading;
			this.description = description;
			this.killCount = killCount;
			this.bonusValue = bonusValue;
			this.targetType = targetType;
			this.extraType = extraType;
			this.extraCount = extraCount;
		}

		public  string Heading()
		{
			return heading;
		}

		public string Description()
		{
			return description;
		}

		public int[] KillCount()
		{
			return killCount;
		}

		public int BonusValue()
		{
			return bonusValue;
		}

		public EnemyType[] TargetType()
		{
			return targetType;
		}

		public ExtraType Extra()
		{
			return extraType;
		}

		public int ExtraCount()
		{
			return extraCount;
		}
	};

	/// <summary>
	/// Compile-time constants: changing them requires a rebuild of all code that reads them.
	/// </summary>
	public const bool hideSavers = false;
	public const float damageMult = 0.5f;
	public const float healthMult = 0.5f;
	/// <summary>
	/// Unlike the constants above, this is mutable shared state that any code can change at
	/// runtime.
	/// </summary>
	public static bool canAttack = true;
}
