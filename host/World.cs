/*
 * Lays out the game scene itself: a wide ground, a patch of water, then one of each kind of
 * encounter at fixed spots around the origin. Live enemies are clones of the Prefabs templates
 * made through Placed, while nymphs and surprise boxes come fresh from Prefabs' factory methods,
 * so Prefabs.Build must have run first. Each encounter helper creates its objects and wires them
 * to each other. The bosses and the clan chief get a parent group and a hidden task to reveal. The
 * only thing handed back to the game is the surprise controller, stored on the GameController
 * passed in.
 */
using UnityEngine;
using static SceneKit;

/// <summary>
/// The open world of the game scene: ground and water, and the things the player meets, each
/// named so that `walk` can take the player there.
/// </summary>
public static class World
{
	public static void Build(GameController gc)
	{
		// The ground box is 1 unit thick and centred at -0.5, so its top is at y 0, the height the
		// positions below stand on.
		GameObject terrain = Obj("Terrain", null, new Vector3(0f, -0.5f, 0f));
		terrain.tag = "Terrain";
		terrain.layer = Prefabs.terrainLayer;
		Box(terrain, Vector3.zero, new Vector3(4000f, 1f, 4000f));
		// The water is 30 by 30, centred at -60 on z, with its top at 0.1.
		GameObject water = Obj("Water", null, new Vector3(0f, -0.4f, -60f));
		water.tag = "Water";
		water.layer = LayerMask.NameToLayer("Water");
		Box(water, Vector3.zero, new Vector3(30f, 1f, 30f));
		water.AddComponent<Water>();

		EnemyGroup(new Vector3(150f, 0f, 0f));
		Book("Book", BookType.kBlack, new Vector3(-60f, 1f, 0f));
		ChestWithGuard(new Vector3(-120f, 0f, 0f));
		GemWithGuard(new Vector3(-120f, 0f, 60f));
		Ingredient("Ingredient", OtherMagicItemType.kCauldronBlue, new Vector3(-60f, 1f, 60f));
		Nymph potion = Prefabs.NewNymph("PotionNymph", PickUpType.kPotion);
		potion.transform.position = new Vector3(60f, 0f, 60f);
		Nymph key = Prefabs.NewNymph("KeyNymph", PickUpType.kKey);
		key.transform.position = new Vector3(60f, 0f, 90f);
		OtherRecipes(new Vector3(200f, 0f, 30f));
		GameObject mushroom = Obj("Mushroom", null, new Vector3(20f, 0f, 20f));
		Sphere(mushroom, 2f, true);
		mushroom.AddComponent<Mushroom>();
		Bonfire(new Vector3(0f, 0f, 120f));
		Task task = NewTask("Task", new Vector3(-30f, 0f, 120f), 1);
		task.taskText = "Found the old den";
		Boss(new Vector3(250f, 0f, 250f));
		SuperBoss(new Vector3(-250f, 0f, -50f));
		MiniTasks(new Vector3(30f, 0f, 150f));
		ClanBoss(new Vector3(-250f, 0f, 250f));
		SpitterGroup(new Vector3(300f, 0f, -100f));
		Surprises(gc);
		Rescue(new Vector3(-250f, 0f, -200f));
		Parent(new Vector3(120f, 0f, -120f));
		WiseCat(new Vector3(-30f, 0f, -30f));
	}

	static Enemy Placed(Enemy prefab, string name, Vector3 position, bool isColliderTriggerEnemy)
	{
		// Placed clones a template, then names and positions the clone. A trigger-provoked enemy
		// is made kinematic, so gravity and forces do not move it.
		Enemy e = Object.Instantiate(prefab);
		e.name = name;
		e.transform.position = position;
		e.isColliderTriggerEnemy = isColliderTriggerEnemy;
		if (isColliderTriggerEnemy) e.GetComponent<Rigidbody>().isKinematic = true;
		return e;
	}

	/// <summary>A group that a trigger provokes: two small enemies and a big one.</summary>
	static void EnemyGroup(Vector3 at)
	{
		// The wolves stand 8 units past the group's origin and the bear 14. The trigger is a
		// 15-radius sphere centred on that origin.
		EnemyCreatorPlace place = Obj("EnemyGroup", null, at).AddComponent<EnemyCreatorPlace>();
		place.smallEnemies = new Enemy[] {
			Placed(Prefabs.wolf, "GroupWolf1", at + new Vector3(0f, 0f, 8f), true),
			Placed(Prefabs.wolf, "GroupWolf2", at + new Vector3(4f, 0f, 8f), true)
		};
		place.bigEnemy = Placed(Prefabs.bear, "GroupBear", at + new Vector3(0f, 0f, 14f), true);
		EnemyTrigger trigger = Obj("EnemyTrigger", place.transform).AddComponent<EnemyTrigger>();
		Sphere(trigger.gameObject, 15f, true);
		trigger.creatorPlace = place;
		trigger.type = Constants.EnemyTriggerType.kEnemyTriggerSmall;
	}

