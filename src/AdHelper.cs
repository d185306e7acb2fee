using System;
using UnityEngine;

/// <summary>
/// Keeps the ad callback object alive across scenes and registers it with the ad manager.
/// </summary>
public class AdHelper : MonoBehaviour 
{
	void Start()
	{
		// Called in Start, so the object survives scene loads only after its first frame.
		UnityEngine.Object.DontDestroyOnLoad(gameObject);
	}
	
	void OnEnable()
	{
		// Registration is tied to the enable state, keyed by this object's name.
		AdManager.RegisterCallbacks(gameObject.name);
	}

	void OnDisable()
	{
		AdManager.UnRegisterCallbacks();
	}
}
