/*
 * Makes a bonfire that a player claims by touching it. It starts unlit with a minimap marker. The
 * first TouchBoneFire lights it, plays a start sound followed by a looping 3D sound, removes the
 * marker, and shows a two-second cut-scene shot when a cut-scene camera exists. After that it
 * unlocks the spawn point numbered spawnPointNumber. isTouched makes later touches do nothing, and
 * the loop's volume follows the sound manager's AdjustVolume event.
 */
using UnityEngine;

public class Bonfire : MonoBehaviour 
{
	public int spawnPointNumber;
	public GameObject fireObj;
	public AudioClip bonFireStartClip;
	public AudioClip bonFireLoopClip;
	public GameObject miniMapGraphicPrefab;
	public Sprite miniMapIcon;
	Camera cutSceneCamera;
	bl_MiniMapItem mapItem;
	AudioSource loopSource;
	bool isTouched;

	private void Start () 
	{                                                                               
		fireObj.SetActive (false);
		CreateMiniMapItem ();
	}

	private void DestroyMiniMapItem ()
	{
		if (mapItem != null) {
			mapItem.DestroyItem (true);
			GameObject.DestroyObject (mapItem);
		}
	}

	private void CreateMiniMapItem ()
	{
		// The marker is made only when both prefab and icon are set; otherwise mapItem stays null
		// and DestroyMiniMapItem skips it.
		if (miniMapGraphicPrefab != null && miniMapIcon != null) {
			mapItem = gameObject.AddComponent<bl_MiniMapItem> ();
			mapItem.GraphicPrefab = miniMapGraphicPrefab;
			mapItem.Icon = miniMapIcon;
			mapItem.Size = 15.0F;
			mapItem.OffScreen = false;
			mapItem.isInteractable = false;
			mapItem.BorderOffScreen = 0.01f;
			mapItem.OffScreenSize = 10;
			mapItem.m_Effect = ItemEffect.None;
		}
	}

	private void CompleteQuest ()
	{
		if (cutSceneCamera) {
			cutSceneCamera.gameObject.SetActive (false);
		}
		// Runs after the cut-scene shot, or at once when there is no cut-scene camera, so the
		// unlock always follows the touch.
		Controller.UnlockSpawnPoint (spawnPointNumber);
	}

	private void PlayLoopingSound ()
	{
		loopSource = GetAudioSource (bonFireLoopClip, true, true);
		loopSource.Play ();
		GameController.SharedController ().soundManager.AdjustVolume += AdjustVolume;
	}

	private void AdjustVolume (float volume)
	{
		if (loopSource) {
			loopSource.volume = volume;
		}
	}

	/// <summary>
	/// Each call adds a new AudioSource at the current SFX volume, fading linearly to silence at 50
	/// units when made 3D.
	/// </summary>
	private AudioSource GetAudioSource (AudioClip clip, bool isLoop, bool is3D)
	{
		AudioSource source = gameObject.AddComponent<AudioSource> ();
		source.clip = clip;
		source.volume = Controller.GetSFXValue ();
		source.loop = isLoop;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.maxDistance = 50f;
		source.playOnAwake = false;
		if (is3D) {
			source.spatialBlend = 1f;
		}

		return source;
	}

	public void TouchBoneFire ()
	{
		if (!isTouched) {
			isTouched = true;
			GameController.SharedController().ShowAchNotification ("Territory Claimed!", 20);
			cutSceneCamera = GameController.SharedController().cutSceneCamera;

			fireObj.SetActive (true); 

			AudioSource startSource = GetAudioSource (bonFireStartClip, false, false);
			startSource.Play ();
			// The start clip is removed and the loop begins when the clip's length has passed, so
			// the two play back to back.
			Destroy (startSource, startSource.clip.length);
			Invoke ("PlayLoopingSound", startSource.clip.length);

			DestroyMiniMapItem ();

			if (cutSceneCamera) {
				cutSceneCamera.gameObject.SetActive (true);
				// Vector3.forward plus (0, 4, 1) is local (0, 4, 2), so the camera sits 4 units up
				// and 2 in front of the bonfire, looking at it.
				cutSceneCamera.transform.position = transform.TransformPoint (Vector3.forward + new Vector3 (0f, 4f, 1f));
				cutSceneCamera.transform.LookAt (transform);
				Invoke ("CompleteQuest", 2f);
			} else {
				CompleteQuest ();
			}
		}
	}
}
