// Stand-in for Photon PUN classic's PhotonPlayer, Room, RoomOptions and TypedLobby, as the in-process
// room server of PhotonNetwork keeps them.
using System.Collections.Generic;
using UnityEngine;

public class PhotonPlayer
{
	readonly bool isLocal;
	string nickName;
	internal int actorID;

	internal PhotonPlayer(bool isLocal, int actorID, string nickName)
	{
		this.isLocal = isLocal;
		this.actorID = actorID;
		this.nickName = nickName ?? string.Empty;
	}

	public int ID { get { return actorID; } }
	public bool IsLocal { get { return isLocal; } }

	public string NickName {
		get { return nickName; }
		set {
			if (!isLocal) {
				Debug.LogError("Error: Cannot change the name of a remote player!");
				return;
			}
			nickName = value ?? string.Empty;
		}
	}

	public bool IsMasterClient {
		get {
			Room room = PhotonNetwork.RoomOf(this);
			return room != null && room.masterClientId == actorID;
		}
	}

	public override string ToString() { return string.Format("#{0:00} '{1}'{2}", actorID, nickName, IsMasterClient ? "(master)" : ""); }
}

/// <summary>A room of the in-process server; PhotonNetwork.room is the one the local player is in.</summary>
public class Room
{
	readonly string name;
	readonly int maxPlayers;
	int lastActorNr;
	internal readonly List<PhotonPlayer> players = new List<PhotonPlayer>();
	internal int masterClientId;

	internal Room(string name, int maxPlayers)
	{
		this.name = name;
		this.maxPlayers = maxPlayers;
		IsOpen = true;
	}

	public string Name { get { return name; } }
	public int PlayerCount { get { return players.Count; } }
	/// <summary>0 means no limit, as in PUN.</summary>
	public int MaxPlayers { get { return maxPlayers; } }
	public bool IsOpen { get; set; }

	internal bool HasSpace { get { return maxPlayers == 0 || players.Count < maxPlayers; } }
	internal int NextActorNr() { return ++lastActorNr; }

	internal PhotonPlayer Find(int id) { return players.Find(p => p.ID == id); }

	public override string ToString() { return string.Format("Room: '{0}' {1} {2}/{3} players.", name, IsOpen ? "open" : "closed", players.Count, maxPlayers); }
}

public class RoomOptions
{
	public byte MaxPlayers;
}

public class TypedLobby
{
	public static readonly TypedLobby Default = new TypedLobby();
}