	/// <summary>A thing the player collects by touching it: its trigger box, tagged for the player's touch.</summary>
	static GameObject Touchable(string name, string tag, Vector3 at)
	{
		GameObject go = Obj(name, null, at);
		go.tag = tag;
		// This is a 2-unit trigger cube centred on the spot, and its tag tells the kinds of item
		// apart.
		Box(go, Vector3.zero, Vector3.one * 2f, true);
		return go;
	}

	static void Book(string name, BookType type, Vector3 at)
	{
		GameObject go = Touchable(name, "Book", at);
		Prefabs.MapItem(go, "book");
		Book book = go.AddComponent<Book>();
		book.type = type;
		book.enemies = new Enemy[0];
	}

	/// <summary>The book, potion and ingredient of each of the other three magics, a row of them each.</summary>
	static void OtherRecipes(Vector3 at)
	{
		// i runs from 1 to 3, giving rows 30, 60 and 90 units along z. In each row, the book sits
		// one unit up at the start, the potion nymph 30 along x and the ingredient 60 along x.
		// Names drop the first character of the enum value's name, so a value named kAbc gives
		// AbcBook, AbcPotionNymph and Abc.
		for (int i = 1; i < 4; i++) {
			Vector3 row = at + new Vector3(0f, 0f, 30f * i);
			Book(((BookType)i).ToString().Substring(1) + "Book", (BookType)i, row + Vector3.up);
			Nymph potion = Prefabs.NewNymph(((PotionType)i).ToString().Substring(1) + "PotionNymph", PickUpType.kPotion);
			potion.potionType = (PotionType)i;
			potion.transform.position = row + new Vector3(30f, 0f, 0f);
			Ingredient(((OtherMagicItemType)i).ToString().Substring(1), (OtherMagicItemType)i, row + new Vector3(60f, 1f, 0f));
		}
	}

	static void ChestWithGuard(Vector3 at)
	{
		GameObject go = Touchable("Chest", "Chest", at);
		Chest chest = go.AddComponent<Chest>();
		chest.type = ChestType.kBlue;
		chest.miniMapGraphicPrefab = Prefabs.mapGraphic;
		chest.miniMapIcon = Sprite("chest");
		ChestPlacer placer = Obj("ChestPlacer", null, at).AddComponent<ChestPlacer>();
		placer.chest = chest;
		// The guard stands 6 units along x. Because it is not trigger-provoked, it keeps a dynamic
		// rigidbody.
		placer.enemies = new Enemy[] { Placed(Prefabs.wolf, "ChestGuard", at + new Vector3(6f, 0f, 0f), false) };
	}

	static void GemWithGuard(Vector3 at)
	{
		GameObject go = Touchable("Gem", "Gem", at);
		Gem gem = go.AddComponent<Gem>();
		gem.type = GemType.kRed;
		gem.miniMapGraphicPrefab = Prefabs.mapGraphic;
		gem.miniMapIcon = Sprite("gem");
		GemPlacer placer = Obj("GemPlacer", null, at).AddComponent<GemPlacer>();
		placer.gem = gem;
		placer.enemies = new Enemy[] { Placed(Prefabs.wolf, "GemGuard", at + new Vector3(6f, 0f, 0f), false) };
	}

	static void Ingredient(string name, OtherMagicItemType type, Vector3 at)
	{
		GameObject go = Touchable(name, "OtherMagicItem", at);
		Prefabs.MapItem(go, "ingredient");
		OtherMagicItem item = go.AddComponent<OtherMagicItem>();
		item.type = type;
		item.guardingEnemies = new Enemy[0];
	}

	static void Bonfire(Vector3 at)
	{
		GameObject go = Obj("Bonfire", null, at);
		go.tag = "Bonfire";
		Box(go, Vector3.zero, Vector3.one * 3f, true);
		Bonfire fire = go.AddComponent<Bonfire>();
		fire.spawnPointNumber = 1;
		fire.fireObj = Obj("Fire", go.transform);
		fire.miniMapGraphicPrefab = Prefabs.mapGraphic;
		fire.miniMapIcon = Sprite("bonfire");
		fire.bonFireStartClip = Clip("BonfireStart", 1.5f);
		fire.bonFireLoopClip = Clip("BonfireLoop", 5f);
	}

