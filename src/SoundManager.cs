/*
 * Plays the game's music and sound effects through AudioSource components it adds to the main
 * camera's GameObject. Start builds one reusable source for each frequent effect at the stored SFX
 * volume. It also builds a looping background source at the music volume and starts the menu
 * music. Rarer clips go through PlayTempSource, which adds a fresh source and destroys it once the
 * clip's length has passed. The background methods swap the clip on that single background source.
 * ApplyVolume reapplies the SFX volume and raises AdjustVolume. BossAvatarData is a serializable
 * record holding a name, a boss type, an icon and an avatar.
 */
using UnityEngine;

[System.Serializable]
public class BossAvatarData {
	public string name;
	public Constants.EnemyBossType type;
	public Sprite icon;
	public Avatar avatar;
}

public class SoundManager : MonoBehaviour {

	/// <summary>
	/// These sources are assigned from outside, not created here. This class only sets their volume
	/// and mute state, and never plays or stops them.
	/// </summary>
	public AudioSource[] extraBackgroundSources;
	public AudioClip[] dayBackgroundClips;
	public AudioClip nightBackgroundClip;
	public AudioClip menuBackgroundClip;
	public AudioClip caveClip;
	public AudioClip battleStartClip;
	public AudioClip gameOverClip;
	public AudioClip bossClip;
	public AudioClip eatClip;
	public AudioClip lowEnergyClip;
	public AudioClip taskClip;
	public AudioClip levelUpClip;
	public AudioClip logTouchClip;
	public AudioClip drinkClip;
	public AudioClip bossAttackClip;
	public AudioClip mushroomClip;
	public AudioClip bossDefeatClip;
	public AudioClip clanBossDefeatClip;
	public AudioClip allBossesDefeatClip;
	public AudioClip allSuperBossesDefeatClip;
	public AudioClip invincibilityClip;
	public AudioClip gameWonClip;
	public AudioClip healthRechargeClip;
	/// <summary>
	/// Start reads element 0, so the array must not be empty. PlayCallSound later picks an element
	/// by a stored index.
	/// </summary>
	public AudioClip[] callClips;
	public AudioClip clanFoundClip;
	public AudioClip partCompleteClip;
	public AudioClip invasionClip;
	public AudioClip buttonClip;
	public AudioClip questClip;
	public AudioClip foodEatenClip;
	public AudioClip newQuestClip;
	public AudioClip newItemPurchaseClip;
	public AudioClip storyPart1CompleteClip;
	public AudioClip cubBornClip;
	public AudioClip ambushClip;
	public AudioClip cubPlayClip;
	public AudioClip otherMagicItemClip;
	public AudioClip bookClip;
	public AudioClip potionClip;
	public AudioClip nymphClip;
	public AudioClip craftButtonClip;
	public AudioClip gemFoundClip;
	public AudioClip chestClip;
	public AudioClip wizardClip;
	public AudioClip multiplayerWinClip;
	public AudioClip multiplayerLoseClip;
	public AudioClip upgradeClip;
	public AudioClip touchQuestionMarkClip;

	
	//Event
	public delegate void SoundDelegate(float volume);
	/// <summary>
	/// Raised only by ApplyVolume, with the SFX volume.
	/// </summary>
	public event SoundDelegate AdjustVolume;
	
	/// <summary>
	/// These sources are null until Start runs, so the Play methods that call them without a check
	/// throw if used earlier.
	/// </summary>
	private AudioSource eatSource;
	private AudioSource lowEnergySource;
	private AudioSource taskSource;
	private AudioSource backgroundSource;
	private AudioSource logTouchSource;
	private AudioSource drinkSource;
	private AudioSource bossAttackSource;
	private AudioSource mushroomSource;
	private AudioSource invincibilitySource;
	private AudioSource healthRechargeSource;
	private AudioSource callSource;
	private AudioSource clanFoundSource;
	/// <summary>
	/// Set only by PlayGameWonSound and cleared by StopWinSound.
	/// </summary>
	private AudioSource winSource;
	private AudioSource buttonSource;
	private AudioSource questSource;
	private AudioSource foodEatSource;
	private AudioSource newQuestSource;
	private AudioSource newItemPurchaseSource;
	
