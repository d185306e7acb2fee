// Stand-in for the Facebook SDK (not rebuilt): Init marks it initialized and calls back;
// ActivateApp logs the activation it would report.
using UnityEngine;

namespace Facebook.Unity
{
	public delegate void InitDelegate();

	public static class FB
	{
		public static bool IsInitialized { get; private set; }

		public static void Init(InitDelegate onInitComplete)
		{
			IsInitialized = true;
			if (onInitComplete != null) onInitComplete();
		}

		public static void ActivateApp() { Debug.Log("Facebook: app activated"); }
	}
}
