/*
 * Test player that steps through CutsceneManager.Cutscenes by index and plays the selected entry
 * through the manager's id lookup. Start wires the buttons, and Update refreshes the status and
 * locks navigation while CurrentCutscene is set. Play subscribes to OnCutsceneEnded for one run;
 * the handler removes itself and, when continuous playback is on, advances to the next entry and
 * plays it.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Simplistic CD player for the cutscenes, not meant to be used in a game
/// </summary>
public class CutscenePlayer : MonoBehaviour {

    public CutsceneManager CutsceneManager;
    public CutsceneManager.CutsceneIDs StartingCutscene;

    public Toggle ContinuousPlayback;

    public Button PlayButton;
    public Button StopButton;
    public Button NextButton;
    public Button PrevButton;

    public Text CutsceneLabel;
    public Text CutsceneStatus;

    private int _currentCutsceneIndex;


    void Start()
    {
        // turn off sleep
        Screen.sleepTimeout = SleepTimeout.NeverSleep;

        // find starting track
        _currentCutsceneIndex = Array.FindIndex(CutsceneManager.Cutscenes, cutscene => cutscene.Id == StartingCutscene);

        UpdateLabel();

        PlayButton.onClick.AddListener(Play);
        StopButton.onClick.AddListener(Stop);
        NextButton.onClick.AddListener(Next);
        PrevButton.onClick.AddListener(Prev);
    }

    void Play()
    {
        var cutscene = CutsceneManager.Cutscenes[_currentCutsceneIndex];

        CutsceneManager.OnCutsceneEnded += CutsceneManagerOnOnCutsceneEnded;

        // Plays with no parent and no end callback; the end is observed through the event instead.
        CutsceneManager.PlayCutscene(cutscene.Id, null, null, false);
    }

    void CutsceneManagerOnOnCutsceneEnded(CinemaDirector.Cutscene cutscene)
    {
        // Unsubscribing keeps each Play to a single end notification.
        CutsceneManager.OnCutsceneEnded -= CutsceneManagerOnOnCutsceneEnded;

        if (ContinuousPlayback.isOn)
        {
            StartCoroutine(PlayNextTrack());
        }
    }

    void UpdateState()
    {
        var cs = CutsceneManager.CurrentCutscene;

        bool isPlaying = cs != null;

        // The status reads, for example, "Playing 1.5s of 4.0s".
        CutsceneStatus.text = isPlaying ? string.Format("Playing {0:F1}s of {1:F1}s", cs.RunningTime, cs.Duration) : "Stopped";
        PlayButton.interactable = !isPlaying;
        StopButton.interactable = isPlaying;
        PrevButton.interactable = !isPlaying;
        NextButton.interactable = !isPlaying;
    }

    protected void Update()
    {
        UpdateState();
    }

    IEnumerator PlayNextTrack()
    {
        // delay next track slightly
        yield return new WaitForSeconds(.5f);

        Next();

        // check if next track loaded
        if (_currentCutsceneIndex != 0)
        {
            // Plays only when Next did not wrap back to index 0, so continuous playback stops
            // after the last entry.
            Play();
        }
    }

    void Stop()
    {
        // Removed before skipping, so that if the skip ends the cutscene, the end event does not
        // chain into the next track.
        CutsceneManager.OnCutsceneEnded -= CutsceneManagerOnOnCutsceneEnded;
        CutsceneManager.SkipCutscene();
    }

    void Next()
    {
        // Wraps forward: with 3 entries, index 2 becomes 3 % 3 = 0.
        _currentCutsceneIndex = (_currentCutsceneIndex += 1) % CutsceneManager.Cutscenes.Length;
        UpdateLabel();
    }

    void Prev()
    {
        // Wraps backward: index 0 becomes -1, which is replaced by Length - 1.
        _currentCutsceneIndex = (_currentCutsceneIndex -= 1) < 0 ? (CutsceneManager.Cutscenes.Length - 1) : _currentCutsceneIndex;
        UpdateLabel();
    }

    void UpdateLabel()
    {
        var cutscene = CutsceneManager.Cutscenes[_currentCutsceneIndex];

        CutsceneLabel.text = string.Format("{2}/{3} {0} - {1}", cutscene.Id, cutscene.Cutscene.gameObject.name, _currentCutsceneIndex + 1, CutsceneManager.Cutscenes.Length);
    }
}
