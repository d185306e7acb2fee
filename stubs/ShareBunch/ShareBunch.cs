// Stand-in for the ShareBunch sharing plug-in (not rebuilt): it logs the text it would share.
using UnityEngine;

public class ShareBunch
{
	static readonly ShareBunch instance = new ShareBunch();

	public static ShareBunch GetInstance() { return instance; }

	public void ShareText(string text) { Debug.Log("Share: " + text); }
}
