/*
 * Reports app activation to the Facebook SDK on Awake and on each resume, first running FB.Init
 * with activation as its callback when the SDK is not yet initialized.
 */
using Facebook.Unity;
using UnityEngine;

public class FBTracker : MonoBehaviour
{
    void Awake()
    {
        if (FB.IsInitialized)
        {
            FB.ActivateApp();
        }
        else
        {
            //Handle FB.Init
            FB.Init(() =>
            {
                FB.ActivateApp();
            });
        }

        // Kept across scene loads so that resumes are still reported after a scene change.
        DontDestroyOnLoad(gameObject);
    }

    private void OnApplicationPause(bool pauseStatus)
    {
        if (!pauseStatus)
        {
            // app resume
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                //Handle FB.Init
                FB.Init(() =>
                {
                    FB.ActivateApp();
                });
            }
        }
    }
}
