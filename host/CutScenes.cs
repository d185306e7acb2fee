using CinemaDirector;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// The story cutscene scenes: "CutScene", where CutSceneController plays the story of
/// Controller.cutSceneStoryNumber with its actors and captions, then offers sharing and fades back
/// to the game; "CutsceneSequence", CutsceneManager's CinemaDirector sequence for the story, with
/// CutscenePlayer's buttons; "CutscenePlayer", the same with a rehearsal cutscene embedded, so
/// that the player's buttons step through the cutscenes at leisure; "DirectorCutScene",
/// DirectorCutSceneController's cutscene for the story.
/// </summary>
public static class CutScenes
{
	static Cutscene[] takes;
	static GameObject propeller;

	public static void Register()
	{
		if (takes == null) Engine.Build(BuildPrefabs);
		SceneManager.RegisterScene("CutScene", BuildStory);
		SceneManager.RegisterScene("CutsceneSequence", () => BuildManager(false));
		SceneManager.RegisterScene("CutscenePlayer", () => BuildManager(true));
		SceneManager.RegisterScene("DirectorCutScene", BuildDirector);
	}

	/// <summary>The CinemaDirector cutscenes CutsceneManager instantiates (CS1a, CS2a, CS3), and the thrown propeller.</summary>
	static void BuildPrefabs()
	{
		float[] durations = { 3f, 4f, 2f };
		takes = Many(durations.Length, i => {
			Cutscene take = Obj(((CutsceneManager.CutsceneIDs)(i + 1)).ToString(), null).AddComponent<Cutscene>();
			take.Duration = durations[i];
			Engine.MakeAsset(take.gameObject);
			return take;
		});
		propeller = Obj("Propeller", null);
		propeller.AddComponent<Propeller>();
		Engine.MakeAsset(propeller);
	}

	/// <summary>
	/// The camera and the canvas. Nothing in the game loads these scenes and none of them sets the
	/// time scale, so a story loaded from the paused menu would stand still: the stage runs in time.
	/// </summary>
	static GameObject Stage()
	{
		Time.timeScale = 1f;
		MainCamera(new Vector3(0f, 6f, -20f));
		return UICanvas();
	}

	static void BuildStory()
	{
		GameObject canvas = Stage();
		CutSceneController story = Obj("CutSceneController", null).AddComponent<CutSceneController>();
		story.backgroundSource = story.gameObject.AddComponent<AudioSource>();
		story.messageText = Label("Caption", canvas.transform);
		story.messageMiddleText = Label("MiddleCaption", canvas.transform);
		story.popup = Panel("SharePopup", canvas.transform, false).AddComponent<Popup>();
		story.popup.messageLabel = Label("Question", story.popup.transform);
		story.badgeImage = Widget<Image>("Badge", story.popup.transform);
		story.badgeImage.sprite = Sprite("badge");
		Btn("Yes", story.popup.transform, story.popup, "YesButtonClicked");
		Btn("No", story.popup.transform, story.popup, "NoButtonClicked");
		story.fadeUI = Panel("Fade", canvas.transform, false).AddComponent<FadeInFadeOut>();
		story.fadeUI.gameObject.AddComponent<Image>();
		Obj("ShareController", null).AddComponent<ShareController>();
		story.characterGroups = new CutSceneCharacterGroup[] { TakenAway(), Dropped(), Magic(), Final() };
		Fill(canvas);
	}

	/// <summary>An eagle flies in and carries the cub off to its nest; the fairy gives advice.</summary>
	static CutSceneCharacterGroup TakenAway()
	{
		Transform cub = Cub("Cub", new Vector3(0f, 0f, 0f));
		CutSceneCharacter eagle = Actor("Eagle", new Vector3(0f, 8f, -12f), cub.position, CutSceneType.kTakeAway, AnimType.kFly, 2f);
		eagle.targetTransform1 = cub;
		eagle.targetTransform2 = Obj("Nest", null, new Vector3(40f, 12f, 40f)).transform;
		CutSceneCharacter fairy = Actor("Fairy", new Vector3(-8f, 0f, -4f), new Vector3(-2f, 0f, -4f), CutSceneType.kTakeAway, AnimType.kFairyAdvice, 2f);
		return Story(1, new[] { eagle, fairy }, "An eagle takes CharacterName's cub away!", "The fairy: the nest is beyond the mountains.");
	}

