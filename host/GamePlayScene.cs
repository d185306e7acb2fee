/*
 * Builds the gameplay world in code. Build creates one GameController object carrying the
 * controllers, then the camera, enemy generator, family, the whole UI and the world, and wires
 * each created object into fields of GameController and UIController. Buttons are bound by handler
 * name to GameplayClickHandler or to the component that owns them, and Also attaches extra actions
 * that open and close panels. The order of the builders matters: BuildMenu creates StartPanel,
 * ResumePanel and the Edit button, which BuildPopups and BuildEditor need, and the tutorial
 * controller must exist before BuildUI hands it the canvas.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The game's one big scene, as Unity would load it: the controllers with their UI, the camera,
/// the map and the world with what the player can meet in it.
/// </summary>
public static class GamePlayScene
{
	/// <summary>
	/// One PlayerSpawnPoint is built per entry, so any player place used to index spawnPoints must
	/// stay below this length; the two points are 12 units apart on x.
	/// </summary>
	public static readonly Vector3[] spawnPositions = { new Vector3(0f, 0f, 0f), new Vector3(12f, 0f, 0f) };

	public static void Build()
	{
		GameObject controllers = Obj("GameController", null);
		GameController gc = controllers.AddComponent<GameController>();
		GameplayClickHandler click = controllers.AddComponent<GameplayClickHandler>();
		SoundManager sound = controllers.AddComponent<SoundManager>();
		// Three day clips and three call clips; the editor's call sounds use the same Call0 to
		// Call2 names.
		sound.dayBackgroundClips = Many(3, i => Clip("Day" + i, 60f));
		sound.callClips = Many(3, i => Clip("Call" + i));
		// An empty array rather than null, so the sound manager has no extra background sources to
		// handle.
		sound.extraBackgroundSources = new AudioSource[0];
		gc.soundManager = sound;
		gc.effectsHandler = controllers.AddComponent<EffectsHandler>();
		gc.tutorialController = controllers.AddComponent<TutorialController>();
		// The tutorial view comes from the prefab set, which Register builds before any scene
		// loads.
		gc.tutorialController.tutorialViewPrefab = Prefabs.tutorialView.GetComponent<TutorialView>();
		gc.tutorialController.tutorialData = new TutorialData[] {
			new TutorialData { key = "MoveTutorial", value = "Drag the stick to walk, push it further to run." }
		};
		// The ambush controller field is named amubshController; its only ambush enemy is the wolf
		// prefab.
		gc.amubshController = controllers.AddComponent<AmbushController>();
		gc.amubshController.ambushEnemyPrefabs = new Enemy[] { Prefabs.wolf };
		PhotonMatchMaker matchMaker = controllers.AddComponent<PhotonMatchMaker>();
		NetworkEnemyGenerator networkEnemies = controllers.AddComponent<NetworkEnemyGenerator>();
		networkEnemies.maxNormalEnemies = 1;
		networkEnemies.giantSpawnPoints = new Transform[] { Obj("GiantSpawn", null, new Vector3(60f, 0f, -30f)).transform };
		networkEnemies.giantSpawnNearerPoints = new Transform[0];
		gc.mateAttackTimeInSeconds = 60f;
		// Each spawn point is an object at its spawnPositions entry, named SpawnPoint0,
		// SpawnPoint1 and so on.
		gc.spawnPoints = Many(spawnPositions.Length, i => Obj("SpawnPoint" + i, null, spawnPositions[i]).AddComponent<PlayerSpawnPoint>());
		// The nearer spawn points are the same array object, not a second set, so both fields give
		// identical points.
		gc.nearerSpawnPoints = gc.spawnPoints;
		gc.shadowsLight = Obj("Directional Light", null).AddComponent<Light>();
		Obj("ShareController", null).AddComponent<ShareController>();

		// The controllers above must exist first: the builders below attach children to
		// gc.transform and fill its fields.
		BuildCamera(gc);
		BuildGenerator(gc);
		BuildFamily(gc);
		BuildUI(gc, click, matchMaker);
		World.Build(gc);
		Fill(controllers);
	}

	static void BuildCamera(GameController gc)
	{
		// The main camera starts at (0, 10, -20); KTCamera holds a normal view, a closer target
		// view and a steep top view at 75 degrees.
		GameObject cam = MainCamera(new Vector3(0f, 10f, -20f));
		KTCamera kt = cam.AddComponent<KTCamera>();
		kt.speed = 5f;
		kt.startingLocalPos = new Vector3(0f, 8f, -16f);
		kt.startingLocalAngles = new Vector3(25f, 0f, 0f);
		kt.targetPos = new Vector3(0f, 3f, -7f);
		kt.targetRotation = new Vector3(12f, 0f, 0f);
		kt.topTargetPos = new Vector3(0f, 14f, -3f);
		kt.topTargetRotation = new Vector3(75f, 0f, 0f);
		cam.AddComponent<CameraLookAt>();
		// Field of view is limited to between 30 and 90 degrees.
		PinchZoom pinch = cam.AddComponent<PinchZoom>();
		pinch.minFieldOfView = 30f;
		pinch.maxFieldOfView = 90f;
		// The two waypoints are children of the path object, so the spline that follows this path
		// passes through them in order.
		SWS.PathManager path = Obj("CameraPath", null).AddComponent<SWS.PathManager>();
		Obj("Waypoint0", path.transform, new Vector3(-12f, 2f, 0f));
		Obj("Waypoint1", path.transform, new Vector3(-8f, 1f, 0f));
		SWS.splineMove spline = cam.AddComponent<SWS.splineMove>();
		spline.pathContainer = path;
		// SmoothFollow is added switched off.
		cam.AddComponent<SmoothFollow>().enabled = false;
		// The cutscene camera starts inactive; the controller keeps a reference to its Camera.
		GameObject cutCam = Obj("CutSceneCamera", null);
		cutCam.AddComponent<Camera>();
		cutCam.SetActive(false);
		gc.cutSceneCamera = cutCam.GetComponent<Camera>();
	}

	static void BuildGenerator(GameController gc)
	{
		EnemyGenerator generator = Obj("EnemyGenerator", gc.transform).AddComponent<EnemyGenerator>();
		generator.enemyPool = Obj("EnemyPool", gc.transform).transform;
		generator.placementDifference = 10f;
		// The mask has only the terrain layer's bit set; if terrainLayer were 8, the mask would be
		// 256.
		generator.enemyPlacementLayer = 1 << Prefabs.terrainLayer;
		// Open-world enemies with their caps: up to four prey, four wolves and two bears at once.
		generator.enemiesData = new EnemyData[] {
			new EnemyData { prefab = Prefabs.prey, maxCount = 4 },
			new EnemyData { prefab = Prefabs.wolf, maxCount = 4 },
			new EnemyData { prefab = Prefabs.bear, maxCount = 2 }
		};
		// Caves draw only spiders, at most two, and the boss list holds a single giant.
		generator.caveEnemiesData = new EnemyData[] { new EnemyData { prefab = Prefabs.spider, maxCount = 2 } };
		generator.bossEnemyData = new EnemyData[] { new EnemyData { prefab = Prefabs.giant, maxCount = 1 } };
		gc.enemyGenerator = generator;
	}

	static void BuildFamily(GameController gc)
	{
		FamilyController family = Obj("FamilyController", gc.transform).AddComponent<FamilyController>();
		family.familyPrefab = Prefabs.family;
		family.cubPrefab = Prefabs.cub;
		// The only starting point for members who are not yet friends is at (-40, 0, -40).
		family.nonFriendsStartingPoints = new Transform[] { Obj("WildMemberPoint", null, new Vector3(-40f, 0f, -40f)).transform };
		gc.familyController = family;
	}

	static void BuildUI(GameController gc, GameplayClickHandler click, PhotonMatchMaker matchMaker)
	{
		// The tutorial controller takes the canvas as its parent, so tutorial views appear above
		// the rest of the UI.
		GameObject canvas = UICanvas();
		gc.tutorialController.mainCanvasTransform = canvas.transform;
		GameObject defaultUI = Panel("DefaultUI", canvas.transform);
		gc.defaultUI = defaultUI;
		UIController ui = defaultUI.AddComponent<UIController>();
		gc.uiController = ui;

		GameObject menu = Panel("MenuUI", defaultUI.transform);
		// The game UI is passed false, like the pause panel that Pause later shows, while the menu
		// and map panels are not.
		GameObject game = Panel("GameUI", defaultUI.transform, false);
		GameObject map = Panel("MapUI", defaultUI.transform);
		gc.menuUI = menu;
		gc.gameUI = game;
		ui.menuUIObj = menu;
		ui.gameUIObj = game;
		ui.mapUIObj = map;
		gc.menuUITransform = menu.transform;
		gc.gameUITransform = game.transform;
		gc.miniMapUITransform = map.transform;

		// BuildMenu must run first: it creates the panels and the Edit button that the later
		// builders use.
		Button edit = BuildMenu(gc, ui, click, menu);
		BuildGame(gc, ui, click, game);
		BuildMap(gc, map, menu);
		BuildGameOver(gc, ui, click, canvas);
		// StartPanel and ResumePanel are looked up by name under the menu, so those names must
		// match the ones BuildMenu uses.
		BuildPopups(gc, ui, matchMaker, canvas, menu.transform.Find("StartPanel").gameObject, menu.transform.Find("ResumePanel").gameObject);
		BuildEditor(gc, click, canvas, edit);

		// The fade panel is passed false and gets an Image to draw with.
		FadeInFadeOut fade = Panel("Fade", canvas.transform, false).AddComponent<FadeInFadeOut>();
		fade.gameObject.AddComponent<Image>();
		gc.fadeInfadeOut = fade;
		BackAndForth arrow = Panel("Arrow", canvas.transform).AddComponent<BackAndForth>();
		// The arrow's second point is 30 units up.
		arrow.pointB = new Vector3(0f, 30f, 0f);
		gc.arrow = arrow;
		Fill(canvas);
	}

	/// <summary>The menu; returns its Edit button, which also opens the editor.</summary>
	static Button BuildMenu(GameController gc, UIController ui, GameplayClickHandler click, GameObject menu)
	{
		Transform m = menu.transform;
		ui.gameTitleText = Label("Title", m);
		ui.levelText = Label("Level", m);
		ui.adventurePointsText = new Text[] { Label("Points", m) };
		ui.designAdventurePointsText = Label("DesignPoints", m);
		ui.nameField = Widget<InputField>("Name", m);
		// The player's name is passed to UIController when editing ends, not on every keystroke.
		ui.nameField.onEndEdit.AddListener(ui.OnEndEditName);

		GameObject start = Panel("StartPanel", m);
		GameObject resume = Panel("ResumePanel", m, false);
		Button offline = Btn("PlayOffline", start.transform, click, "OnOfflineGamePressed");
		// Besides OnOfflineGamePressed, the press swaps StartPanel for ResumePanel, so the menu
		// next offers Close instead of Play, and switches to the game UI. On then adds
		// ResumeClicked as a further handler.
		Also(offline, () => { start.SetActive(false); resume.SetActive(true); ui.DisableMenuUI(); ui.EnableGameUI(); ui.UpdateGameUI(); });
		On(offline, click, "ResumeClicked");
		Button online = Btn("PlayOnline", start.transform, click, "OnOnlineGamePressed");
		// Going online only swaps the panels and stays in the menu; the matchmaker popup's Leave
		// and Close swap them back if no game has started.
		Also(online, () => { start.SetActive(false); resume.SetActive(true); });
		Button close = Btn("CloseMenu", resume.transform, click, "MenuClosePressed");
		// Closing the menu also hides the full map, which sits under the menu panel.
		Also(close, () => { ui.DisableMenuUI(); ui.EnableGameUI(); gc.fullMiniMap.SetActive(false); });
		On(close, click, "ResumeClicked");
		Btn("Home", m, click, "HomeClicked");
		// Both Restart buttons call RestartClicked, with "Menu Restart" here and "Game Over
		// Restart" on the game-over screen, so press can pick one through its argument.
		Btn("Restart", m, click, "RestartClicked", "Menu Restart");
		Btn("Upgrades", m, click, "UpgradesClicked");
		Btn("Rate", m, click, "GoToRate");
		Btn("LikeUs", m, click, "LikeUsPressed");
		Btn("Share", m, click, "SharePressed");
		Btn("MoreGames", m, click, "ShowMoreGames");
		Button edit = Btn("Edit", m, click, "EditPressed");

		GameObject upgrades = Panel("UpgradesPanel", m);
		ui.strengthSlider = Bar("StrengthBar", upgrades.transform);
		ui.attackSlider = Bar("AttackBar", upgrades.transform);
		ui.staminaSlider = Bar("StaminaBar", upgrades.transform);
		// Each upgrade button carries its own child label named Price, which UIController writes
		// the cost into.
		ui.strengthUpgradeText = Label("Price", Btn("UpgradeStrength", upgrades.transform, click, "UpgradeStrength").transform);
		ui.attackUpgradeText = Label("Price", Btn("UpgradeAttack", upgrades.transform, click, "UpgradeAttack").transform);
		ui.staminaUpgradeText = Label("Price", Btn("UpgradeStamina", upgrades.transform, click, "UpgradeStamina").transform);

		GameObject shop = Panel("MagicShop", m);
		// Each shop button comes back wrapped, and its price label is stored in the matching
		// UIController field through the out parameter.
		ui.menuInvincibilityButton = ShopButton("Invincibility", shop.transform, click, "InvincibilityMenuPressed", out ui.invincibilityButtonText);
		ui.menuIceBallButton = ShopButton("IceBall", shop.transform, click, "IceBallMenuPressed", out ui.iceBallButtonText);
		ui.menuFireballButton = ShopButton("Fireball", shop.transform, click, "FireballMenuPressed", out ui.fireballButtonText);
		ui.menuLighteningButton = ShopButton("Lightening", shop.transform, click, "LighteningMenuPressed", out ui.lighteningButtonText);
		ui.currentInvincibilitiesText = HeldLabel("Invincibilities", shop.transform);
		ui.currentIceBallsText = HeldLabel("IceBalls", shop.transform);
		ui.currentFireballsText = HeldLabel("Fireballs", shop.transform);
		ui.currentLighteningBoltsText = HeldLabel("LighteningBolts", shop.transform);

		GameObject points = Panel("GetPoints", m);
		ui.paidItems = Panel("PaidItems", points.transform);
		ui.freeItems = Panel("FreeItems", points.transform);
		ui.removeAdsButton = Btn("RemoveAds", ui.paidItems.transform, click, "RemoveAdsPressed").gameObject;
		Btn("InApp1", ui.paidItems.transform, click, "PurchaseInApp1");
		Btn("InApp2", ui.paidItems.transform, click, "PurchaseInApp2");
		ui.restorePurchasesButton = Btn("RestorePurchases", ui.paidItems.transform, click, "RestorePurchasesPressed").gameObject;
		Btn("FreeVideo", ui.freeItems.transform, click, "ShowRewardedVideo");
		ui.removeAdsBonusPointsText = Label("RemoveAdsBonus", ui.paidItems.transform);
		ui.inApp1PointsText = Label("InApp1Points", ui.paidItems.transform);
		ui.inApp2PointsText = Label("InApp2Points", ui.paidItems.transform);
		ui.freeVideoBonusPointsText = Label("FreeVideoPoints", ui.freeItems.transform);

		GameObject settings = Panel("Settings", m);
		ui.musicSlider = Widget<Slider>("Music", settings.transform);
		// Both sliders ignore the new value and only tell the click handler that a change
		// happened.
		ui.musicSlider.onValueChanged.AddListener(v => click.MusicValueChanged());
		ui.sfxSlider = Widget<Slider>("SFX", settings.transform);
		ui.sfxSlider.onValueChanged.AddListener(v => click.SFXValueChanged());
		Btn("SaveSound", settings.transform, click, "PersistSoundValues");
		ui.musicText = Label("MusicValue", settings.transform);
		ui.sfxText = Label("SFXValue", settings.transform);
		// The three quality toggles share one group, so switching one on switches the others off.
		QualityButton quality = Panel("Quality", settings.transform).AddComponent<QualityButton>();
		ToggleGroup qualityGroup = quality.gameObject.AddComponent<ToggleGroup>();
		quality.highToggle = Tgl("High", quality.transform, qualityGroup);
		quality.mediumToggle = Tgl("Medium", quality.transform, qualityGroup);
		quality.lowToggle = Tgl("Low", quality.transform, qualityGroup);
		// The toggles call their handlers only when switched on, so the toggle the group turns off
		// triggers nothing.
		WhenOn(quality.highToggle, quality.HighPressed);
		WhenOn(quality.mediumToggle, quality.MediumPressed);
		WhenOn(quality.lowToggle, quality.LowPressed);
		ui.qualityButton = quality;

		ScoringController scoring = Panel("Scoring", m).AddComponent<ScoringController>();
		scoring.lastScoreText = Label("LastScore", scoring.transform);
		scoring.bestScoreText = Label("BestScore", scoring.transform);
		scoring.totalVictoriesText = Label("Victories", scoring.transform);
		// The new-best label starts with the text "NEW BEST!".
		scoring.newScoreText = Label("NewScore", scoring.transform, "NEW BEST!");
		gc.scoringController = scoring;

		BuildCollection(m);
		ui.booksText = Label("Books", m);

		GameQuit quit = Panel("Quit", m).AddComponent<GameQuit>();
		quit.exitPopup = Panel("ExitPopup", quit.transform, false);
		// The exit popup's buttons call GameQuit, not the click handler; the Exit button shows the
		// popup.
		Btn("Yes", quit.exitPopup.transform, quit, "YesPressed");
		Btn("No", quit.exitPopup.transform, quit, "NoPressed");
		ui.gameQuitButton = Btn("Exit", quit.transform, quit, "ShowPopup");
		return edit;
	}

	/// <summary>Calls pressed when the toggle is switched on.</summary>
	static void WhenOn(Toggle toggle, Action pressed)
	{
		// Toggles also fire when switched off, for example by their group; isOn filters those
		// calls out.
		toggle.onValueChanged.AddListener(isOn => { if (isOn) pressed(); });
	}

	/// <summary>
	/// Wraps a shop button so that it greys out as a whole: its image, a Name label showing the
	/// item name, and a gray disabled colour. The separate Price label is passed back through
	/// priceText.
	/// </summary>
	static EnableDisableButton ShopButton(string name, Transform parent, GameplayClickHandler click, string method, out Text priceText)
	{
		Button b = Btn(name, parent, click, method);
		EnableDisableButton edb = b.gameObject.AddComponent<EnableDisableButton>();
		edb.button = b;
		edb.images = new Image[] { b.GetComponent<Image>() };
		edb.text = Label("Name", b.transform, name);
		edb.disabledColor = Color.gray;
		priceText = Label("Price", b.transform);
		return edb;
	}

	/// <summary>The collection screen: what is owned is ticked, and the crafting buttons.</summary>
	static void BuildCollection(Transform menu)
	{
		GameObject collection = Panel("Collection", menu);
		// Row i ties book, potion, ingredient and magic of type i to CraftButton i, so type i of
		// each enum belongs to recipe i.
		for (int i = 0; i < 4; i++) {
			Transform row = Panel("MagicRecipe" + i, collection.transform).transform;
			BookUIItem book = Widget<Toggle>("Book", row).gameObject.AddComponent<BookUIItem>();
			book.type = (BookType)i;
			PotionUIItem potion = Widget<Toggle>("Potion", row).gameObject.AddComponent<PotionUIItem>();
			potion.type = (PotionType)i;
			OtherMagicUIItem ingredient = Widget<Toggle>("Ingredient", row).gameObject.AddComponent<OtherMagicUIItem>();
			ingredient.type = (OtherMagicItemType)i;
			MagicItemUI magic = Widget<Toggle>("Magic", row).gameObject.AddComponent<MagicItemUI>();
			magic.type = (MagicType)i;
			// Each craft button has two children named active and deactive.
			CraftButton craft = Widget<Button>("CraftButton" + i, row).gameObject.AddComponent<CraftButton>();
			Panel("active", craft.transform);
			Panel("deactive", craft.transform);
			craft.bookItem = book;
			craft.potionItem = potion;
			craft.otherMagicItem = ingredient;
			craft.magicItem = magic;
		}
		// Tattoo rows pair key and chest of type i with tatooNum i + 1, so tattoo numbers run 1 to
		// 4 while the types run 0 to 3.
		for (int i = 0; i < 4; i++) {
			Transform row = Panel("TatooRecipe" + i, collection.transform).transform;
			KeyItemUI key = Widget<Toggle>("Key", row).gameObject.AddComponent<KeyItemUI>();
			key.type = (KeyType)i;
			ChestItemUI chest = Widget<Toggle>("Chest", row).gameObject.AddComponent<ChestItemUI>();
			chest.type = (ChestType)i;
			TatooItemUI tatoo = Widget<Toggle>("Tatoo", row).gameObject.AddComponent<TatooItemUI>();
			tatoo.tatooNum = i + 1;
			TatooCraftButton craft = Widget<Button>("TatooCraftButton" + i, row).gameObject.AddComponent<TatooCraftButton>();
			Panel("active", craft.transform);
			Panel("deactive", craft.transform);
			craft.keyItem = key;
			craft.chestItem = chest;
			craft.tatooItem = tatoo;
		}
		for (int i = 0; i < 4; i++) {
			// Gems 0 to 3 are added straight to the collection, with no craft button.
			Widget<Toggle>("Gem" + i, collection.transform).gameObject.AddComponent<GemItemUI>().type = (GemType)i;
		}
	}

	static void BuildGame(GameController gc, UIController ui, GameplayClickHandler click, GameObject game)
	{
		Transform g = game.transform;
		ui.healthSlider = Meter("Health", g);
		ui.waterSlider = Meter("Water", g);
		ui.hungerSlider = Meter("Hunger", g);
		// The casts need the meters to have RectTransforms; any other transform throws here.
		ui.sliderTransforms = new RectTransform[] { (RectTransform)ui.healthSlider.transform, (RectTransform)ui.waterSlider.transform, (RectTransform)ui.hungerSlider.transform };
		ui.gameMenuStaminaSlider = Bar("Stamina", g);
		ui.levelProgressSlider = Bar("LevelProgress", g);
		ui.currencyText = Label("Currency", g);
		ui.levelTextsGameplay = new Text[] { Label("GameLevel", g) };
		ui.scoreText = Label("Score", g);
		ui.msgText = Label("Message", g);
		ui.helpText = Label("Help", g);
		ui.adShowText = Label("AdText", g);
		ui.instructionsText = Label("Instructions", g);

		// The on-screen stick is the UIJoystick that the host's stick and release commands find.
		gc.joystick = Widget<UIJoystick>("Joystick", g);
		Btn("Attack", g, click, "AttackClicked");
		Btn("Jump", g, click, "JumpPressed");
		// Hold buttons name one handler for the press and one for the release.
		Hold("Fly", g, click, "FlyPressed", "FlyReleased");
		ui.runButton = Hold("Run", g, click, "DoubleRunPressed", "DoubleRunReleased");
		Button pause = Btn("Pause", g, click, "PauseClicked");
		GameObject paused = Panel("PausePanel", g, false);
		// Pause also shows the pause panel, and Resume hides it again.
		Also(pause, () => paused.SetActive(true));
		Button resume = Btn("Resume", paused.transform, click, "ResumeClicked");
		Also(resume, () => paused.SetActive(false));
		Button menuButton = Btn("Menu", g, click, "MenuPressed");
		Btn("Map", g, click, "OnMapPressed");
		Btn("Camera", g, click, "CameraClicked");
		ui.callButton = Btn("Call", g, click, "CallClicked");
		Btn("GroupAttack", g, click, "GroupAttackPressed");
		ui.questsButton = Widget<Button>("Quests", g);
		ui.drinkButton = Hold("Drink", g, click, "DrinkButtonPressed", "DrinkButtonReleased");
		ui.eatButton = Hold("Eat", g, click, "EnemyEatPressed", "EnemyEatReleased");
		// The eat button also calls EatPressed on its down event, alongside EnemyEatPressed and
		// EnemyEatReleased.
		On(ui.eatButton, click, "EatPressed", null, "down");
		ui.eatProgressBar = Bar("EatProgress", ui.eatButton.transform);
		ui.pickUpButton = Btn("PickUp", g, click, "PickUpPressed");
		ui.dropButton = Btn("Drop", g, click, "DropDownPressed");

		// Shown in both modes: each spell button shows itself while it has charges.
		gc.magicItemsParent = Panel("MagicItems", g);
		Transform magic = gc.magicItemsParent.transform;
		ui.invincibilityButton = Btn("Invincibility", magic, click, "InvincibilityPressed");
		ui.iceBallButton = Btn("IceBall", magic, click, "IceBallPressed");
		ui.fireballButton = Btn("Fireball", magic, click, "FireballPressed");
		ui.lighteningButton = Btn("Lightening", magic, click, "LighteningPressed");

		// The panel's name matches the MoveTutorial key given to the tutorial controller in Build.
		Panel("MoveTutorial", g).AddComponent<TutorialCheck>().shouldPauseGame = true;
	}

	static void BuildMap(GameController gc, GameObject map, GameObject menu)
	{
		// The small map has its own camera 100 units up, used as its own target, with icons drawn
		// into the MiniMap panel.
		GameObject miniMap = Panel("MiniMap", map.transform, false);
		gc.miniMap = miniMap;
		GameObject miniMapCamera = Obj("MiniMapCamera", null, new Vector3(0f, 100f, 0f));
		gc.smallMiniMap = miniMapCamera.AddComponent<bl_MiniMap>();
		gc.smallMiniMap.m_Target = miniMapCamera;
		gc.smallMiniMap.iconsRoot = (RectTransform)miniMap.transform;
		GameObject full = Panel("FullMap", menu.transform, false);
		gc.fullMiniMap = full;
		FullScreenMap fullMap = full.AddComponent<FullScreenMap>();
		fullMap.iconsParent = Panel("Icons", full.transform).transform;
		((RectTransform)fullMap.iconsParent).sizeDelta = new Vector2(1000f, 1000f);
		fullMap.playerIconRect = (RectTransform)Panel("PlayerArrow", fullMap.iconsParent).transform;
		fullMap.buttonItemPrefab = Prefabs.mapIcon;
		GameObject mapCamera = Obj("MapCamera", null, new Vector3(0f, 400f, 0f));
		// Pitched 90 degrees, the camera looks straight down; an orthographic size of 300 is half
		// the view height, so it spans 600 world units.
		mapCamera.transform.eulerAngles = new Vector3(90f, 0f, 0f);
		Camera camera = mapCamera.AddComponent<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 300f;
		// The map camera starts switched off.
		camera.enabled = false;
		fullMap.fullScreenMapCamera = camera;
		gc.mapToggle = Widget<Toggle>("MapTab", menu.transform);
		// The Map tab sets ShowingMap and shows or hides the full map in one step.
		gc.mapToggle.onValueChanged.AddListener(isOn => { gc.ShowingMap = isOn; full.SetActive(isOn); });
	}

	static void BuildGameOver(GameController gc, UIController ui, GameplayClickHandler click, GameObject canvas)
	{
		ui.gameOverItems = Panel("GameOver", canvas.transform, false);
		Transform over = ui.gameOverItems.transform;
		gc.gameOverUITransform = over;
		ui.gameOverMessageText = Label("GameOverMessage", over, "Game Over");
		gc.removeAdsButtonRectTransform = (RectTransform)Btn("RemoveAds", over, click, "RemoveAdsPressed").transform;
		// The game-over buttons' RectTransforms are kept on the controller.
		gc.restartButtonRectTransform = (RectTransform)Btn("Restart", over, click, "RestartClicked", "Game Over Restart").transform;
		gc.moreGamesButtonRectTransform = (RectTransform)Btn("MoreGames", over, click, "ShowMoreGames").transform;
		// The ResetBosses button is stored twice: its RectTransform on the controller and the
		// Button itself on the UI controller.
		Button reset = Btn("ResetBosses", over, click, "ResetBosses");
		gc.resetBossesRectTransform = (RectTransform)reset.transform;
		ui.meResetBossesButton = reset;
		Btn("Home", over, click, "HomeClicked");
	}

	static void BuildPopups(GameController gc, UIController ui, PhotonMatchMaker matchMaker, GameObject canvas, GameObject start, GameObject resume)
	{
		ui.popup = Panel("Popup", canvas.transform, false).AddComponent<Popup>();
		ui.popup.messageLabel = Label("Message", ui.popup.transform);
		Button ok = Btn("Ok", ui.popup.transform, ui.popup, "OkButtonClicked");
		// Besides OkButtonClicked, Ok hides the popup.
		Also(ok, ui.popup.Hide);
		ui.familyPopup = Panel("FamilyPopup", canvas.transform, false).AddComponent<Popup>();
		ui.familyPopup.messageLabel = Label("Message", ui.familyPopup.transform);
		Btn("Yes", ui.familyPopup.transform, ui.familyPopup, "YesButtonClicked");
		Btn("No", ui.familyPopup.transform, ui.familyPopup, "NoButtonClicked");

		MatchMakerPopup mm = Panel("MatchMakerPopup", canvas.transform, false).AddComponent<MatchMakerPopup>();
		mm.statusText = Label("Status", mm.transform);
		mm.timerText = Label("Timer", mm.transform);
		// The timer label starts hidden.
		mm.timerText.gameObject.SetActive(false);
		mm.leaveButton = Btn("Leave", mm.transform, mm, "OnLeavePressed");
		mm.closeButton = Btn("Close", mm.transform, mm, "OnClosePressed");
		// Leaving before a match started brings the start buttons back.
		foreach (Button b in new Button[] { mm.leaveButton, mm.closeButton })
			Also(b, () => { if (!gc.isGameStarted) { start.SetActive(true); resume.SetActive(false); } });
		matchMaker.matchMakerPopup = mm;
	}

	/// <summary>The character editor: the slots, the kinds of option, and a KTToggle per option.</summary>
	static void BuildEditor(GameController gc, GameplayClickHandler click, GameObject canvas, Button edit)
	{
		GameObject panel = Panel("CharacterEditor", canvas.transform, false);
		CharacterEditor editor = panel.AddComponent<CharacterEditor>();
		gc.characterEditor = editor;
		Also(edit, editor.OpenMe);
		Transform p = panel.transform;
		editor.characterToggleGroup = Panel("Characters", p).AddComponent<ToggleGroup>();
		// The main character toggle is the one passed true; the other four share its group.
		editor.mainCharacterToggle = Tgl("main", editor.characterToggleGroup.transform, editor.characterToggleGroup, true);
		editor.mainCharacterFamilyToggles = new Toggle[] {
			Tgl("mate", editor.characterToggleGroup.transform, editor.characterToggleGroup),
			Tgl("family", editor.characterToggleGroup.transform, editor.characterToggleGroup),
			Tgl("family_2", editor.characterToggleGroup.transform, editor.characterToggleGroup),
			Tgl("offspring", editor.characterToggleGroup.transform, editor.characterToggleGroup)
		};
		// GetComponentsInChildren with true includes inactive toggles, so each character toggle
		// calls OnCharacterTogglePressed when switched on.
		foreach (Toggle t in editor.characterToggleGroup.GetComponentsInChildren<Toggle>(true))
			WhenOn(t, editor.OnCharacterTogglePressed);
		editor.typeToggleGroup = Panel("Types", p).AddComponent<ToggleGroup>();
		Toggle texture = Tgl("TextureType", editor.typeToggleGroup.transform, editor.typeToggleGroup, true);
		Toggle tatoo = Tgl("TatooType", editor.typeToggleGroup.transform, editor.typeToggleGroup);
		Toggle call = Tgl("CallType", editor.typeToggleGroup.transform, editor.typeToggleGroup);
		foreach (Toggle t in new Toggle[] { texture, tatoo, call })
			WhenOn(t, editor.OnTypeTogglePressed);
		ToggleGroup options = Panel("Options", p).AddComponent<ToggleGroup>();
		// Eight option toggles match the eight tattoo sprites and textures, while textures use six
		// sprites with six materials and calls use three sprites with three sounds.
		editor.optionToggles = Many(8, i => Option("Option" + i, options));
		editor.textureButtonsSprites = Many(6, i => Sprite("texture" + i));
		editor.tatooButtonsSprites = Many(8, i => Sprite("tatoo" + i));
		editor.callButtonSprites = Many(3, i => Sprite("call" + i));
		editor.callSounds = Many(3, i => Clip("Call" + i));
		editor.mats = Many(6, i => Mat("Skin" + i));
		// Each tattoo texture is a named 1 by 1 texture.
		editor.tatooTextures = Many(8, i => { Texture2D t = new Texture2D(1, 1); t.name = "Tatoo" + i; return (Texture)t; });
		editor.characterAnimator = Prefabs.Model(p, false, Vector3.one).GetComponent<Animator>();
		// Renderers are collected from the model's children, inactive ones included.
		editor.characterRenderers = editor.characterAnimator.GetComponentsInChildren<SkinnedMeshRenderer>(true);
		editor.canEditBaby = true;
		// Index 3 is the offspring toggle, so the baby items are that toggle's object.
		editor.babyItems = new GameObject[] { editor.mainCharacterFamilyToggles[3].gameObject };
		editor.purchaseButton = Btn("Purchase", p, editor, "PurchaseButtonPressed");
		editor.priceText = Label("Price", editor.purchaseButton.transform);
		editor.currencyText = Label("Currency", p);
		// The panel closes first, so the choice its OnDisable saves is what DonePressed puts on.
		Button done = Key("Done", p);
		Also(done, () => { panel.SetActive(false); gc.HideEditScreen(); });
		On(done, editor, "DonePressed");
		// Back only closes the panel and calls EditBackPressed, without DonePressed.
		Button back = Widget<Button>("Back", p);
		Also(back, () => panel.SetActive(false));
		On(back, click, "EditBackPressed");
	}

	/// <summary>
	/// Builds one editor option: a toggle in the shared group, with an Icon image and a Lock child
	/// that KTToggle holds.
	/// </summary>
	static KTToggle Option(string name, ToggleGroup group)
	{
		Toggle toggle = Tgl(name, group.transform, group);
		KTToggle option = toggle.gameObject.AddComponent<KTToggle>();
		option.toggle = toggle;
		option.iconImage = Widget<Image>("Icon", toggle.transform);
		option.lockObject = Panel("Lock", toggle.transform);
		return option;
	}
}
