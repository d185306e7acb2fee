/*
 * Assembles every template object the game loads, once, from the game's own components, and keeps
 * each one in a static field. Build is the only entry point. It runs the construction inside
 * Engine.Build in an order where later templates read earlier ones, then registers three templates
 * under load paths. The helpers stack up a body: Body adds a rigidbody and calls BoxedModel, which
 * adds the box and calls Model for the animated, rendered child. World and other callers use the
 * public helpers and the filled fields, so Build must run before them.
 */
using UnityEngine;
using UnityEngine.UI;
using EnergyBarToolkit;
using static SceneKit;

/// <summary>
/// The prefabs the scenes and the code load, built from the game's real components with blank
/// art: the player, enemies for the generator, ambushes and the online match, the family and the
/// cub, thrown magic, effects and small UI pieces.
/// </summary>
public static class Prefabs
{
	public static KTPlayer player;
	public static Enemy prey, wolf, bear, spider, giant, onlineEnemy;
	public static FamilyMember family;
	public static GameObject cub;
	public static MagicBall fireball, iceball;
	public static GameObject spitEffect, mapGraphic, tutorialView;
	public static bl_IconItem mapIcon;
	public static Nymph pointsNymph;
	public static SurpriseObject surpriseBox;
	public static GameObject[] viewerModels;
	static bool isBuilt;

	/// <summary>
	/// These are layer indices, not masks, looked up by name once when the class is first used.
	/// LayerMask.NameToLayer gives -1 for a name with no layer. Enemies are put on these layers
	/// directly, and Player shifts them into masks.
	/// </summary>
	public static readonly int terrainLayer = LayerMask.NameToLayer("Terrain");
	public static readonly int enemyLayer = LayerMask.NameToLayer("Enemy");
	public static readonly int playerLayer = LayerMask.NameToLayer("Player");
	public static readonly int onlineEnemyLayer = LayerMask.NameToLayer("OnlineEnemy");

	/// <summary>Builds the prefabs once and registers those the code loads by name.</summary>
	public static void Build()
	{
		// The flag is set before anything is built, so any later call, including one made from
		// inside the build, returns at once and the fields are never replaced.
		if (isBuilt) return;
		isBuilt = true;
		Engine.Build(() => {
			// mapGraphic comes first because MapItem copies it into every placer, and pointsNymph
			// and surpriseBox below go through MapItem.
			mapGraphic = Asset(Panel("MapGraphic", null));
			mapGraphic.AddComponent<Image>();
			mapIcon = Asset(Panel("MapIcon", null)).AddComponent<bl_IconItem>();
			mapIcon.gameObject.AddComponent<Image>();
			mapIcon.InfoText = Label("Info", mapIcon.transform);
			// Both balls must exist before Player is built, because Player stores them as the
			// fireball and iceball it throws.
			fireball = Ball("Fireball");
			iceball = Ball("Iceball");
			spitEffect = Asset(SpitEffect());
			tutorialView = Asset(TutorialViewPrefab());
			player = Asset(Player());
			// The arguments after the type are: can attack, max health, damage, reward and online.
			// The giant reuses the bear type with 600 health, 25 damage and 800 reward. Because it
			// is online, it goes on the OnlineEnemy layer and gets Photon components instead of
			// the offline controller.
			prey = Asset(NewEnemy("Rabbit", Constants.EnemyType.kEnemyRabbit, false, 40, 0, 50, false));
			wolf = Asset(NewEnemy("Wolf", Constants.EnemyType.kEnemyWolf, true, 100, 8, 150, false));
			bear = Asset(NewEnemy("Bear", Constants.EnemyType.kEnemyBear, true, 250, 15, 300, false));
			spider = Asset(NewEnemy("Spider", Constants.EnemyType.kEnemySpider, true, 80, 6, 120, false));
			giant = Asset(NewEnemy("Giant", Constants.EnemyType.kEnemyBear, true, 600, 25, 800, true));
			onlineEnemy = Asset(NewEnemy("OnlineWolf", Constants.EnemyType.kEnemyWolf, true, 100, 8, 150, true));
			// Scaling the root scales everything under it, so the giant's 1 by 1.5 by 2 box acts
			// as 2 by 3 by 4 in the world.
			giant.transform.localScale = Vector3.one * 2f;
			family = Asset(Family());
			cub = Asset(Cub());
			pointsNymph = Asset(NewNymph("PointsNymph", PickUpType.kPoints));
			surpriseBox = Asset(SurpriseBox("SurpriseBox"));
			viewerModels = Many(10, i => {
				GameObject model = Obj("Modello" + (i + 1), null);
				Model(model.transform, false, Vector3.one);
				return Asset(model);
			});
		});
		// These calls read fields set inside the build block above. Loading the boss path or the
		// normal-enemy path yields online templates that already carry PhotonView and
		// NetworkEnemy.
		Resources.Register("Player", player.gameObject);
		Resources.Register("GiantBosses/Giant_1", giant.gameObject);
		Resources.Register("NormalEnemies/Enemy_1", onlineEnemy.gameObject);
	}

