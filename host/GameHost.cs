/*
 * Drives the game from typed text. The constructor registers every scene builder and the prefab
 * set, and Start loads Splash and lets one second pass. Each Run call parses one command, imitates
 * the matching player input (a button press, stick or touch events, key and axis values, or a
 * direct move of the player), then lets a tenth of a second pass so the input takes effect. Show
 * reads the controllers and the live UI back out as text. The only state kept between commands is
 * the writer and the remote player added last.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using static SceneKit;

/// <summary>
/// Plays Unity's part: registers the scenes and prefabs, starts at Splash, runs the frame loop and
/// turns typed commands into what a player does.
/// </summary>
public class GameHost
{
	/// <summary>
	/// Printed as it stands by help; each entry matches a case in Run, and the argument layout
	/// follows how Run splits the line.
	/// </summary>
	public const string Help =
		"press <handler> [arg]   press the scene button that calls that handler (or the button of that name)\n" +
		"stick <x> <y>           drag the on-screen stick (-1..1 each way); release lets it go\n" +
		"release                 let go of the stick\n" +
		"drag <dx> <dy>          drag across the screen (turns the camera; a finger on a phone)\n" +
		"pinch <pixels>          spread two fingers apart (together if negative) to zoom\n" +
		"toggle <name>           touch a toggle\n" +
		"slider <name> <value>   move a slider\n" +
		"type <name> <text>      type into an input field\n" +
		"walk <object>           walk the player to a named object of the scene\n" +
		"wait <seconds>          let time pass\n" +
		"show                    show the screen: texts, meters, points, level, buttons\n" +
		"phone android|iphone|desktop   play as a phone or the desktop\n" +
		"addplayer [name]        a second online player joins the room; removeplayer: that player leaves\n" +
		"click <label>           click an on-screen GUI button (the model viewer's)\n" +
		"load <scene>            load a scene (Splash, GamePlayScene, ModelViewer, and the cutscenes)\n" +
		"help                    this list; quit ends the program";

	readonly TextWriter output;
	/// <summary>
	/// The player the last addplayer created; removeplayer removes it and clears this, and
	/// removeplayer with none set only clears it.
	/// </summary>
	PhotonPlayer remotePlayer;

	public GameHost(TextWriter output)
	{
		this.output = output;
		// Registering in the constructor means every scene name resolves as soon as a host exists,
		// before Start loads Splash.
		Register();
	}

	/// <summary>The scenes the code loads, and the prefabs it loads by name.</summary>
	public static void Register()
	{
		// Prefabs are built first because the scene builders registered below read Prefabs fields
		// when they run.
		Prefabs.Build();
		SceneManager.RegisterScene("Splash", () => {
			Obj("Splash", null).AddComponent<Splash>();
			Obj("FBTracker", null).AddComponent<FBTracker>();
		});
		SceneManager.RegisterScene("GamePlayScene", GamePlayScene.Build);
		// MenuScene and GamePlayScene use the same builder, so loading either gives the same world
		// and UI.
		SceneManager.RegisterScene("MenuScene", GamePlayScene.Build);
		SceneManager.RegisterScene("ModelViewer", ModelViewerScene.Build);
		CutScenes.Register();
	}

	/// <summary>Starts at Splash and lets the first second pass.</summary>
	public void Start()
	{
		SceneManager.LoadScene("Splash");
		Engine.Run(1f);
	}

	/// <summary>Runs one command line; false when it asks to quit.</summary>
	public bool Run(string line)
	{
		// The line splits into at most three pieces, so the third holds everything after the
		// second word: "type Name Big Bear" gives Name and "Big Bear".
		string[] words = line.Trim().Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return true;
		string arg1 = words.Length > 1 ? words[1] : null;
		// rest is everything after the first space, for commands whose single argument may contain
		// spaces: "walk Old Tree" gives "Old Tree".
		string rest = words.Length > 1 ? line.Trim().Substring(line.Trim().IndexOf(' ') + 1) : null;
		// A missing argument (index out of range), a number float.Parse rejects, or a Find that
		// matches nothing all land in the catch below, which reports the error and keeps the
		// session going.
		try {
			switch (words[0].ToLowerInvariant()) {
			case "quit":
			case "exit":
				Application.Quit();
				return false;
			case "help":
				output.WriteLine(Help);
				return true;
			case "press":
				if (!SceneKit.Press(arg1, words.Length > 2 ? words[2] : null)) output.WriteLine("No active button calls " + arg1);
				break;
			case "stick":
				Stick(Parse(words[1]), Parse(words[2]));
				break;
			case "release":
				Joystick().OnEndDrag(Pointer(Vector2.zero));
				break;
			case "drag":
				Drag(Parse(words[1]), Parse(words[2]));
				break;
			case "pinch":
				// The fingers start far enough apart that moving together by the spread never crosses them.
				float d = Parse(arg1) / 2f, apart = 100f + 2f * Math.Abs(d);
				// Example, pinch -40: d is -20 and apart is 140, so the fingers end at 160 and 260
				// after moving from 140 and 280, closing by 40 pixels. The final gap, apart + 2d,
				// never drops below 100.
				Input.SetTouches(new Touch { fingerId = 0, position = new Vector2(apart - d, 100f), deltaPosition = new Vector2(-d, 0f), phase = TouchPhase.Moved },
					new Touch { fingerId = 1, position = new Vector2(2f * apart + d, 100f), deltaPosition = new Vector2(d, 0f), phase = TouchPhase.Moved });
				Engine.Step(Engine.frameTime);
				// Touches last one frame and are then cleared, so the zoom is not repeated on
				// later frames.
				Input.SetTouches();
				break;
			case "toggle":
				Find<Toggle>(arg1).OnPointerClick(null);
				break;
			case "slider":
				Find<Slider>(arg1).value = Parse(words[2]);
				break;
			case "type":
				Find<InputField>(arg1).Type(words.Length > 2 ? words[2] : string.Empty);
				break;
			case "walk":
				Walk(rest);
				break;
			case "wait":
				Engine.Run(Parse(arg1));
				// wait, show, phone, help and unknown commands return early and skip the tenth of
				// a second that the other commands end with.
				return true;
			case "show":
				Show();
				return true;
			case "phone":
				// Any word other than android or iphone, or no word at all, selects LinuxPlayer,
				// which is the desktop case.
				Application.platform = arg1 == "android" ? RuntimePlatform.Android : arg1 == "iphone" ? RuntimePlatform.IPhonePlayer : RuntimePlatform.LinuxPlayer;
				output.WriteLine("Playing on " + Application.platform);
				return true;
			case "addplayer":
				remotePlayer = PhotonNetwork.AddRemotePlayer(arg1 ?? "Rival");
				// A tenth of a second passes so the room can react to the join; a copy of the
				// newcomer is spawned only once the room is no longer open.
				Engine.Run(0.1f);
				if (remotePlayer != null && PhotonNetwork.room != null && !PhotonNetwork.room.IsOpen) SpawnRemote(remotePlayer);
				break;
			case "removeplayer":
				if (remotePlayer != null) PhotonNetwork.RemoveRemotePlayer(remotePlayer);
				remotePlayer = null;
				break;
			case "click":
				GUI.Click(rest);
				break;
			case "load":
				SceneManager.LoadScene(arg1);
				break;
			default:
				output.WriteLine("Unknown command; help lists them.");
				return true;
			}
		} catch (Exception e) {
			output.WriteLine("Cannot " + line.Trim() + ": " + e.Message);
		}
		// Lets a tenth of a second pass after the command, so presses, drags and moves have taken
		// effect before the next command or show.
		Engine.Run(0.1f);
		return true;
	}

	/// <summary>
	/// What the other player's own client does when the match starts: its "Player" at the spawn
	/// point its place among the players' IDs gives, with a new player's look and strength. Here
	/// it is that player's copy, named after them so that `walk` finds it.
	/// </summary>
	static void SpawnRemote(PhotonPlayer remote)
	{
		// The remote's place is its index among all players sorted by ID. With IDs 1 and 2 and the
		// remote as 2, place is 1, and the copy appears at SpawnPoint1 lifted 2 units, at (12, 2,
		// 0). More players than spawn points throws, and Run's catch reports it.
		int place = PhotonNetwork.playerList.OrderBy(p => p.ID).ToList().IndexOf(remote);
		Vector3 at = GameController.SharedController().spawnPoints[place].transform.position + new Vector3(0f, 2f, 0f);
		GameObject copy = PhotonNetwork.InstantiateAs(remote, "Player", at, Quaternion.identity, 0, new object[] { 0, 0, 325, remote.NickName });
		if (copy != null) copy.name = remote.NickName;
	}

	/// <summary>
	/// The invariant culture keeps the dot as the decimal sign whatever the machine's locale, so
	/// "0.5" always reads as one half.
	/// </summary>
	static float Parse(string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>A drag for one frame: the mouse held and moved on the desktop, one finger on a phone.</summary>
	static void Drag(float dx, float dy)
	{
		// On a phone, one touch at a fixed point carries the delta; otherwise the left mouse
		// button is held and the mouse axes carry it.
		if (Application.isMobilePlatform) {
			Input.SetTouches(new Touch { position = new Vector2(300f, 300f), deltaPosition = new Vector2(dx, dy), phase = TouchPhase.Moved });
		} else {
			Input.SetKey(KeyCode.Mouse0, true);
			Input.SetAxis("Mouse X", dx);
			Input.SetAxis("Mouse Y", dy);
		}
		Engine.Step(Engine.frameTime);
		// Both kinds of input are reset after the single frame, whichever kind was set, so nothing
		// stays held into later frames.
		Input.SetTouches();
		Input.SetKey(KeyCode.Mouse0, false);
		Input.SetAxis("Mouse X", 0f);
		Input.SetAxis("Mouse Y", 0f);
	}

	/// <summary>
	/// Returns the first active component of type T with exactly that name; if none matches it
	/// throws, and Run prints the message.
	/// </summary>
	static T Find<T>(string name) where T : Component
	{
		foreach (T c in UnityEngine.Object.FindObjectsOfType<T>())
			if (c.name == name) return c;
		throw new ArgumentException("there is no active " + typeof(T).Name + " named " + name);
	}

	static UIJoystick Joystick() { return UnityEngine.Object.FindObjectOfType<UIJoystick>(); }

	/// <summary>
	/// pressPosition is the origin, so the joystick measures every drag from its centre.
	/// </summary>
	static PointerEventData Pointer(Vector2 position) { return new PointerEventData(EventSystem.current) { position = position, pressPosition = Vector2.zero }; }

	/// <summary>Drags the stick from its centre to (x, y) of its radius; the first drag starts it.</summary>
	public static void Stick(float x, float y)
	{
		UIJoystick joystick = Joystick();
		// Scales the unit offset by the stick radius: with radius 100, "stick 0.5 -1" drags to
		// (50, -100).
		PointerEventData data = Pointer(new Vector2(x, y) * joystick.radius);
		// While the stick's Value is zero, the call begins a drag; after that, calls continue the
		// drag until release.
		if (joystick.Value == Vector2.zero) joystick.OnBeginDrag(data);
		else joystick.OnDrag(data);
	}

	/// <summary>Takes the player to the named object: it arrives just beside it, on the ground.</summary>
	public static void Walk(string name)
	{
		GameObject target = null;
		// UI elements (RectTransforms) are skipped so a button or panel with the same name is
		// never chosen; the first world object found wins.
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
			if (t.name == name && !(t is RectTransform)) { target = t.gameObject; break; }
		if (target == null) throw new ArgumentException("there is no active object named " + name + " in the world");
		KTPlayer player = GameController.SharedController().player;
		Vector3 to = target.transform.position;
		// The player lands one unit toward -z from the target and never below height zero: a
		// target at (5, -3, 10) puts the player at (5, 0, 9).
		player.transform.position = new Vector3(to.x, Mathf.Max(to.y, 0f), to.z - 1f);
	}

	void Show()
	{
		GameController gc = GameController.SharedController();
		// The n0 format groups thousands and shows no decimals.
		output.WriteLine("Scene: " + SceneManager.GetActiveScene().name + "   Points: " + Controller.GetCurrency().ToString("n0") + "   Level: " + Controller.GetLevel());
		if (gc != null) {
			UIController ui = gc.uiController;
			// Health shows its value and fill; water, hunger and stamina show fill fractions as
			// percents, so 0.75 prints as 75%.
			output.WriteLine(string.Format(CultureInfo.InvariantCulture, "Health {0:0} ({1:0%})  Water {2:0%}  Hunger {3:0%}  Stamina {4:0%}",
				ui.healthSlider.CurrentValue, Fill(ui.healthSlider), Fill(ui.waterSlider), Fill(ui.hungerSlider), ui.gameMenuStaminaSlider.fillAmount));
			if (gc.player) output.WriteLine("Player: " + gc.player.State + " at " + gc.player.transform.position + (gc.player.isInvincible ? ", invincible" : ""));
		}
		List<string> texts = new List<string>();
		foreach (Text t in UnityEngine.Object.FindObjectsOfType<Text>())
			if (!string.IsNullOrEmpty(t.text)) texts.Add(t.name + ": " + t.text.Replace("\n", " "));
		output.WriteLine("Texts: " + string.Join(" | ", texts.ToArray()));
		List<string> buttons = new List<string>();
		// Named, live handlers come first, each name listed once; then come interactable Buttons
		// that no handler controls, listed by object name.
		foreach (Handler h in handlers)
			if (h.name.Length > 0 && h.Live && !buttons.Contains(h.name)) buttons.Add(h.name);
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (b.IsInteractable() && !handlers.Exists(h => h.control == b)) buttons.Add(b.name);
		output.WriteLine("Buttons: " + string.Join(", ", buttons.ToArray()));
		// The GUI lines appear only after something was drawn through GUI; Shown then lists the
		// objects tagged Finish.
		if (GUI.drawn.Count > 0) {
			output.WriteLine("GUI: " + string.Join(", ", GUI.drawn.ToArray()));
			output.WriteLine("Shown: " + string.Join(", ", GameObject.FindGameObjectsWithTag("Finish").Select(go => go.name).ToArray()));
		}
	}

	/// <summary>
	/// Reads the fill of the progress bar on the slider's object, the fraction Show prints as a
	/// percent.
	/// </summary>
	static float Fill(KTSlider slider) { return slider.GetComponent<UIProgressBar>().fillAmount; }
}
