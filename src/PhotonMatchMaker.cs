/*
 * Drives online matchmaking with Photon. JoinLobby connects if needed, joins the lobby and tries a
 * random room, creating one when none is found. Each room join or player change runs
 * CheckForGameStart, which starts the match once the room is full or the popup timer runs out.
 * StartGame closes the room, spawns the local player at a spawn point chosen by its rank in ID
 * order, and lets the master client generate enemies. LeaveRoom is the shared exit used on popup
 * close, pause and destroy, and it raises onGameEnd.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;
using System.Linq;

public class PhotonMatchMaker : Photon.PunBehaviour {
	public Action onGameEnd;
	public MatchMakerPopup matchMakerPopup;
	public int maxPlayers = 2;
	public const float ownershipTransferCallDelay = 0.5f;

	/// <summary>
	/// Set in Awake and returned by SharedInstance, so a later instance replaces an earlier one.
	/// </summary>
	private static PhotonMatchMaker sharedInstance;
	/// <summary>
	/// Remembers a lobby request made before the connection was ready, so OnConnectedToMaster can
	/// join the lobby once connected; closing the popup cancels it.
	/// </summary>
	private bool shouldJoinLobby;
	/// <summary>
	/// True from StartGame until LeaveRoom; it decides whether a disconnect triggers a win check or
	/// a waiting-room update.
	/// </summary>
	private bool isGameInProgress;

	/// <summary>
	/// Photon ID of the local player, recorded in StartGame and compared when another player
	/// disconnects.
	/// </summary>
	private int myId;
	public static int localPlayerAttackerId = -1;

	void Awake () {
		sharedInstance = this;
		Screen.sleepTimeout = SleepTimeout.NeverSleep;
	}

	void Start () {
		ConnectToServer ();

		matchMakerPopup.onTimerEnd += OnTimerEnd;
		matchMakerPopup.onCloseButtonPressed += OnPopupClosePressed;
	}

	void OnDestroy () {
		matchMakerPopup.onTimerEnd -= OnTimerEnd;
		matchMakerPopup.onCloseButtonPressed -= OnPopupClosePressed;

		LeaveRoom ();
		onGameEnd = null;

		Destroy (sharedInstance);
	}

	/// <summary>
	/// Going to the background leaves any room and, if one was left, reloads the current scene so
	/// matchmaking starts over.
	/// </summary>
	void OnApplicationPause (bool pause) {
		if (pause) {
			if (LeaveRoom ()) {
				SceneManager.LoadScene (SceneManager.GetActiveScene ().name);
			}
		}
	}

	void OnTimerEnd () {
		StartGame ();
	}

	void OnPopupClosePressed () {
		if (shouldJoinLobby) {
			shouldJoinLobby = false;
		}

		LeaveRoom ();
	}

	void ConnectToServer () {
		if (!PhotonNetwork.connectedAndReady) {
			PhotonNetwork.ConnectUsingSettings ("1.0");
		}
	}

	/// <summary>
	/// A hidden popup means the player left matchmaking, so the room is left instead of updated.
	/// </summary>
	void CheckForGameStart () {
		if (!matchMakerPopup.IsVisible ()) {
			LeaveRoom ();
			return;
		}

		int currentPlayers = PhotonNetwork.room.PlayerCount;
		int maxPlayers = PhotonNetwork.room.MaxPlayers;
		// Example: in a room for 4 with 3 inside, the popup shows "Waiting for 1 more Player!".
		int remainingPlayers = maxPlayers - currentPlayers;

		string playerText = "Player";
		if (remainingPlayers > 1) {
			playerText = "Players";
		}
		matchMakerPopup.Show ("Joined Game. Waiting for " + remainingPlayers + " more " + playerText + "!");
		matchMakerPopup.ShowLeaveButton (true);
		matchMakerPopup.ShowCloseButton (false);

		if (currentPlayers == maxPlayers) {
			StartGame ();
		} else if(currentPlayers == 1) {
			matchMakerPopup.StopTimer ();
		} else {
			matchMakerPopup.StartTimer ();
		}
	}

	void StartGame () {
		// Closing the room stops new players from joining a match that has already begun.
		PhotonNetwork.room.IsOpen = false;
		matchMakerPopup.Hide ();
		matchMakerPopup.ShowLeaveButton (false);
		matchMakerPopup.ShowCloseButton (false);

		PhotonPlayer[] players = PhotonNetwork.playerList;
		// Sorting by ID gives every client the same order, so each one takes a different spawn
		// point. With IDs 3, 7 and 9, the client with ID 7 uses index 1. There must be at least as
		// many spawn points as players.
		players = players.ToList().OrderBy(p => p.ID).ToArray();

		int spawnNumber = 0;
		for (int i = 0; i < players.Length; i++) {
			if (players [i].IsLocal) {
				spawnNumber = i;
				break;
			}
		}

		Camera.main.GetComponent<AudioListener> ().enabled = false;

		PlayerSpawnPoint[] spawnPoints = GameController.SharedController().spawnPoints;
		Vector3 spawnPos = spawnPoints [spawnNumber].transform.position + new Vector3(0, 2, 0);

		int id = players[spawnNumber].ID;
		int skinIndex = Controller.GetTextureIndex(0);
		int tattooIndex = Controller.GetTatooIndex (0);
		int strength = Controller.GetStrength ();
		string userName = Controller.GetUserName ();

		myId = id;
		// The instantiation data carries the local skin, tattoo, strength and name to every
		// client's copy of the player.
		GameObject localPlayer = PhotonNetwork.Instantiate ("Player", spawnPos, Quaternion.identity, 0, new object[]{skinIndex, tattooIndex, strength, userName});
		GameController.SharedController ().StartOnlineGame ();
        
		GameController.SharedController().InitializeItems(localPlayer.GetComponent<KTPlayer>());
		GameController.SharedController().surpriseObjectController.SetupStartingMagicItem(localPlayer.GetComponent<KTPlayer>());

		// Only the master client generates enemies, so they are created once per match.
		if (PhotonNetwork.isMasterClient) {
			if (GetComponent<NetworkEnemyGenerator> ()) {
				GetComponent<NetworkEnemyGenerator> ().GenerateEnemies ();
			}
		}

		isGameInProgress = true;
	}

	void JoinRandomRoom () {
		PhotonNetwork.JoinRandomRoom ();
		matchMakerPopup.Show ("Finding Games...");
	}

	public static PhotonMatchMaker SharedInstance () {
		return sharedInstance;
	}

	public override void OnConnectedToMaster () {
		print ("Photon Connected!");

		if (shouldJoinLobby) {
			shouldJoinLobby = false;
			matchMakerPopup.Show ("Joining Lobby...");
			PhotonNetwork.JoinLobby ();
		}
	}

	public override void OnJoinedLobby () {
		if (matchMakerPopup.IsVisible ()) {
			JoinRandomRoom ();
		}
	}

	public override void OnJoinedRoom () {
		CheckForGameStart ();
	}

	/// <summary>
	/// No open room was found, so a new one is created with maxPlayers seats. This is skipped if
	/// the popup has been closed.
	/// </summary>
	public override void OnPhotonRandomJoinFailed (object[] codeAndMsg) {
		if (matchMakerPopup.IsVisible ()) {
			RoomOptions roomOptions = new RoomOptions ();
			roomOptions.MaxPlayers = (byte)maxPlayers;
			PhotonNetwork.CreateRoom (null, roomOptions, TypedLobby.Default);
			matchMakerPopup.Show ("Creating new Room...");
		}
	}

	public override void OnPhotonPlayerConnected (PhotonPlayer newPlayer) {
		CheckForGameStart ();
	}

	public override void OnPhotonPlayerDisconnected (PhotonPlayer otherPlayer) {
		if (isGameInProgress) {
			PhotonPlayer[] players = PhotonNetwork.playerList;

			// The win is shown only when the local player is the last one left and is not dead.
			if (players.Length == 1 && players [0].ID == myId) {
				KTPlayer localPlayer = GameController.SharedController().player;
				if (localPlayer.State != Constants.PlayerState.kPlayerDead) {
					GameController.SharedController().ShowOnlineGameWon();
				}
			}
		} else {
			CheckForGameStart ();
		}
	}

	public void JoinLobby () {
		if (PhotonNetwork.connectedAndReady) {
			if (PhotonNetwork.insideLobby) {
				JoinRandomRoom ();
			} else {
				matchMakerPopup.Show ("Joining Lobby...");
				matchMakerPopup.ShowCloseButton (true);
				PhotonNetwork.JoinLobby ();
			}
		} else {
			// No second connection attempt is started while one is in progress;
			// OnConnectedToMaster continues to the lobby.
			if (!PhotonNetwork.connecting) {
				ConnectToServer ();
			}
			matchMakerPopup.Show ("Connecting to Server...");
			matchMakerPopup.ShowCloseButton (true);
			shouldJoinLobby = true;
		}
	}

	/// <summary>
	/// Returns true only when a room was left, and onGameEnd fires only in that case. Either way,
	/// the game is marked as no longer in progress.
	/// </summary>
	public bool LeaveRoom () {
		if (PhotonNetwork.room != null) {
			PhotonNetwork.LeaveRoom ();

			if (FindObjectOfType<EnergyBarToolkit.MadPanel> ()) {
				FindObjectOfType<EnergyBarToolkit.MadPanel> ().enabled = false;
			}

			if (onGameEnd != null) {
				onGameEnd.Invoke ();
			}
			
			isGameInProgress = false;

			return true;
		} else {
			isGameInProgress = false;

			return false;
		}
	}

	/// <summary>
	/// Appends a line to a Text on an object named LogText, and does nothing if there is none.
	/// </summary>
	public void ShowLogText (string log) {
		if (GameObject.Find ("LogText")) {
			Text t = GameObject.Find ("LogText").GetComponent<Text>();
			t.text += log + "\n";
		}
	}
}