	static GameObject Asset(GameObject go)
	{
		Engine.MakeAsset(go);
		return go;
	}

	/// <summary>
	/// This overload marks the owning object as an asset but hands back the typed component, so
	/// Asset(Player()) returns the KTPlayer.
	/// </summary>
	static T Asset<T>(T component) where T : Component
	{
		Engine.MakeAsset(component.gameObject);
		return component;
	}

	/// <summary>An animal's box collider and its model of the same size.</summary>
	public static GameObject BoxedModel(GameObject go, bool withPlayerModel)
	{
		// The box centre sits at half of its 1.5 height, so the box's bottom rests at the object's
		// origin. The model gets bounds of the same size.
		Box(go, new Vector3(0f, 0.75f, 0f), new Vector3(1f, 1.5f, 2f));
		return Model(go.transform, withPlayerModel, new Vector3(1f, 1.5f, 2f));
	}

	/// <summary>A walking animal's body: a rigidbody that does not tip over, its box and its model.</summary>
	static GameObject Body(GameObject go, bool withPlayerModel)
	{
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 30f;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		return BoxedModel(go, withPlayerModel);
	}

	public static MiniMapItemPlacer MapItem(GameObject go, string icon)
	{
		// Every placer shares the one mapGraphic template, so this must run after Build has set
		// it; otherwise the placer holds null.
		MiniMapItemPlacer placer = go.AddComponent<MiniMapItemPlacer>();
		placer.miniMapGraphicPrefab = mapGraphic;
		placer.miniMapIcon = Sprite(icon);
		return placer;
	}

	/// <summary>A model: the object with the Animator, its clips, and a renderer with two materials.</summary>
	public static GameObject Model(Transform parent, bool withPlayerModel, Vector3 size)
	{
		GameObject model = Obj("Model", parent);
		// Clips given a third argument carry that name as their completion event: Jump, Attack,
		// Attack2, Howl and Throw. GotHit, Die, Tired and JumpAndPlay have none.
		Animator animator = model.AddComponent<Animator>();
		animator.AddParameter("SpeedX", AnimatorControllerParameterType.Float);
		animator.AddParameter("SpeedY", AnimatorControllerParameterType.Float);
		animator.AddParameter("IsInWater", AnimatorControllerParameterType.Bool);
		animator.AddClip("Jump", 1f, "JumpComplete");
		animator.AddClip("Attack", 1.2f, "AttackComplete");
		animator.AddClip("Attack2", 1.2f, "AttackComplete");
		animator.AddClip("Howl", 1.5f, "HowlComplete");
		animator.AddClip("Throw", 0.8f, "Throw");
		animator.AddClip("GotHit", 0.5f);
		animator.AddClip("Die", 1f);
		animator.AddClip("Tired", 2f);
		animator.AddClip("JumpAndPlay", 4f);
		// PlayerActions fetches PlayerModel from the model to hook the jump and attack completion
		// callbacks, so the player's model must be built with it.
		if (withPlayerModel) model.AddComponent<PlayerModel>();
		GameObject body = Obj("Body", model.transform);
		SkinnedMeshRenderer renderer = body.AddComponent<SkinnedMeshRenderer>();
		// Slot 0 is the material that PlayerActions.MagicInvincible saves and swaps, through the
		// renderer the player keeps first in myRenderer.
		renderer.sharedMaterials = new Material[] { Mat("Skin"), Mat("Tatoo") };
		renderer.boundsSize = size;
		return model;
	}

