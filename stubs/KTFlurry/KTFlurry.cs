// Stand-in for the KTFlurry analytics plug-in (not rebuilt): it logs the session and events.
using UnityEngine;

public class KTFlurry
{
	public static readonly KTFlurry Instance = new KTFlurry();

	public void StartSession(string iOSApiKey, string androidApiKey) { Debug.Log("Flurry: session started"); }
	public void LogEvent(string eventName) { Debug.Log("Flurry: " + eventName); }
}
