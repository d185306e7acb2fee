/*
 * Drives online matches started from the PlayOnline button. It checks the room, the spawned
 * players and enemies, and the end-of-match screens. Every test begins with PressPlayOnline, which
 * starts the game, presses the button and waits one second. StartMatch builds on it: it adds a
 * second player named Rival, closes the first-time tip with Okay and returns the rival's KTPlayer,
 * so it must run before anything touches the rival. A match ends when the local player dies, when
 * the rival is removed, or when the player leaves through the popup, and each test then expects
 * the room to be gone.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The online match from the PlayOnline button, with the Photon stand-in as the room server.</summary>
public class OnlineTests : GameTest
{
	void PressPlayOnline()
	{
		StartGame();
		Press("OnOnlineGamePressed");
		Wait(1f);
	}

	/// <summary>The rival joins through the host, which spawns its copy; the first-time tip is closed.</summary>
	KTPlayer StartMatch()
	{
		PressPlayOnline();
		Do("addplayer Rival");
		Wait(1f);
		Press("Okay");
		return Named<KTPlayer>("Rival");
	}

	[Fact]
	public void OnePlayerWaitsAndASecondFillsTheRoomAndStartsTheMatch()
	{
		PressPlayOnline();
		// Twenty seconds alone keep the waiting message on screen, with no countdown and no
		// player, so the room does not start with one player.
		Wait(20f);
		Assert.True(Shown("Joined Game. Waiting for 1 more Player!"));
		Assert.False(Shown("Starting Game in"));
		Assert.Null(Player);

		Do("addplayer Rival");

		Assert.False(PhotonNetwork.room.IsOpen);
		Assert.Null(Named<MatchMakerPopup>("MatchMakerPopup"));
		Assert.True(Player.GetComponent<PhotonView>().isMine);
		// The local player is first in the room and stands at spawn point 0, unlike the room for
		// three below, where joining second gives spawn point 1.
		Assert.Equal(Game.spawnPoints[0].transform.position.x, Player.transform.position.x);
		Assert.False(Named<PhotonView>("Rival").isMine);
		Assert.NotEqual("Rival", PhotonNetwork.player.NickName);
		Assert.Equal("Score: 0", UI.scoreText.text);
		Assert.Equal(2, Object.FindObjectsOfType<SurpriseObject>().Count(s => s.name == "SurpriseBox(Clone)"));
		Assert.NotNull(Named<Enemy>("Giant(Clone)"));
		Assert.Contains(Object.FindObjectsOfType<NetworkEnemy>(), e => e.name == "OnlineWolf(Clone)");
	}

	[Fact]
	public void InARoomForThreeTheCountdownStartsTheMatch()
	{
		// A room named Pack with three seats and Rival already inside exists before the press, so
		// pressing joins it and the countdown shows at once.
		PhotonNetwork.CreateRemoteRoom("Pack", 3, "Rival");
		PressPlayOnline();
		Assert.True(Shown("Starting Game in 0:1"));

		Wait(15f);

		Assert.Equal("Pack", PhotonNetwork.room.Name);
		Assert.Equal(Game.spawnPoints[1].transform.position.x, Player.transform.position.x);
		// With three seats no Giant is spawned, while the two-player match has one.
		Assert.Null(Named<Enemy>("Giant(Clone)"));
	}

	[Fact]
	public void AttacksAndSpellsReachTheOtherPlayersCopyByRpcAndDyingFirstLoses()
	{
		Controller.UpdateLightenings(1);
		KTPlayer rival = StartMatch();
		Player.transform.position = rival.transform.position - Vector3.forward;
		Press("AttackClicked");
		Wait(0.5f);
		Assert.Contains("GotHit", rival.model.GetComponent<Animator>().triggers);
		// The trigger list keeps earlier hits, so the lightning is judged by the GotHit count
		// rising above this number.
		int hits = rival.model.GetComponent<Animator>().triggers.Count(t => t == "GotHit");
		Press("LighteningPressed");
		Wait(2f);
		Assert.True(rival.model.GetComponent<Animator>().triggers.Count(t => t == "GotHit") > hits);

		// The rival's copy casts a 1000-strength lightning to all clients, which kills the local
		// player.
		rival.GetComponent<PhotonView>().RPC("ApplyLightening", PhotonTargets.All, 1000);
		Wait(2f);

		Assert.Equal(Constants.PlayerState.kPlayerDead, Player.State);
		Assert.Equal("You Died! You lost the Game!", UI.msgText.text);
		Wait(6f);
		Assert.Null(PhotonNetwork.room);
		Assert.True(Shown(Title));
		// A lost match adds no victory.
		Assert.Equal("0", Named<UnityEngine.UI.Text>("Victories").text);
	}

	[Fact]
	public void TheLastSurvivorWinsAndTheVictoryAndScoreAreSaved()
	{
		StartMatch();
		Enemy wolf = Object.FindObjectsOfType<Enemy>().First(e => e.name == "OnlineWolf(Clone)");
		Player.transform.position = wolf.transform.position - Vector3.forward;
		AttackUntilDead(wolf, 0.6f);
		Assert.Equal("Score: " + wolf.rewardValue, UI.scoreText.text);
		Assert.False(Logged("Exception"), "the box the wolf spawned at is touched without a fault");

		Do("removeplayer");
		Assert.Equal("You are the Last Survivor! You won the Game!", UI.msgText.text);
		Wait(6f);
		Assert.Null(PhotonNetwork.room);

		Restart();
		Assert.Equal("1", Named<UnityEngine.UI.Text>("Victories").text);
		Assert.Equal(wolf.rewardValue.ToString(), Named<UnityEngine.UI.Text>("LastScore").text);
	}

	[Fact]
	public void LeaveAndCloseOnThePopupLeaveTheRoom()
	{
		PressPlayOnline();
		Assert.True(SceneKit.Press("OnLeavePressed", null));
		// At once, while the leave is on its way, matchmaking again: the popup offers Close.
		Assert.True(SceneKit.Press("OnOnlineGamePressed", null));
		Assert.True(Shown("Joining Lobby..."));

		Press("OnClosePressed");
		Wait(1f);

		Assert.Null(PhotonNetwork.room);
		Assert.Null(Named<MatchMakerPopup>("MatchMakerPopup"));
	}
}