	static KTPlayer Player()
	{
		GameObject go = Obj("Player", null);
		go.tag = "Player";
		go.layer = playerLayer;
		Rigidbody body = go.AddComponent<Rigidbody>();
		body.mass = 40f;
		body.constraints = RigidbodyConstraints.FreezeRotation;
		CapsuleCollider capsule = go.AddComponent<CapsuleCollider>();
		capsule.center = new Vector3(0f, 0.5f, 0f);
		capsule.height = 2f;
		capsule.radius = 0.5f;
		// Direction 2 is the Z axis, so the 2-long capsule of radius 0.5 lies nose to tail,
		// matching the model's 2-unit length.
		capsule.direction = 2;
		GameObject model = Model(go.transform, true, new Vector3(1f, 1.5f, 2f));
		GameObject attackCheck = Obj("AttackCheckCollider", go.transform, new Vector3(0f, 1f, 1f));
		attackCheck.tag = "AttackCheckCollider";
		attackCheck.layer = playerLayer;
		Sphere(attackCheck, 1.5f, true);
		Obj("TargetHead", go.transform, new Vector3(0f, 1.6f, 0.8f));
		GameObject home = Obj("Home", go.transform);
		home.SetActive(false);
		// The ragdoll hangs under the model and drives the model's Animator. A single spine bone
		// with its own rigidbody and box makes up its skeleton.
		GameObject ragdoll = Obj("Ragdoll", model.transform);
		ragdoll.AddComponent<RagdollSwitcher>().animator = model.GetComponent<Animator>();
		GameObject bone = Obj("Spine", ragdoll.transform, new Vector3(0f, 1f, 0f));
		bone.AddComponent<Rigidbody>();
		Box(bone, Vector3.zero, new Vector3(0.5f, 0.5f, 1.5f));

		KTPlayer p = go.AddComponent<KTPlayer>();
		p.model = model;
		p.myRenderer = new Renderer[] { model.GetComponentInChildren<SkinnedMeshRenderer>() };
		// Shifting turns a layer index into a bitmask; for example, index 8 gives 256. The online
		// mask holds both OnlineEnemy and Player, so an online swing or spell also finds colliders
		// on the player layer.
		p.terrainLayer = 1 << terrainLayer;
		p.enemyLayer = 1 << enemyLayer;
		p.onlineEnemyLayer = (1 << onlineEnemyLayer) | (1 << playerLayer);
		// Attack searches within attackRadius, which is 5 units. The thunder spell searches within
		// sphereRadius, which is 40 units.
		p.sphereRadius = 40f;
		p.attackRadius = 5f;
		p.minYPos = -50f;
		p.canHighFly = true;
		p.canSwim = true;
		p.canChangeModelPosOnDeath = true;
		p.deathModelYPos = -0.3f;
		p.fireballPrefab = fireball;
		p.iceballPrefab = iceball;
		p.throwHandTransform = Obj("ThrowHand", go.transform, new Vector3(0f, 1.2f, 1.2f)).transform;
		p.ragdollSwitcher = ragdoll.GetComponent<RagdollSwitcher>();
		p.homeTransform = home.transform;
		p.faceTransform = Obj("Face", go.transform, new Vector3(0f, 1.5f, 1f)).transform;
		p.effectHitTarget = Obj("EffectHitTarget", go.transform, new Vector3(0f, 1f, 0f));
		p.foodPickupLocation = Obj("FoodPickup", go.transform, new Vector3(0f, 1.2f, 1.3f)).transform;
		p.foodDropLocation = Obj("FoodDrop", go.transform, new Vector3(0f, 0.5f, 2f)).transform;
		p.startingClip = Many(2, i => Clip("Start" + i));
		p.attackingClip = Many(3, i => Clip("Attack" + i, 0.5f));
		p.randomSoundClip = Many(2, i => Clip("Call" + i));
		p.deathClip = Clip("Death", 1.5f);

		// One prefab serves both modes: the offline controller and the Photon view, network
		// character and network health are all added here.
		go.AddComponent<OfflinePlayerController>();
		go.AddComponent<PlayerActions>();
		go.AddComponent<PhotonView>();
		go.AddComponent<NetworkCharacter>();
		NetworkHealth health = go.AddComponent<NetworkHealth>();
		health.energyBar = EnergyBarOn(go.transform, new Vector3(0f, 2.5f, 0f));
		Fill(go);
		return p;
	}

	public static EnergyBar EnergyBarOn(Transform parent, Vector3 localPosition)
	{
		// The bar object carries a RectTransform because the bar draws through a UI Image, and
		// that Image is added to the same object as barImage.
		GameObject barObj = Obj("EnergyBar", parent, typeof(RectTransform));
		barObj.transform.localPosition = localPosition;
		EnergyBar bar = barObj.AddComponent<EnergyBar>();
		FilledRendererUGUI filled = barObj.AddComponent<FilledRendererUGUI>();
		filled.barImage = barObj.AddComponent<Image>();
		return bar;
	}