	/// <summary>
	/// Defaults to false, so PlayGameBackgroundSound picks the night clip until SetIsDayTime(true)
	/// is called.
	/// </summary>
	private bool isDay;
	
	// Use this for initialization
	void Start () {
		
		float musicValue = Controller.GetMusicValue();
		float sfxValue = Controller.GetSFXValue();

		//Sound FX
		eatSource = GetAudioSource(eatClip, sfxValue);
		lowEnergySource = GetAudioSource(lowEnergyClip, sfxValue);
		taskSource = GetAudioSource(taskClip, sfxValue);
		logTouchSource = GetAudioSource(logTouchClip, sfxValue);
		drinkSource = GetAudioSource(drinkClip, sfxValue);
		// The drink sound keeps looping until StopDrinkSound is called.
		drinkSource.loop = true;
		
		//background
		backgroundSource = GetAudioSource(menuBackgroundClip, musicValue);
		backgroundSource.Stop();
		backgroundSource.loop = true;
		
		//boss attack
		bossAttackSource = GetAudioSource(bossAttackClip, sfxValue);
		mushroomSource = GetAudioSource(mushroomClip, sfxValue);
		
		//invincibility
		invincibilitySource = GetAudioSource(invincibilityClip, sfxValue);

		//health recharge
		healthRechargeSource = GetAudioSource(healthRechargeClip, sfxValue);

		//call
		callSource = GetAudioSource(callClips[0], sfxValue);

		//clan found
		clanFoundSource = GetAudioSource(clanFoundClip, sfxValue);
		
		//button click
		buttonSource = GetAudioSource(buttonClip, sfxValue);

		//quest done
		questSource = GetAudioSource(questClip, sfxValue);
		
		//food eat
		foodEatSource = GetAudioSource(foodEatenClip, sfxValue);
		
		//new quest
		newQuestSource = GetAudioSource(newQuestClip, sfxValue);
		
		//new item purchase
		newItemPurchaseSource = GetAudioSource(newItemPurchaseClip, sfxValue);
		
		//Extra backgrounds
		for(int i = 0; i <extraBackgroundSources.Length; i++) {
			AudioSource soundSource = extraBackgroundSources[i];
			soundSource.volume = musicValue;
		}

		// This runs last because it needs backgroundSource to exist.
		PlayMenuBackgroundSound();
	}
	
	void OnDestroy() {
		// Dropping any pending StopWinSound timer and then stopping the loop directly removes the
		// win source before teardown.
		CancelInvoke();

		StopWinSound();
	}
	
	/// <summary>
	/// Each call adds its own source, so the same clip can overlap with itself. The source reads
	/// the SFX volume at call time, so a later ApplyVolume does not reach it. Destroy removes only
	/// the component, after clip.length seconds.
	/// </summary>
	private void PlayTempSource(AudioClip clip) {
		AudioSource source = GetAudioSource(clip, Controller.GetSFXValue());
		source.Play();
		Destroy(source, source.clip.length);
	}
	
	/// <summary>
	/// Nothing here schedules an end for the loop, so the caller must stop and destroy the returned
	/// source.
	/// </summary>
	private AudioSource PlayWinTempSource(AudioClip clip) {
		AudioSource source = GetAudioSource(clip, Controller.GetSFXValue());
		source.Play();
		source.loop = true;
		return source;
	}

	/// <summary>
	/// Every source is added to Camera.main's GameObject. The 0.75 default applies only when no
	/// volume is given, and every call in this class passes one.
	/// </summary>
	private AudioSource GetAudioSource(AudioClip clip, float volume = 0.75f) {
		AudioSource audioSource = Camera.main.gameObject.AddComponent<AudioSource>();
		audioSource.clip = clip;
		audioSource.playOnAwake = false;
		audioSource.rolloffMode = AudioRolloffMode.Linear;
		audioSource.loop = false;
		audioSource.volume = volume;

		return audioSource;
	}
	
	public void SetIsDayTime(bool isDay) {
		this.isDay = isDay;
	}
	