	/// <summary>The eagle drops the cub at its nest, where a bear waits for the wolf.</summary>
	static CutSceneCharacterGroup Dropped()
	{
		Transform cub = Cub("NestCub", new Vector3(100f, 0f, 0f));
		CutSceneCharacter eagle = Actor("NestEagle", new Vector3(100f, 8f, -12f), cub.position, CutSceneType.kDropping, AnimType.kFly, 2f);
		eagle.targetTransform1 = cub;
		eagle.targetTransform2 = Obj("Sky", null, new Vector3(140f, 30f, 40f)).transform;
		CutSceneCharacter bear = Actor("NestBear", new Vector3(106f, 0f, 6f), new Vector3(100f, 0f, 6f), CutSceneType.kFight, AnimType.kIdle, 1f);
		CutSceneCharacter wolf = Actor("NestWolf", new Vector3(94f, 0f, 6f), new Vector3(100f, 0f, 6f), CutSceneType.kFight, AnimType.kFight, 1f);
		return Story(2, new[] { eagle, bear, wolf }, "A bear guards the nest: fight it!");
	}

	/// <summary>A giant waits; the wolf throws fire, the mate a propeller, the nymph lightning; the cub bites and the giant fights back.</summary>
	static CutSceneCharacterGroup Magic()
	{
		Vector3 giantAt = new Vector3(200f, 0f, 12f);
		CutSceneCharacter giant = Actor("Giant", giantAt + new Vector3(0f, 0f, 3f), giantAt, CutSceneType.kFight, AnimType.kIdle, 1f);
		CutSceneCharacter wolf = Thrower("MagicWolf", new Vector3(200f, 0f, 0f), giantAt, Prefabs.fireball.gameObject);
		CutSceneCharacter mate = Thrower("MagicMate", new Vector3(196f, 0f, 0f), giantAt, propeller);
		CutSceneCharacter nymph = Actor("Nymph", new Vector3(204f, 0f, 0f), giantAt, CutSceneType.kAttack, AnimType.kIdle, 0.5f);
		nymph.effect = Panel("Lightning", nymph.transform, false);
		CutSceneCharacter cub = Actor("BitingCub", new Vector3(202f, 0f, 4f), giantAt, CutSceneType.kFight, AnimType.kFight, 0.5f);
		return Story(3, new[] { giant, wolf, mate, nymph, cub }, "The giant of the cave blocks the way.");
	}

	/// <summary>The dark wolf falls, the mate's shield breaks, and the family jumps for joy: the badge is won.</summary>
	static CutSceneCharacterGroup Final()
	{
		Vector3 at = new Vector3(300f, 0f, 0f);
		CutSceneCharacter dark = Actor("DarkWolf", at + new Vector3(0f, 0f, 10f), at, CutSceneType.kFinal, AnimType.kExplode, 0f, 2f);
		dark.effect = Panel("Explosion", dark.transform, false);
		CutSceneCharacter mate = Actor("Mate", at + new Vector3(-4f, 0f, 4f), at, CutSceneType.kFinal, AnimType.kJump, 1f, 1f);
		mate.effect = Panel("Shield", mate.transform);
		mate.actionAnim1Trigger = "Jump";
		CutSceneCharacter cub = Actor("FinalCub", at + new Vector3(4f, 0f, 4f), at, CutSceneType.kFinal, AnimType.kJump, 0f);
		cub.actionAnim1Trigger = "Jump";
		CutSceneCharacterGroup story = Story(14, new[] { dark, mate, cub }, "The dark wolf falls.", "The shield breaks: CharacterName's mate is free!");
		story.middleMessage = new CutSceneMessage { message = "You won the badge of the valley", showDelay = 5f };
		story.middleMessageClip = Clip("Victory", 5f);
		return story;
	}

	static CutSceneCharacterGroup Story(int number, CutSceneCharacter[] actors, params string[] captions)
	{
		return new CutSceneCharacterGroup {
			storyNumber = number,
			characters = actors,
			messages = Many(captions.Length, i => new CutSceneMessage { message = captions[i], showDelay = i == 0 ? 0.5f : 1f }),
			middleMessage = new CutSceneMessage(),
			soundClip = Clip("Story" + number, 60f)
		};
	}

