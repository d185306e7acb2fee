/*
 * Wraps the Heyzap SDK to fetch and show interstitial and rewarded-video ads on iPhone and
 * Android. Init starts the SDK, installs one display listener per ad kind, and requests a first
 * fetch of each. Every show call is followed at once by a fetch request, so the next ad starts
 * loading. While an ad is on screen the listeners mute the background music and unmute it on
 * "hide". On any other platform nothing is shown, and the availability checks and
 * ShowRewardedVideo report true.
 */
using Heyzap;
using UnityEngine;

public static class AdManager
{
	public delegate void AdManagerDelegate();
	public static event AdManager.AdManagerDelegate RewardedVideoSeenComplete;

	public static  bool duringGamePlay = false;
	private static string  heyzapPublisherId = "YOUR_HEYZAP_PUBLISHER_ID";

	/// <summary>
	/// Receives interstitial state strings from the SDK. Each state is tested with a separate if,
	/// so exactly one branch runs per callback.
	/// </summary>
	private static  HZInterstitialAd.AdDisplayListener interstialListener = delegate(string adState, string adTag){
			
			if(adState.Equals("show"))
			{
				// The flag is cleared here, so an ad that appears during play resets the joystick
				// and opens the menu only once until the flag is set again.
				if(duringGamePlay == true) {
					duringGamePlay = false;
					if(GameController.SharedController()) {
						GameController.SharedController().ResetJoystick();
						GameController.SharedController().MenuPressed();
					}
				}
				
				if(GameController.SharedController()) {
					GameController.SharedController().soundManager.MuteBackgroundSource(true);
				}
			}
			
			if(adState.Equals("hide"))
			{
				if(GameController.SharedController()) {
					GameController.SharedController().soundManager.MuteBackgroundSource(false);
				}
			}
			
			// The ad was clicked on.
			if(adState.Equals("click")){}
			
			// The ad load failed.
			if(adState.Equals("failed"))
			{
				Debug.Log("ad failed state= " + adState);
			}
			
			// The ad was successfully fetched. (This will always be sent before "show"
			if(adState.Equals("available"))
			{
				Debug.Log("ad fetched= " + adState);
				
				// Plays the starting ad at most once: clearing the flag stops the fetch requested
				// inside ShowInterstial from showing a second ad when its own "available" arrives.
				if(Controller.canPlayStartingAd) {
					ShowInterstial();
					Controller.canPlayStartingAd = false;
				}
			}
			
			// Inform you about any errors that happen during the loading process.
			if(adState.Equals("fetched_failed"))
			{
				Debug.Log("ad fetch failed state= " + adState);
			}
			
			// Inform you about the audio starting or stopping in your application.
			if(adState.Equals("audio_starting")){}
			if(adState.Equals("audio_finished")){}
		};

	/// <summary>
	/// Receives rewarded-video state strings; only "incentivized_result_complete" grants anything,
	/// by raising RewardedVideoSeenComplete.
	/// </summary>
	private static  HZIncentivizedAd.AdDisplayListener listener = delegate(string adState, string adTag){
			
			if(adState.Equals("show"))
			{
				if(GameController.SharedController()) {
					GameController.SharedController().soundManager.MuteBackgroundSource(true);
				}
			}
			
			if(adState.Equals("hide"))
			{
				if(GameController.SharedController()) {
					GameController.SharedController().soundManager.MuteBackgroundSource(false);
				}
			}
			
			// Occurs when player watched the ad and then clicked on it
			if(adState.Equals("click")){}
			
			// when we show the ad and it failed to load probably due to no network
			if(adState.Equals("failed")) {
				Debug.Log("heyzap failed to load");
			}
			
			// conveys ad availability status.
			if(adState.Equals("available")){
			}
			
			// occur when fetching has failed.
			if(adState.Equals("fetched_failed"))
			{
				Debug.Log("heyzap fetching failed");
			}
			
			// Occurs if a user has watched a video and should be given a reward.
			if(adState.Equals("incentivized_result_complete")) {
				// The null check covers the case where no completion handler is registered, or it
				// was removed by UnRegisterRewardVideoCompletion.
				if(RewardedVideoSeenComplete != null) {
					RewardedVideoSeenComplete();
				}
			}
			
			// Occurs if a user has not watched a video in its entirety and should not receive a reward.
			if(adState.Equals("incentivized_result_incomplete")){}
			
		};
	
