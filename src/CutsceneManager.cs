using CinemaDirector;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Default cutscene player script
/// 
/// Each cutscene is stored in a binding with a custom ID, those ID can be used in scripts to play the cutscene.
/// </summary>
public class CutsceneManager : MonoBehaviour {

    // enum of all cutscenes
	// add or remove cutscenes from here to use the enum in your scripts
    public enum CutsceneIDs {
        /// <summary>
        /// Later values are implicit, so inserting or removing an entry shifts every value after
        /// it, and serialized Id fields then point at different cutscenes.
        /// </summary>
        Default = 0,
		CS1a,
		CS2a,
		CS3,
		CS3b,
        CS4a,
        CS4b,
        CS4c,
		CS5,
		CS6a,
		CS6b,
		CS7a,
		CS7b,
		CS8,
        CS9,
        CS10,
        CS11,
        CS12,
        CS13,
        CS14,
        CS15,
	} ;
	
    [Serializable]
    public class CutsceneBinding
    {
        public Cutscene Cutscene;
        public CutsceneIDs Id;
    }

    [Serializable]
    public class CutSceneSequence
    {
        public int storyNumber; 
        public Cutscene[] cutScenes;

    }

    public GameObject CutsceneOverlay;

    public GameObject blackPanel;

    // all cutscenes configured
    public CutsceneBinding[] Cutscenes;

    public CutSceneSequence[] sequences;

    private Action currentEndCallback;

    public Cutscene CurrentCutscene { get; private set; }

    public delegate void CutsceneStateChanged(Cutscene cutscene);

    public event CutsceneStateChanged OnCutsceneStarted;
    public event CutsceneStateChanged OnCutsceneEnded;


    private Cutscene[] currentlyPlayingCutScenes;


    void Start()
    {
        // check if this scene comes with an embedded cutscene (for testing purpose)
        if (FindObjectOfType<Cutscene>())
        {
            blackPanel.SetActive(false);
            FindObjectOfType<Cutscene>().Play();
            return;
        } else
        {
            // switch cutscene by reference to the game controller
            Cutscene[] cutScenes = new Cutscene[0];
            int storyNumber = Controller.cutSceneStoryNumber;
            // No break, so when several sequences share a story number the last one wins. With no
            // match the array stays empty and the game scene loads directly.
            for(int i=0; i<sequences.Length; i++)
            {
                if(sequences[i].storyNumber == storyNumber)
                {
                    cutScenes = sequences[i].cutScenes;
                }
            }

            if(cutScenes.Length > 0)
            {
                blackPanel.SetActive(false);
                currentlyPlayingCutScenes = cutScenes;
                PlayCutScene(0);
            }
            else
            {
                blackPanel.SetActive(true);
                SceneManager.LoadScene("GamePlayScene");
            }
            
        }
    }

    void PlayCutScene(int index)
    {
        Cutscene cutscene = currentlyPlayingCutScenes[index];
        Cutscene instance = Instantiate(cutscene);
        instance.Play();
        // The instance carries its own position so CompleteCutScene knows which entry to advance
        // from.
        instance.cutSceneIndex = index; // keep track of the index of the cut scene in the list
        instance.OnCutSceneComplete += CompleteCutScene;
    }

    void CompleteCutScene(int index, Cutscene cutcene)
    {
        // Unsubscribed so a finished instance cannot advance the sequence twice.
        cutcene.OnCutSceneComplete -= CompleteCutScene;

        // Example: finishing index 2 of 3 gives 3, which is past the end, so the game scene loads.
        index++;
        if (index < currentlyPlayingCutScenes.Length)
        {
            PlayCutScene(index);
        }
        else
        {
            blackPanel.SetActive(true);
            SceneManager.LoadScene("GamePlayScene");

        }
    }

