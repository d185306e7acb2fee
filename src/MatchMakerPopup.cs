/*
 * Shows the matchmaking status popup. Show sets the message and hides the leave button and the
 * timer. StartTimer begins a 15-second countdown that Update ticks down and displays as
 * minutes:seconds; when it reaches zero, it stops and invokes onTimerEnd. The close button invokes
 * onCloseButtonPressed and then hides the popup, while the leave button asks PhotonMatchMaker to
 * leave the room and then hides it.
 */
using UnityEngine;
using UnityEngine.UI;

public class MatchMakerPopup : MonoBehaviour {
    //Delegates
    public System.Action onTimerEnd;
    public System.Action onCloseButtonPressed;

    //References
    public Text statusText;
    public Text timerText;
    public Button leaveButton;
    public Button closeButton;

    float time;
    const int timerMaxCount = 15;

	void Start () {
		
	}
	
	void Update () {
        // Whether the timer text is active doubles as the flag that says the countdown is running.
        if(timerText.gameObject.activeSelf)
        {
            // Uses unscaled time, so the countdown still advances when Time.timeScale is 0.
            time -= Time.unscaledDeltaTime;
            int minutes = (int)(time / 60);
            // For example, a time of 14.7 gives 0 minutes and 14 seconds, shown as "0:14".
            int seconds = (int)(time % 60);
            timerText.text = "Starting Game in " + minutes + ":" + seconds.ToString("00");

            //Timer ends
            if(time <= 0)
            {
                StopTimer();

                if(onTimerEnd != null)
                {
                    onTimerEnd();
                }
            }
        }
	}

    void OnDestroy()
    {
        CancelInvoke();
    }

    public void Show(string msg)
    {
        statusText.text = msg;
        gameObject.SetActive(true);
        ShowLeaveButton(false);
        timerText.gameObject.SetActive(false);
    }

    public void Hide()
    {
        // Deactivating the object stops Update, so a running countdown pauses without calling
        // onTimerEnd while the timer text stays active.
        gameObject.SetActive(false);
    }

    public bool IsVisible()
    {
        return gameObject.activeSelf;
    }

    public void ShowLeaveButton(bool show)
    {
        leaveButton.gameObject.SetActive(show);
    }

    public void ShowCloseButton(bool show)
    {
        closeButton.gameObject.SetActive(show);
    }

    public void StartTimer()
    {
        // Calling this while the timer runs keeps the current count rather than restarting it at
        // 15.
        if (!timerText.gameObject.activeSelf)
        {
            time = timerMaxCount;
            timerText.gameObject.SetActive(true);
        }
    }

    public void StopTimer()
    {
        timerText.gameObject.SetActive(false);
        time = 0;
    }

    public void OnLeavePressed()
    {
        PhotonMatchMaker.SharedInstance().LeaveRoom();
        Hide();
    }

    public void OnClosePressed()
    {
        if(onCloseButtonPressed != null)
        {
            onCloseButtonPressed();
        }

        Hide();
    }
}