	public void PlayGameBackgroundSound() {
		AudioClip clip = null;

		if (isDay) {
			// With 3 day clips and a stored index of 2, clip 2 plays and index 0 is stored for the
			// next call. A stored index outside the array throws.
			int backgroundMusicIndex = Controller.GetBackgroundMusicIndex();
			clip = dayBackgroundClips[backgroundMusicIndex];

			//Cycle music
			backgroundMusicIndex++;
			if(backgroundMusicIndex >= dayBackgroundClips.Length) {
				backgroundMusicIndex = 0;
			}
			Controller.SetBackgroundMusicIndex(backgroundMusicIndex);

		} else {
			clip = nightBackgroundClip;
		}
		
		if (backgroundSource.isPlaying) {
			backgroundSource.Stop();
		}
		
		// Assing the corresponding background audioclip
		backgroundSource.clip = clip;
		
		backgroundSource.Play();
	}
	
	public void PlayMenuBackgroundSound() {
		if (backgroundSource.isPlaying) {
			backgroundSource.Stop();
		}
		
		// Assing the corresponding background audioclip
		backgroundSource.clip = menuBackgroundClip;
		
		backgroundSource.Play();
	}
	
	public void PlayBattleStartSound() {
		PlayTempSource(battleStartClip);
	}
	
	public void PlayGameOverSound() {
		PlayTempSource(gameOverClip);
	}
	
	public void PlayBossSound() {
		PlayTempSource(bossClip);
	}
	
	public void PlayEatSound() {
		eatSource.Play();
	}
	
	public void PlayLowEnergySound() {
		lowEnergySource.Play();
	}
	
	public void PlayLevelUpSound() {
		PlayTempSource(levelUpClip);
	}
	
	/// <summary>
	/// A clip given here stays on taskSource, so later calls without a clip replay it.
	/// </summary>
	public void PlayTaskSound(AudioClip clip = null) {
		if(clip != null) {
			taskSource.clip = clip;
		}
		taskSource.Play();
	}
	
	/// <summary>
	/// This affects only music sources, not effects.
	/// </summary>
	public void MuteBackgroundSource(bool mute) {
		backgroundSource.mute = mute;
		for(int i = 0; i < extraBackgroundSources.Length; i++) {
			extraBackgroundSources[i].mute = mute;
		}
	}
	
	public void PlayCaveSound() {
		if (backgroundSource.isPlaying) {
			backgroundSource.Stop();
		}
		
		// Assing the corresponding background audioclip
		backgroundSource.clip = caveClip;
		
		backgroundSource.Play();
	}
	
	/// <summary>
	/// Each call advances the stored day-music index when it is daytime.
	/// </summary>
	public void PlayNormalBackgroundSound() {
		PlayGameBackgroundSound();
	}
	
	public void PlayLogTouchSound() {
		logTouchSource.Play();
	}
	
	public void PlayDrinkSound() {
		drinkSource.Play();
	}
	
	public void StopDrinkSound() {
		// The Unity null test makes this a no-op once the source has been destroyed, for example
		// during teardown.
		if(drinkSource) {
			drinkSource.Stop();
		}
	}
	
	public void PlayBossAttackSound() {
		bossAttackSource.Play();
	}
	
	public void PlayMushroomSound() {
		mushroomSource.Play();
	}
	
	/// <summary>
	/// This sets only music volume, and the effect sources keep theirs.
	/// </summary>
	public void AdjustBackgroundVolume(float volume) {
		if(backgroundSource) {
			backgroundSource.volume = volume;
		}
		for(int i = 0; i <extraBackgroundSources.Length; i++) {
			AudioSource soundSource = extraBackgroundSources[i];
			soundSource.volume = volume;
		}
	}
	
	public void PlayBossDefeatSound() {
		PlayTempSource(bossDefeatClip);
	}
	
	public void PlayClanBossDefeatSound() {
		PlayTempSource(clanBossDefeatClip);
	}
	
	public void PlayAllClanBossesDefeatSound() {
		PlayTempSource(allBossesDefeatClip);
	}
	
	public void PlayAllBossesDefeatSound() {
		PlayTempSource(allBossesDefeatClip);
	}
	
	public void PlayAllSuperBossesDefeatSound() {
		PlayTempSource(allSuperBossesDefeatClip);
	}
	
	public void PlayCustomSound(AudioClip clip) {
		PlayTempSource(clip);
	}
	
