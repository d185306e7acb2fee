using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test is a fresh install: an empty engine, its own save folder, and the game started the
/// way the host starts it.
/// </summary>
public abstract class GameTest : IDisposable
{
	protected readonly string saveFolder = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	protected readonly StringWriter screen = new StringWriter();
	protected readonly List<string> log = new List<string>();
	protected GameHost host;

	protected GameTest()
	{
		Debug.printToConsole = false;
		Debug.onLog += OnLog;
		Engine.Reset();
		PhotonNetwork.ResetServer();
		Application.platform = RuntimePlatform.LinuxPlayer;
		Application.SetPersistentDataPath(saveFolder);
		NewRun();
	}

	void OnLog(LogType type, string text) { log.Add(type == LogType.Log ? text : type + ": " + text); }

	/// <summary>What a restart of the program forgets: the process-wide state of the game's statics.</summary>
	protected static void NewRun()
	{
		typeof(Controller).GetField("isInitialized", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
		Controller.isProVersion = false;
		Controller.canPlayStartingAd = true;
		Controller.gameModeType = GameModeType.kOffline;
	}

	public void Dispose()
	{
		Debug.onLog -= OnLog;
		Engine.Reset();
		PhotonNetwork.ResetServer();
		if (Directory.Exists(saveFolder)) Directory.Delete(saveFolder, true);
	}

	protected static GameController Game { get { return GameController.SharedController(); } }
	protected static KTPlayer Player { get { return Game.player; } }
	protected static UIController UI { get { return Game.uiController; } }
	/// <summary>The menu's title as the game builds it from its species.</summary>
	protected static string Title { get { return (Controller.mainCharacter + " WORLD").ToUpper(); } }

	/// <summary>The program's start: Splash loads the game scene, which shows the menu.</summary>
	protected void StartGame()
	{
		host = new GameHost(screen);
		host.Start();
	}

	/// <summary>A restart of the program on the same saved progress.</summary>
	protected void Restart()
	{
		Engine.Reset();
		PlayerPrefs.Reload();
		NewRun();
		StartGame();
	}

	/// <summary>Starts an offline game and waits for the camera's glide that unlocks movement.</summary>
	protected void StartOffline()
	{
		if (host == null) StartGame();
		Press("OnOfflineGamePressed");
		Wait(1f);
		if (GameObject.Find("Okay")) Press("Okay");
		WaitUntil(() => Player.IsCameraRotationComplete, 10f, 0.1f);
		Assert.True(Player.IsCameraRotationComplete);
	}

	protected void Press(string handler, string arg = null)
	{
		Assert.True(SceneKit.Press(handler, arg), "no active button calls " + handler);
		Wait(0.1f);
	}

	protected void Do(string command) { host.Run(command); }

	/// <summary>The menu shown again, as opening it during a game does.</summary>
	protected static void ReopenMenu()
	{
		UI.DisableMenuUI();
		UI.EnableMenuUI();
		Wait(0.1f);
	}

	protected static void Wait(float seconds) { Engine.Run(seconds); }

	protected static void WaitUntil(Func<bool> condition, float seconds, float step = 0.25f)
	{
		for (float t = 0f; t < seconds && !condition(); t += step) Wait(step);
	}

	/// <summary>Attacks, a swing every pause, until the enemy is dead (twenty swings at most).</summary>
	protected static void AttackUntilDead(Enemy enemy, float pause = 0.5f)
	{
		for (int i = 0; i < 20 && enemy.State != Constants.EnemyState.kEnemyDead; i++) {
			Assert.True(SceneKit.Press("AttackClicked", null));
			Wait(pause);
		}
	}

	protected static void Earn(int points)
	{
		Controller.UpdateCurrency(points);
	}

	protected static T Named<T>(string name) where T : Component
	{
		GameObject go = GameObject.Find(name);
		return go == null ? null : go.GetComponent<T>();
	}

	protected bool Shown(string text)
	{
		foreach (UnityEngine.UI.Text t in UnityEngine.Object.FindObjectsOfType<UnityEngine.UI.Text>())
			if (t.text.Contains(text)) return true;
		return false;
	}

	protected bool Logged(string text) { return log.Exists(l => l.Contains(text)); }
}
