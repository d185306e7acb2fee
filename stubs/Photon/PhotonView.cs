// Stand-in for Photon PUN classic's PhotonView, [PunRPC], PhotonTargets, PhotonMessageInfo and PhotonStream.
// Every copy of a networked object lives in this process, so an RPC runs on the local copy only, and
// serialization writes for nobody to read.
using System;
using System.Reflection;
using UnityEngine;

public class PunRPC : Attribute { }

public enum PhotonTargets { All, AllViaServer }

public struct PhotonMessageInfo
{
}

public class PhotonStream
{
	public bool isWriting { get { return true; } }

	public void SendNext(object obj) { }

	public object ReceiveNext()
	{
		Debug.LogError("Error: you cannot read this stream that you are writing!");
		return null;
	}
}

public class PhotonView : Photon.MonoBehaviour
{
	int viewIdField;
	object[] instantiationDataField;
	internal int ownerIdField;
	/// <summary>The object PhotonNetwork instantiated this view with; null for views it did not create.</summary>
	internal GameObject instantiatedRoot;

	public int viewID { get { return viewIdField; } }
	public int ownerId { get { return ownerIdField; } }
	public object[] instantiationData { get { return instantiationDataField; } }

	/// <summary>The owner in the current room; null for a scene object or an owner who has left.</summary>
	public PhotonPlayer owner { get { return PhotonNetwork.room != null ? PhotonNetwork.room.Find(ownerIdField) : null; } }

	bool isOwnerActive { get { return ownerIdField != 0 && owner != null; } }

	/// <summary>Owned by the local player, or a scene object (or one whose owner left) while the local player is master.</summary>
	public bool isMine { get { return ownerIdField == PhotonNetwork.player.ID || (!isOwnerActive && PhotonNetwork.isMasterClient); } }

	/// <summary>The player who instantiated it: view ids are handed out in blocks of 1000 per player, 0 for the scene.</summary>
	internal int CreatorActorNr { get { return viewIdField / PhotonNetwork.MaxViewIds; } }

	internal void Setup(int viewID, int ownerId, object[] data, GameObject root)
	{
		viewIdField = viewID;
		ownerIdField = ownerId;
		instantiationDataField = data;
		instantiatedRoot = root;
		PhotonNetwork.Register(this);
	}

	public void RPC(string methodName, PhotonTargets target, params object[] parameters) { PhotonNetwork.RPC(this, methodName, target, parameters); }

	public void RequestOwnership() { PhotonNetwork.RequestOwnership(this); }

	public static PhotonView Find(int viewID) { return PhotonNetwork.FindView(viewID); }

	void OnDestroy() { PhotonNetwork.Unregister(this); }

	/// <summary>Calls the [PunRPC] methods of that name on this object's components, adding the info when a method takes it.</summary>
	internal void ExecuteRpc(string methodName, object[] parameters, PhotonMessageInfo info)
	{
		if (parameters == null) parameters = new object[0];
		bool found = false;
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>()) {
			foreach (MethodInfo m in mb.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)) {
				if (m.Name != methodName || m.GetCustomAttributes(typeof(PunRPC), true).Length == 0) continue;
				object[] args = Arguments(m.GetParameters(), parameters, info);
				if (args == null) continue;
				found = true;
				try {
					m.Invoke(mb, args);
				} catch (TargetInvocationException e) {
					Debug.LogException(e.InnerException ?? e);
				}
			}
		}
		if (!found) {
			string[] types = Array.ConvertAll(parameters, p => p == null ? "null" : p.GetType().Name);
			Debug.LogError("PhotonView with ID " + viewIdField + " has no method \"" + methodName + "\" marked with the [PunRPC](C#) or @PunRPC(JS) property! Args: " + string.Join(", ", types));
		}
	}

	static object[] Arguments(ParameterInfo[] ps, object[] parameters, PhotonMessageInfo info)
	{
		bool withInfo = ps.Length == parameters.Length + 1 && ps[ps.Length - 1].ParameterType == typeof(PhotonMessageInfo);
		if (ps.Length != parameters.Length && !withInfo) return null;
		for (int i = 0; i < parameters.Length; i++) {
			Type t = ps[i].ParameterType;
			if (parameters[i] == null ? t.IsValueType : !t.IsInstanceOfType(parameters[i])) return null;
		}
		if (!withInfo) return parameters;
		object[] args = new object[ps.Length];
		parameters.CopyTo(args, 0);
		args[parameters.Length] = info;
		return args;
	}

	/// <summary>Runs OnPhotonSerializeView of this object's components with a writing stream; nobody here reads it.</summary>
	internal void SerializeView(PhotonMessageInfo info)
	{
		PhotonStream stream = new PhotonStream();
		object[] args = { stream, info };
		foreach (UnityEngine.MonoBehaviour mb in GetComponents<UnityEngine.MonoBehaviour>()) {
			MethodInfo m = Messages.Find(mb.GetType(), "OnPhotonSerializeView", 2);
			if (m == null || m.GetParameters().Length != 2) continue;
			try {
				m.Invoke(mb, args);
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			}
		}
	}
}