	static Task NewTask(string name, Vector3 at, int taskNumber)
	{
		GameObject go = Obj(name, null, at);
		Box(go, Vector3.zero, Vector3.one * 3f, true);
		Task task = go.AddComponent<Task>();
		task.taskNumber = taskNumber;
		// The value -1 marks a task that is not part of a mini-task set; MiniTasks overwrites it.
		task.miniTaskNumber = -1;
		task.particleEffect = Obj("Sparkles", go.transform);
		task.hideGameObjectOnCompletion = true;
		return task;
	}

	/// <summary>The spider boss; killing it activates its task, a reward waiting near where it stood.</summary>
	static void Boss(Vector3 at)
	{
		GameObject group = Obj("BossGroup", null, at);
		Enemy boss = Placed(Prefabs.spider, "SpiderBoss", at, false);
		// SetParent keeps the world position, so the clone stays at `at` inside its group, which
		// is then handed over as myCompleteGroup.
		boss.transform.SetParent(group.transform, true);
		// These values replace the spider template's 80 health and 120 reward.
		boss.maxHealth = 300;
		boss.rewardValue = 1000;
		EnemyBoss eb = boss.gameObject.AddComponent<EnemyBoss>();
		eb.bossType = Constants.EnemyBossType.kBossSpider;
		eb.bossCategory = Constants.BossCategory.kBossNormal;
		eb.myCompleteGroup = group;
		Task task = NewTask("BossTask", at + new Vector3(0f, 0f, -10f), 2);
		task.taskText = "The Spider Boss is gone";
		// The task sits 10 units back on z and starts inactive until the boss reveals it.
		task.gameObject.SetActive(false);
		eb.task = task;
		boss.gameObject.AddComponent<EnemyAttackNotification>().message = "The Spider Boss attacks!";
		Prefabs.MapItem(boss.gameObject, "map_red").CreateMiniMapItem();
	}

	/// <summary>A super boss: its kill is saved apart from the normal boss of the same type.</summary>
	static void SuperBoss(Vector3 at)
	{
		GameObject group = Obj("SuperBossGroup", null, at);
		Enemy boss = Placed(Prefabs.bear, "SuperBoss", at, false);
		boss.transform.SetParent(group.transform, true);
		EnemyBoss eb = boss.gameObject.AddComponent<EnemyBoss>();
		// This is a bear body with the spider boss type. It keeps the bear template's 250 health
		// and 300 reward and has no task.
		eb.bossType = Constants.EnemyBossType.kBossSpider;
		eb.bossCategory = Constants.BossCategory.kBossSuper;
		eb.myCompleteGroup = group;
		Prefabs.MapItem(boss.gameObject, "map_red").CreateMiniMapItem();
	}

	/// <summary>A task made of two mini-tasks: it pays once both are found.</summary>
	static void MiniTasks(Vector3 at)
	{
		for (int i = 1; i <= 2; i++) {
			// Both pieces share task number 4 and a count of 2. They are numbered 1 and 2 and
			// stand 30 and 60 units along x.
			Task piece = NewTask("MiniTask" + i, at + new Vector3(30f * i, 0f, 0f), 4);
			piece.miniTaskNumber = i;
			piece.maxMiniTasks = 2;
			piece.taskText = "The old trail is found";
		}
	}

	static void ClanBoss(Vector3 at)
	{
		GameObject group = Obj("ClanGroup", null, at);
		Enemy chief = Placed(Prefabs.bear, "ClanChief", at, false);
		chief.transform.SetParent(group.transform, true);
		EnemyClanBoss clan = chief.gameObject.AddComponent<EnemyClanBoss>();
		clan.enemyClanNumber = 1;
		clan.myCompleteGroup = group;
		Task task = NewTask("ClanTask", at + new Vector3(0f, 0f, -10f), 3);
		task.taskText = "The clan is broken";
		task.gameObject.SetActive(false);
		clan.task = task;
		Prefabs.MapItem(chief.gameObject, "map_black").CreateMiniMapItem();
	}

	/// <summary>A ranged enemy on guard: the player entering its ground makes it spit at him.</summary>
	static void SpitterGroup(Vector3 at)
	{
		Enemy spitter = Placed(Prefabs.spider, "Spitter", at, false);
		SpecialEffectEnemy special = spitter.gameObject.AddComponent<SpecialEffectEnemy>();
		special.specialEffect = Prefabs.spitEffect;
		special.specialEffectOriginator = Obj("Mouth", spitter.transform, at + new Vector3(0f, 1f, 1f)).transform;
		special.animDuration = 1.5f;
		special.specialEffectClip = Clip("Spit", 0.5f);
		// Its bite is turned off, so spitting through SpecialEffectEnemy is its only attack.
		spitter.canAttack = false;
		SpecialEffectTrigger trigger = Obj("SpitterGround", null, at).AddComponent<SpecialEffectTrigger>();
		// The 30-radius trigger is a separate root at the spitter's spot, so it does not follow
		// the spitter.
		Sphere(trigger.gameObject, 30f, true);
		trigger.specialEnemy = special;
		trigger.moreSpecialEnemies = new SpecialEffectEnemy[0];
	}