	/// <summary>
	/// The SDK start and the listener setup run on mobile only; the two cache calls run everywhere
	/// because each checks the platform itself.
	/// </summary>
	public static void Init()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			HeyzapAds.Start(heyzapPublisherId, HeyzapAds.FLAG_NO_OPTIONS);
			HZIncentivizedAd.SetDisplayListener(listener);
			HZInterstitialAd.SetDisplayListener(interstialListener);
		}

		CacheInterstial();
		CacheRewardedVideo();
	}

	public static void RegisterCallbacks(string name)
	{
		if(Application.platform == RuntimePlatform.Android) {
		}
	}

	public static void UnRegisterCallbacks()
	{
		if(Application.platform == RuntimePlatform.Android) {
		}
	}

	/// <summary>
	/// Assigning with = replaces the whole invocation list, so afterwards only del runs on
	/// completion. Passing null leaves no handler.
	/// </summary>
	public static void RegisterRewardVideoCompletion(AdManager.AdManagerDelegate del)
	{
		UnRegisterRewardVideoCompletion();
		RewardedVideoSeenComplete = del;
	}

	public static void UnRegisterRewardVideoCompletion()
	{
		if(RewardedVideoSeenComplete != null) {
			RewardedVideoSeenComplete = null;
		}
	}

	public static void ShowMoreApps()
	{
        if(Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer) {
			Debug.Log("Chartboost Show More Apps");
		}
	}

	/// <summary>
	/// Has a side effect: when no video is ready, it requests a fetch. A caller polling it gets
	/// false first and true once the fetch has loaded.
	/// </summary>
	public static bool IsRewardedVideoAvailable()
	{
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

			bool isAvailable = HZIncentivizedAd.IsAvailable();
			
			if(! isAvailable) {
				CacheRewardedVideo();
			}
			
			return isAvailable;
		}
		
		return true;
	}
	
	/// <summary>
	/// Off mobile it returns true without showing anything, so callers that reward on true cannot
	/// tell this case from a real show.
	/// </summary>
	public static bool ShowRewardedVideo()
	{
        if(Application.platform == RuntimePlatform.Android ||
            Application.platform == RuntimePlatform.IPhonePlayer) {

			if(IsRewardedVideoAvailable()) {

				HZIncentivizedAd.Show();

				// Fetches only if the SDK already reports no video available right after Show.
				CacheRewardedVideo();	

				return true;
			}

			return false;
        }
		
		return true;
	}
	
	public static void CacheRewardedVideo()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {

			if(! HZIncentivizedAd.IsAvailable()) {
				HZIncentivizedAd.Fetch();
			}
		}
	}
	
	private static void CacheInterstial()
	{
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if(! Controller.isProVersion) {
				HZInterstitialAd.Fetch();
			}
		}
	}
	
	/// <summary>
	/// isForced bypasses the pro-version check; the log line is written on every platform, even
	/// when nothing is shown.
	/// </summary>
	public static void ShowInterstial(bool isForced = false)
	{
		Debug.Log("Ad Show Interstial");
		
		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if(! Controller.isProVersion || isForced) {
				HZInterstitialAd.Show();
				CacheInterstial();
			}
		}
	}

	/// <summary>
	/// Raises the same completion event as a finished video, with no ad involved.
	/// </summary>
	public static void GiveAward()
	{
		if(RewardedVideoSeenComplete != null) {
			RewardedVideoSeenComplete();
		}
	}

	/// <summary>
	/// Off mobile the result stays true. On mobile it is true only when this is not the pro version
	/// and the SDK reports an interstitial ready.
	/// </summary>
	public static bool IsInterstitialAvailable()
	{
		bool isAvailable = true;

		if (Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.Android) {
			if(!Controller.isProVersion && HZInterstitialAd.IsAvailable()) {
				isAvailable = true;
			} else {
				isAvailable = false;
			}
		}
		
		return isAvailable;
	}
	
	private static void OnCachedVungle()
	{
		Debug.Log ("Vungle Cached");
	}
	
	private static void OnViewedVungle(double timeWatched, double totalDuration)
	{
		Debug.Log ("On Viewed Vungle timeWatched= " + timeWatched + " duration= " + totalDuration);
	}
}
