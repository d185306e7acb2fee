/*
 * Turns an enemy toward a target and fires a projectile effect at it on a repeating timer. Init
 * stores the target and repeats PerformSpecialEffect every specialEffectRepeatInterval seconds,
 * but only when the enemy is idle; without a PlayerModel, each attack schedules the release and
 * the return to idle as fractions of animDuration, otherwise PlayerModel's onThrow event releases
 * the effect. Stop undoes this.
 */
using UnityEngine;

public class SpecialEffectEnemy : MonoBehaviour // this script gets placed on the enemy that must shoot at the player
    {
    public float specialEffectRepeatInterval = 2f; // how often the enemy performs the action
    public float releaseEffectMultiplier = .5f; // when does the enemy release the effect in the animation
    public float goToIdleMultiplier = .75f; // when do we stop with the attac animation

    public Transform specialEffectOriginator; // transform at which the effect originates - ex: mouth
    public GameObject specialEffect;
    public float animDuration; // estimated duration of the animation
    public AudioClip specialEffectClip;

    Transform targetTransform;
    Transform myTransform;

    AudioSource specialEffectSource;

    PlayerModel playerModel;

    void Start()
    {
        if (specialEffectClip != null && specialEffectSource == null)
        {
            // Volume comes from the stored SFX setting; without a clip specialEffectSource stays
            // null, which ReleaseEffect checks.
            specialEffectSource = GetAudioSource(specialEffectClip, Controller.GetSFXValue());
        }
    }

    void Update()
    {
        if (targetTransform != null)
        {
            Quaternion rotation = Quaternion.LookRotation(targetTransform.transform.position - myTransform.position);
            // Keeps only the yaw of the look rotation so the enemy turns in place without tilting.
            rotation.eulerAngles = new Vector3(myTransform.eulerAngles.x, rotation.eulerAngles.y, myTransform.eulerAngles.z);
            myTransform.rotation = Quaternion.Slerp(myTransform.rotation, rotation, Time.deltaTime * 25);
        }
    }

    AudioSource GetAudioSource(AudioClip clip, float volume = 0.75f)
    {
        AudioSource source = gameObject.AddComponent<AudioSource>();
        source.clip = clip;
        source.playOnAwake = false;
        source.rolloffMode = AudioRolloffMode.Linear;
        source.loop = false;
        source.volume = volume;
        return source;
    }

    void PerformSpecialEffect()
    {
        GetComponent<Enemy>().PlayAttackAnim();

        if (playerModel == null)
        {
            // With animDuration 2 and the default multipliers, the effect leaves at 1 s and idle
            // resumes at 1.5 s.
            Invoke("ReleaseEffect", animDuration * releaseEffectMultiplier);
            Invoke("GoToIdle", animDuration * goToIdleMultiplier);
        }
    }

    void GoToIdle()
    {
        GetComponent<Enemy>().PlayIdleAnim();
    }

    void ReleaseEffect()
    {
        if (targetTransform)
        {
            var effect = Instantiate(specialEffect);
            effect.transform.localScale = Vector3.one;
            effect.transform.position = specialEffectOriginator.position;
            effect.transform.LookAt(targetTransform);
            // The effect flies to the player's effectHitTarget rather than to the target transform
            // it was aimed at.
            effect.GetComponent<EffectSettings>().Target = targetTransform.GetComponent<KTPlayer>().effectHitTarget;

            if (specialEffectSource != null){
                specialEffectSource.Play();
            }
        }
    }

    void OnThrow()
    {
        ReleaseEffect();
        Invoke("GoToIdle", animDuration * goToIdleMultiplier);
    }

    public void Init(Transform target) // achtung: this needs to be called explicitly
    {
        // An inactive enemy ignores Init, so it does not start attacking during this trigger
        // visit.
        if (gameObject.activeSelf == false) return;
        
        if (GetComponentInChildren<PlayerModel>())
        {
            playerModel = GetComponentInChildren<PlayerModel>();
            playerModel.onThrow += OnThrow;
        }

        // A non-idle enemy gets no target and no repeating attack, though the onThrow subscription
        // above still happens.
        if (GetComponent<Enemy>().IsIdle())
        {
            if (myTransform == null)
            {
                myTransform = transform;
            }
            targetTransform = target;
            InvokeRepeating("PerformSpecialEffect", specialEffectRepeatInterval, specialEffectRepeatInterval);
        }
    }

    public void Stop()
    {
        if (playerModel != null)
        {
			playerModel.onThrow -= OnThrow;
        }

        // Cancels the repeating attack and any pending release or idle call before forcing idle.
        CancelInvoke();
        GoToIdle();
        targetTransform = null;
    }
}