	/// <summary>An actor of a story: its model with the Animator's clips, facing what it goes for; the story shows it.</summary>
	static CutSceneCharacter Actor(string name, Vector3 at, Vector3 facing, CutSceneType sceneType, AnimType animType, float walkTime, float effectTime = 0f)
	{
		GameObject go = Obj(name, null, at);
		go.transform.LookAt(facing);
		Prefabs.BoxedModel(go, true);
		CutSceneCharacter actor = go.AddComponent<CutSceneCharacter>();
		actor.sceneType = sceneType;
		actor.animType = animType;
		actor.walkTime = walkTime;
		actor.effectTime = effectTime;
		actor.speed = animType == AnimType.kFly ? 7f : 3f;
		actor.effectOriginator = Obj(animType == AnimType.kFly ? "Claws" : "Mouth", go.transform).transform;
		actor.effectOriginator.localPosition = new Vector3(0f, 1f, 1.2f);
		go.SetActive(false);
		return actor;
	}

	static CutSceneCharacter Thrower(string name, Vector3 at, Vector3 facing, GameObject effect)
	{
		CutSceneCharacter actor = Actor(name, at, facing, CutSceneType.kAttack, AnimType.kThrow, 0.5f);
		actor.actionAnim1Trigger = "Throw";
		actor.effect = effect;
		return actor;
	}

	/// <summary>A cub to be carried: its pose in the claws, and at rest once dropped.</summary>
	static Transform Cub(string name, Vector3 at)
	{
		GameObject go = Obj(name, null, at);
		Prefabs.Model(go.transform, false, new Vector3(0.5f, 0.75f, 1f));
		go.AddComponent<EnemyEatTransform>().eatPosition = new Vector3(0f, -0.5f, 0f);
		go.AddComponent<EnemyNormalTransform>().normalPosition = at;
		return go.transform;
	}

	/// <summary>
	/// CutsceneManager with its cutscenes and the sequences per story (14: CS1a then CS2a; 1: CS3),
	/// and CutscenePlayer, whose Start joins its buttons; with a rehearsal, the manager plays that
	/// instead of a sequence and stays.
	/// </summary>
	static void BuildManager(bool rehearsal)
	{
		GameObject canvas = Stage();
		CutsceneManager manager = Obj("CutsceneManager", null).AddComponent<CutsceneManager>();
		manager.blackPanel = Panel("BlackPanel", canvas.transform);
		manager.blackPanel.AddComponent<Image>();
		manager.CutsceneOverlay = Panel("CutsceneOverlay", canvas.transform, false);
		manager.Cutscenes = Many(takes.Length, i => new CutsceneManager.CutsceneBinding { Cutscene = takes[i], Id = (CutsceneManager.CutsceneIDs)(i + 1) });
		manager.sequences = new CutsceneManager.CutSceneSequence[] {
			new CutsceneManager.CutSceneSequence { storyNumber = 14, cutScenes = new[] { takes[0], takes[1] } },
			new CutsceneManager.CutSceneSequence { storyNumber = 1, cutScenes = new[] { takes[2] } }
		};
		if (rehearsal) Obj("Rehearsal", null).AddComponent<Cutscene>().Duration = 3f;

		CutscenePlayer player = Panel("CutscenePlayer", canvas.transform).AddComponent<CutscenePlayer>();
		Transform p = player.transform;
		player.CutsceneManager = manager;
		player.StartingCutscene = CutsceneManager.CutsceneIDs.CS1a;
		player.ContinuousPlayback = Tgl("ContinuousPlayback", p, null);
		player.PlayButton = Key("Play", p);
		player.StopButton = Key("Stop", p);
		player.NextButton = Key("Next", p);
		player.PrevButton = Key("Prev", p);
		player.CutsceneLabel = Label("CutsceneLabel", p);
		player.CutsceneStatus = Label("CutsceneStatus", p);
		Fill(canvas);
	}

	/// <summary>DirectorCutSceneController with a cutscene per story, embedded in the scene.</summary>
	static void BuildDirector()
	{
		Stage();
		DirectorCutSceneController director = Obj("DirectorCutSceneController", null).AddComponent<DirectorCutSceneController>();
		director.cutScenes = new CutSceneGroup[] { Directed(1, "TakenAway", 4f), Directed(14, "Reunion", 6f) };
	}

	static CutSceneGroup Directed(int storyNumber, string name, float duration)
	{
		Cutscene cutScene = Obj(name, null).AddComponent<Cutscene>();
		cutScene.Duration = duration;
		// The last item of its timeline, CinemaDirector's Load Level event, takes the game back.
		cutScene.OnCutSceneComplete += (index, cutscene) => SceneManager.LoadScene("GamePlayScene");
		return new CutSceneGroup { storyNumber = storyNumber, cutScene = cutScene };
	}
}