	/// <summary>The boxes the surprise controller fills: half of them, at random, hold a surprise.</summary>
	static void Surprises(GameController gc)
	{
		SurpriseObjectController controller = Obj("SurpriseBoxes", null).AddComponent<SurpriseObjectController>();
		controller.surpriseObjPrefab = Prefabs.surpriseBox;
		for (int i = 0; i < 6; i++) {
			SurpriseObject box = Prefabs.SurpriseBox("SurpriseBox" + i);
			// Parenting keeps the local values, and then the world position is set. Each box
			// therefore lands at x -75, -45, -15, 15, 45 and 75 wherever the controller is. A y of
			// 0.5 puts the unit box's base on the ground.
			box.transform.SetParent(controller.transform, false);
			box.transform.position = new Vector3(-75f + 30f * i, 0.5f, -120f);
			box.gameObject.SetActive(false);
		}
		// There are ten kinds of surprise. Only the giant entry carries an enemy template, and
		// only the free-points entry carries a nymph and a value of 500.
		controller.surprisesData = new SurpriseData[] {
			new SurpriseData(SurpriseItemType.kDepleteHunger), new SurpriseData(SurpriseItemType.kDepleteWater),
			new SurpriseData(SurpriseItemType.kFillHunger), new SurpriseData(SurpriseItemType.kFillWater),
			new SurpriseData(SurpriseItemType.kEnemyGiant) { enemies = new Enemy[] { Prefabs.giant } },
			new SurpriseData(SurpriseItemType.kFreePoints) { nymph = Prefabs.pointsNymph, val = 500 },
			new SurpriseData(SurpriseItemType.kMagicFireball), new SurpriseData(SurpriseItemType.kMagicIceball),
			new SurpriseData(SurpriseItemType.kMagicInvincibility), new SurpriseData(SurpriseItemType.kMagicThunderbolt)
		};
		gc.surpriseObjectController = controller;
	}

	/// <summary>A captive mate behind a shield, free to join once its guards are dead.</summary>
	static void Rescue(Vector3 at)
	{
		RescueArea area = Obj("RescueArea", null, at).AddComponent<RescueArea>();
		area.shield = Obj("Shield", area.transform);
		// The captive is a clone of the family template that is held still: its FamilyMember, box
		// collider and interaction are off and its body is kinematic. Only the new 8-radius
		// trigger sphere is active.
		FamilyMember captive = Object.Instantiate(Prefabs.family, at, Quaternion.identity);
		captive.name = "Captive";
		captive.familyNumber = 3;
		captive.enabled = false;
		captive.GetComponent<BoxCollider>().enabled = false;
		captive.GetComponent<Rigidbody>().isKinematic = true;
		FamilyInteraction interaction = captive.gameObject.AddComponent<FamilyInteraction>();
		interaction.enabled = false;
		Sphere(captive.gameObject, 8f, true);
		area.memberToRescue = captive;
		area.enemies = new Enemy[] {
			Placed(Prefabs.wolf, "Captor1", at + new Vector3(20f, 0f, 0f), false),
			Placed(Prefabs.wolf, "Captor2", at + new Vector3(-20f, 0f, 0f), false)
		};
	}

	static void Parent(Vector3 at)
	{
		GameObject go = Obj("Parent", null, at);
		Sphere(go, 8f, true);
		GameObject model = Prefabs.Model(go.transform, false, new Vector3(1f, 1.5f, 2f));
		model.GetComponent<Animator>().AddClip("Sit", 1f, null, true);
		Parent parent = go.AddComponent<Parent>();
		parent.model = model;
		// This takes every renderer under the model, not only the skinned ones.
		parent.myRenderer = model.GetComponentsInChildren<Renderer>();
	}

	static void WiseCat(Vector3 at)
	{
		GameObject go = Obj("WiseCat", null, at);
		go.tag = "WiseCat";
		Sphere(go, 3f, true);
		go.AddComponent<WiseObject>().tips = new string[] {
			"Drink at the water before you get thirsty.",
			"Bodies of the hunted can be eaten or carried.",
			"Craft magic from a book, a potion and an ingredient."
		};
	}
}