    // play a cutscene by id, where de different id's are stored in a lookup table
    public Cutscene PlayCutscene(CutsceneIDs cutsceneId, Transform parent, Action endCallback, bool detach = false)
    {
        // Returns the first binding on duplicate Ids, or null if none matches.
        CutsceneBinding binding = Array.Find(Cutscenes, match => match.Id == cutsceneId);
        if (binding != null)
        {
            var cutscene = binding.Cutscene.GetComponent<Cutscene>();
            return PlayCutscene(cutscene, parent, endCallback, detach);
        }

        Debug.Log("CutsceneManager > cutscene " + cutsceneId + " not found");

        // Stop runs before StartCoroutine because it stops all coroutines. Callers still get their
        // callback, one fixed update later, even when the id is missing.
        StopCurrentCutscene();
        StartCoroutine(InvokeCallbackLater(endCallback));

        return null;
    }

    public Cutscene PlayCutscene(Cutscene cutscene, Transform parent, Action endCallback, bool detach = false)
    {
        // Must precede StartCoroutine, or the new playback would be stopped at once.
        StopCurrentCutscene();
        StartCoroutine(PlayCutsceneOnce(cutscene, parent, endCallback, detach));
        return cutscene;
    }

    IEnumerator InvokeCallbackLater(Action endCallback)
    {
        yield return new WaitForFixedUpdate();
        if (endCallback != null)
        {
            endCallback();
        }
    }


    // stop the currently playing cutscene
    public void StopCurrentCutscene()
    {
        // Stops any pending playback or delayed callback; a stopped cutscene's end callback and
        // OnCutsceneEnded never fire.
        StopAllCoroutines();

        if (CurrentCutscene != null)
        {
            if (CutsceneOverlay != null) CutsceneOverlay.gameObject.SetActive(false);
            Destroy(CurrentCutscene.gameObject);
            CurrentCutscene = null;
        }
    }

    IEnumerator PlayCutsceneOnce(Cutscene cutscenePrefab, Transform parent, Action endCallback, bool detach)
    {
        Debug.Log("CutsceneManager > playing cutscene " + cutscenePrefab);

        currentEndCallback = endCallback;

        // instantiate the cutscene 
        var cutsceneGo = Instantiate(cutscenePrefab.gameObject);

        // update the transform of the cutscene root
        if (parent != null)
        {
            cutsceneGo.transform.parent = parent;
            // The prefab's world pose becomes the local offset under parent.
            cutsceneGo.transform.localPosition = cutscenePrefab.transform.position;
            cutsceneGo.transform.localRotation = cutscenePrefab.transform.rotation;

            // Unparenting keeps the world pose computed under parent.
            if (detach) { cutsceneGo.transform.parent = null; }
        }

        CurrentCutscene = cutsceneGo.GetComponent<Cutscene>();


        // render the cutscene overlay, if any
        if (CutsceneOverlay != null)
        {
            CutsceneOverlay.gameObject.SetActive(true);
        }

        if (OnCutsceneStarted != null)
        {
            OnCutsceneStarted(CurrentCutscene);
        }

        yield return new WaitForFixedUpdate();

        // play back the cutscene
        CurrentCutscene.RunningTime = 0.0f;
        CurrentCutscene.Play();

        // Waits indefinitely if the cutscene never reaches Playing.
        while (CurrentCutscene.State != Cutscene.CutsceneState.Playing)
        {
            yield return new WaitForSeconds(0.1f);
        }

        // wait for the playback to end
        while (CurrentCutscene.RunningTime < CurrentCutscene.Duration && CurrentCutscene.State == Cutscene.CutsceneState.Playing)
        {
            yield return new WaitForSeconds(0.1f);
        }

        Debug.Log("CutsceneManager > playback complete");

        EndCutscene();
    }

    void EndCutscene()
    {
        // hide the overlay
        if (CutsceneOverlay != null)
        {
            CutsceneOverlay.gameObject.SetActive(false);
        }

        // end callback
        if (OnCutsceneEnded != null)
        {
            OnCutsceneEnded(CurrentCutscene);
        }

        Destroy(CurrentCutscene.gameObject);

        CurrentCutscene = null;

        // This runs inside PlayCutsceneOnce, so it also stops that coroutine. It comes before the
        // callback so a callback that starts another cutscene is not stopped.
        StopAllCoroutines();

        // end callback, if any
        if (currentEndCallback != null)
        {
            currentEndCallback();
        }
    }

    public void SkipCutscene()
    {
        // No-op when nothing is playing.
        if (CurrentCutscene == null) { return; }
        CurrentCutscene.Skip();
    }
}
