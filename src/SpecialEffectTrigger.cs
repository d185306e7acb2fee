/*
 * Starts and stops a group of special effect enemies as the player enters and leaves this trigger
 * volume, and plays looping music meanwhile. Nothing happens unless specialEnemy is assigned; the
 * extra enemies get the same Init and Stop calls. The music AudioSource is created on the first
 * entry and reused afterwards.
 */
using UnityEngine;

public class SpecialEffectTrigger : MonoBehaviour // this script gets placed on the ground 
{
    public SpecialEffectEnemy specialEnemy;
    public SpecialEffectEnemy[] moreSpecialEnemies;
    public AudioClip clipToPlay;

    AudioSource musicSource;

    void Start()
    {
    }

    void OnTriggerEnter(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && specialEnemy)
        {
            specialEnemy.Init(other.gameObject.transform);

            for (int i = 0; i < moreSpecialEnemies.Length; ++i)
            {
                moreSpecialEnemies[i].Init(other.gameObject.transform);
            }

            CheckForAudio();
        }
    }

    void OnTriggerExit(Collider other)
    {
        if (other.gameObject.CompareTag("Player") && specialEnemy)
        {
            specialEnemy.Stop();

            for (int i = 0; i < moreSpecialEnemies.Length; ++i)
            {
                moreSpecialEnemies[i].Stop();
            }

            if (musicSource != null)
            {
                musicSource.Stop();
            }
        }
    }

    void CheckForAudio()
    {
        if (clipToPlay != null)
        {
            if (musicSource == null) musicSource = GetAudioSource(clipToPlay, Controller.GetMusicValue());
            musicSource.Play();
        }
    }

    AudioSource GetAudioSource(AudioClip clip, float volume = 0.75f)
    {
        // The source lives on the main camera, so it plays at the listener rather than at this
        // trigger, and it loops until the player exits.
        AudioSource source = Camera.main.gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.loop = true;
        source.volume = volume;
        return source;
    }
}
