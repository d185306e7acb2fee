/*
 * Opens the platform share UI with a message and optional image bytes, and reports completion
 * through SharingCompleteCallback. The first instance to run Awake is the one SharedController
 * returns. On iOS, ShowView calls a natively linked function. On Android, it writes the bytes to a
 * file and passes a file URI to a Java class. In both cases the GameObject name is passed along,
 * and the native side reports the result by calling SharingComplete with a string. Other platforms
 * do nothing.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using System.IO;

public class ShareController : MonoBehaviour {
	
	/// <summary>
	/// "__Internal" binds to a function statically linked into the iOS player. The GameObject name
	/// appears twice in the signature.
	/// </summary>
	[DllImport("__Internal")]
		private static extern void showShareView(string gameobjectName, string message, byte[] bytes,
		                                         int width, int height, string gameObjectName);

	public Action<bool> SharingCompleteCallback;

	private static ShareController sharedInstance;

	void Awake(){
		// Later instances do not replace the first one, so SharedController keeps returning it.
		if( sharedInstance == null){
			sharedInstance = this;
		}
	}
	
	// Use this for initialization
	void Start () { 
	}

	/// <summary>
	/// Only the exact string "true" reports success, and any other value reports false.
	/// </summary>
	void SharingComplete(string sharingDone) {
		if(sharingDone.Equals("true")) {
			if(SharingCompleteCallback != null) {
				SharingCompleteCallback(true);
			}
		} else {
			if(SharingCompleteCallback != null) {
				SharingCompleteCallback(false);
			}
		}
	}

	public static ShareController SharedController() {
		return sharedInstance;
	}
	
	/// <summary>
	/// Width and height reach only the iOS call, and the Android branch ignores them.
	/// </summary>
	public void ShowView(string message, byte[] bytes = null, int width = 0, int height = 0) {

		if(Application.platform == RuntimePlatform.IPhonePlayer) {
			showShareView(gameObject.name, message, bytes, width, height, gameObject.name);
		} else if(Application.platform == RuntimePlatform.Android) {
			
			// Localized path to image
			string imagePath = Path.Combine(Application.persistentDataPath, "sharingImage.png");
			
			//Create the file
			if(!File.Exists(imagePath))
			{
				FileStream dest = File.Create(imagePath);
				dest.Dispose();
			}
			
			//Write texture to this path (empty when only a message is shared)
			File.WriteAllBytes( imagePath , bytes ?? new byte[0]);

			AndroidJavaClass uriClass = new AndroidJavaClass("android.net.Uri");
			AndroidJavaObject mImageUriObject = uriClass.CallStatic<AndroidJavaObject>("parse", "file://" + imagePath);


			using (AndroidJavaClass javaClass = new AndroidJavaClass("com.ralvorix.sharelib.ShareController"))
			{
				AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
				AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity");

				javaClass.CallStatic("Share", message,	mImageUriObject,
				                     jo,
				                     gameObject.name,
				                     imagePath);
				// The Java references are disposed after Share returns.
				jo.Dispose();
				jc.Dispose();
			}
			mImageUriObject.Dispose();
			uriClass.Dispose();
		}
	}
}