	/// <summary>An enemy as the generator pools it: body, model, renderer relay, energy bar and the trigger its body is eaten through.</summary>
	public static Enemy NewEnemy(string name, Constants.EnemyType type, bool canAttack, int health, int damage, int reward, bool online)
	{
		GameObject go = Obj(name, null);
		go.tag = "Enemy";
		// Enemies go on the layer that the player's mask for their mode searches.
		go.layer = online ? onlineEnemyLayer : enemyLayer;
		GameObject model = Body(go, false);
		model.GetComponent<Animator>().AddParameter("Swim", AnimatorControllerParameterType.Trigger);
		Enemy e = go.AddComponent<Enemy>();
		e.type = type;
		e.canAttack = canAttack;
		e.maxHealth = health;
		e.damageValue = damage;
		e.rewardValue = reward;
		e.myAnimator = model.GetComponent<Animator>();
		e.energyBar = EnergyBarOn(go.transform, new Vector3(0f, 2.2f, 0f));
		// This 2-unit trigger sphere starts disabled.
		e.eatTrigger = Sphere(go, 2f, true);
		e.eatTrigger.enabled = false;
		e.beginAttackClip = Clip("Roar");
		e.attackClip = Clip("Bite", 0.5f);
		model.GetComponentInChildren<SkinnedMeshRenderer>().gameObject.AddComponent<EnemyRenderer>().parentEnemy = e;
		go.AddComponent<EnemyActions>();
		go.AddComponent<EnemyEatTransform>().pickUpRefPoint = Obj("Neck", go.transform, new Vector3(0f, 1f, 0.8f)).transform;
		go.AddComponent<Food>();
		go.AddComponent<PhysicalIdleMovement>();
		// Exactly one driver is added: a Photon view and NetworkEnemy when online, or
		// EnemyOfflineController otherwise.
		if (online) {
			go.AddComponent<PhotonView>();
			go.AddComponent<NetworkEnemy>();
		} else {
			go.AddComponent<EnemyOfflineController>();
		}
		return e;
	}

	static MagicBall Ball(string name)
	{
		// The object is marked as an asset before its trigger and MagicBall are added.
		// PlayerActions later clones it at the throwing hand.
		GameObject go = Asset(Obj(name, null));
		Sphere(go, 0.5f, true);
		return go.AddComponent<MagicBall>();
	}

	static GameObject SpitEffect()
	{
		GameObject go = Obj("Spit", null);
		go.tag = "SpecialEffect";
		go.AddComponent<Rigidbody>().isKinematic = true;
		Sphere(go, 0.5f);
		go.AddComponent<EffectSettings>();
		return go;
	}

	static GameObject TutorialViewPrefab()
	{
		GameObject go = Panel("TutorialView", null);
		TutorialView view = go.AddComponent<TutorialView>();
		view.tutorialText = Label("Text", go.transform);
		view.button = Widget<Button>("Okay", go.transform);
		view.buttonText = Label("ButtonText", view.button.transform);
		return go;
	}

	static FamilyMember Family()
	{
		GameObject go = Obj("FamilyMember", null);
		go.tag = "Family";
		go.layer = LayerMask.NameToLayer("Family");
		GameObject model = Body(go, true);
		model.GetComponent<Animator>().AddClip("Sit", 1f, null, true);
		FamilyMember fm = go.AddComponent<FamilyMember>();
		fm.model = model;
		fm.meshRenderers = model.GetComponentsInChildren<SkinnedMeshRenderer>();
		Fill(go);
		return fm;
	}

	static GameObject Cub()
	{
		GameObject go = Obj("Cub", null);
		go.transform.localScale = Vector3.one * 0.5f;
		GameObject model = Model(go.transform, true, new Vector3(1f, 1.5f, 2f));
		Cub cub = go.AddComponent<Cub>();
		cub.meshRenderers = model.GetComponentsInChildren<SkinnedMeshRenderer>();
		return go;
	}

	public static Nymph NewNymph(string name, PickUpType type)
	{
		GameObject go = Obj(name, null);
		go.tag = "Nymph";
		Box(go, new Vector3(0f, 1f, 0f), new Vector3(1f, 2f, 1f));
		GameObject model = Model(go.transform, false, new Vector3(1f, 2f, 1f));
		model.GetComponent<Animator>().AddClip("BlowPetals", 1.5f, "BlowPetalsComplete");
		Nymph n = go.AddComponent<Nymph>();
		n.pickUpType = type;
		n.pickingObj = Obj("Petals", go.transform);
		// The array is empty rather than null, so the nymph starts with no guards.
		n.guardingEnemies = new Enemy[0];
		MapItem(go, "nymph");
		return n;
	}

	public static SurpriseObject SurpriseBox(string name)
	{
		GameObject go = Obj(name, null);
		go.tag = "SurpriseObject";
		Box(go, Vector3.zero, Vector3.one, true);
		MapItem(go, "surprise");
		go.AddComponent<ParticleSystem>();
		return go.AddComponent<SurpriseObject>();
	}
}