	public void PlayGameWonSound() {
		// An earlier loop and its timer are stopped first. The loop is stopped after three clip
		// lengths.
		CancelInvoke("StopWinSound");
		StopWinSound();
		// For a 2 s clip, the loop repeats until it is stopped at 6 s.
		winSource = PlayWinTempSource(gameWonClip);

		float duration = gameWonClip.length;
		Invoke("StopWinSound", duration * 3);
	}

	void StopWinSound() {
		// Clearing the field makes repeated calls no-ops.
		if(winSource != null) {
			winSource.Stop();
			Destroy(winSource);
			winSource = null;
		}
	}
	
	public void PlayInvincibilitySound() {
		invincibilitySource.Play();
	}
	
	public void PlayHealthRechargeSound() {
		if(healthRechargeSource) {
			healthRechargeSource.Play();
		}
	}
	
	public void PlayCallSound() {
		// The stored index must be within callClips.
		callSource.clip = callClips[Controller.GetCallSoundIndex()];
		callSource.Play();
	}
	
	public void PlayClanFoundSound() {
		clanFoundSource.Play();
	}
	
	public void PlayPartCompleteSound() {
		PlayTempSource(partCompleteClip);
	}
	
	public void PlayInvasionSound() {
		PlayTempSource(invasionClip);
	}
	
	public void PlayButtonClickSound() {
		if(buttonSource) {
			buttonSource.Play();
		}
	}

	public void PlayQuestSound() {
		questSource.Play();
	}
	
	public void PlayFoodEatenSound() {
		foodEatSource.Play();
	}
	
	public void PlayNewQuestSound() {
		newQuestSource.Play();
	}
	
	public void PlayNewItemPurchaseSound() {
		newItemPurchaseSource.Play();
	}
	
	public void PlayStoryPart1CompleteSound() {
		PlayTempSource(storyPart1CompleteClip);
	}
	
	public void PlayCubBornSound() {
		PlayTempSource(cubBornClip);
	}
	
	public void PlayAmbushSound() {
		PlayTempSource(ambushClip);
	}
	
	public void PlayCubPlaySound() {
		PlayTempSource(cubPlayClip);
	}
	
	public void PlayOtherMagicItemSound() {
		PlayTempSource(otherMagicItemClip);
	}
	
	public void PlayBookSound() {
		PlayTempSource(bookClip);
	}
	
	public void PlayPotionSound() {
		PlayTempSource(potionClip);
	}

	public void PlayChestSound() {
		PlayTempSource(chestClip);
	}
	
	public void PlayNymphSound() {
		PlayTempSource(nymphClip);
	}
	
	public void PlayCraftSound() {
		PlayTempSource(craftButtonClip);
	}
	
	public void PlayGemFoundSound() {
		PlayTempSource(gemFoundClip);
	}
	
	public void PlayWizardSound() {
		PlayTempSource(wizardClip);
	}
	
	public void PlayMultiplayerGameOverSound(bool hasWon) {
		if(hasWon) {
			PlayTempSource(multiplayerWinClip);
		} else {
			PlayTempSource(multiplayerLoseClip);
		}
	}

	public void PlayUpgradeSound() {
		PlayTempSource(upgradeClip);
	}

	public void PlayTouchQuestionMarkSound() {
		PlayTempSource(touchQuestionMarkClip);
	}
	
	/// <summary>
	/// Only effect sources are updated. The background, extra, temporary and win sources keep their
	/// volumes. The event fires before the cached sources change.
	/// </summary>
	public void ApplyVolume() {
		float volume = Controller.GetSFXValue();

		if (AdjustVolume != null)
			AdjustVolume(volume);
		
		eatSource.volume = volume;
		lowEnergySource.volume = volume;
		taskSource.volume = volume;
		logTouchSource.volume = volume;
		drinkSource.volume = volume;
		bossAttackSource.volume = volume;
		mushroomSource.volume = volume;
		invincibilitySource.volume = volume;
		healthRechargeSource.volume = volume;
		callSource.volume = volume;
		clanFoundSource.volume = volume;
		buttonSource.volume = volume;
		questSource.volume = volume;
		foodEatSource.volume = volume;
		newQuestSource.volume = volume;
		newItemPurchaseSource.volume = volume;
	}
}
