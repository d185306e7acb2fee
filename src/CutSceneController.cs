/*
 * Plays the cut scene for the story number stored in Controller, chosen from serialized groups of
 * actors and timed captions. Actors run one at a time: the controller subscribes to an actor's
 * onActionComplete, starts it with Init, and on completion unsubscribes and starts the next. When
 * the completion count reaches the actor count, a share popup appears, followed by a fade back to
 * the gameplay scene. With no matching group or no actors, it returns at once.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System.Collections;

/// <summary>
/// One scene's actors in play order, with its captions and optional background and middle audio,
/// chosen by storyNumber.
/// </summary>
[System.Serializable]
public class CutSceneCharacterGroup
{
	public int storyNumber;
	public CutSceneMessage[] messages;
	public CutSceneMessage middleMessage;
	public AudioClip middleMessageClip;
	public CutSceneCharacter[] characters;
	public AudioClip soundClip;
}


/// <summary>
/// Caption text and the seconds before it appears.
/// </summary>
[System.Serializable]
public class CutSceneMessage
{
	public string message;
	public float showDelay;
}

public class CutSceneController : MonoBehaviour {

	public FadeInFadeOut fadeUI;
	public Text messageText;
	public Text messageMiddleText;
	public Image badgeImage;
	public Popup popup;
	public CutSceneCharacterGroup[] characterGroups;
	public AudioSource backgroundSource;

	CutSceneCharacter[] characters;
	CutSceneMessage[] messages;
	int maxCharacters;
	int completedCharacters;
	/// <summary>
	/// Index of the caption last scheduled; 0 is the first, and each onUpdateMessage moves it up by
	/// one.
	/// </summary>
	int lastMsgIndex;

	void Start() {
		Resources.UnloadUnusedAssets();
		int storyNumber = Controller.cutSceneStoryNumber;
		for (int i = 0; i < characterGroups.Length; i++) {
			if (characterGroups[i].storyNumber == storyNumber) {
				characters = new CutSceneCharacter[characterGroups[i].characters.Length];
				messages = new CutSceneMessage[characterGroups[i].messages.Length];
				if (characterGroups[i].soundClip != null) {
					backgroundSource.Stop();
					backgroundSource.clip = characterGroups[i].soundClip;
					backgroundSource.Play();
				}
				if (characterGroups[i].messages.Length > 0) {
					// Only the first caption is scheduled here; later ones come from actors
					// raising onUpdateMessage.
					StartCoroutine(ShowMessage(characterGroups[i].messages[lastMsgIndex].message, characterGroups[i].messages[lastMsgIndex].showDelay));
				}
				// A middle message is used only when its delay is above zero, and it replaces the
				// background clip when shown.
				if (characterGroups[i].middleMessage.showDelay > 0) {
					StartCoroutine(ShowMiddleMessage(characterGroups[i].middleMessage.message, characterGroups[i].middleMessage.showDelay, characterGroups[i].middleMessageClip));
				}
				for (int j = 0; j < characterGroups[i].characters.Length; j++) {
					characters[j] = characterGroups[i].characters[j];
					characters[j].gameObject.SetActive(true);
					characters[j].InitialSetup();
				}
				for (int j = 0; j < messages.Length; j++) {
					messages[j] = characterGroups[i].messages[j];
				}
				break;
			}
		}
		if (characters != null) {
			maxCharacters = characters.Length;
			if (characters.Length > 0) {
				// Only the first actor starts here; the rest are chained from OnActionComplete.
				characters[0].onActionComplete += OnActionComplete;
				characters[0].Init(0);
			} else {
				ChangeScene();
			}
		} else {
			ChangeScene();
		}
	}

	IEnumerator ShowMessage(string message, float delay) {
		yield return new WaitForSeconds(delay);
		// The CharacterName placeholder is replaced by a fixed name.
		if (message.Contains("CharacterName")) {
			message = message.Replace("CharacterName", "Wolf");
		}
		messageText.text = message;
	}

	IEnumerator ShowMiddleMessage(string message, float delay, AudioClip clip) {
		yield return new WaitForSeconds(delay);
		if (message.Contains("CharacterName")) {
			message = message.Replace("CharacterName", "Wolf");
		}
		messageMiddleText.text = message;
		backgroundSource.Stop();
		backgroundSource.clip = clip;
		backgroundSource.Play();
	}

	/// <summary>
	/// Unsubscribes first so the same actor cannot start the broadcast twice.
	/// </summary>
	void OnStartInteraction(CutSceneCharacter character) {
		character.onStartInteraction -= OnStartInteraction;
		for (int i = 0; i < characters.Length; i++) {
			characters[i].Interact();
		}
	}

	/// <summary>
	/// Chains actors by index: when actor 2 of 5 completes, actor 3 starts. When completions equal
	/// the actor count, the share popup appears instead.
	/// </summary>
	void OnActionComplete(int index, CutSceneCharacter character) {
		character.onActionComplete -= OnActionComplete;
		completedCharacters += 1;

		if (completedCharacters == maxCharacters) {
			ShowSharePopup();
		} else {
			CutSceneCharacter nextChar = characters[index + 1];
			nextChar.onActionComplete += OnActionComplete;
			nextChar.onStartInteraction += OnStartInteraction;
			nextChar.Init(index + 1);
			// Only advice actors and walking final jumpers or idlers get a caption handler. Each
			// call moves to the next caption, so the messages array needs an entry for every such
			// call after the first.
			if ((nextChar.sceneType == CutSceneType.kTakeAway && nextChar.animType == AnimType.kFairyAdvice) ||
			    (nextChar.sceneType == CutSceneType.kFinal && nextChar.animType == AnimType.kJump && nextChar.walkTime > 0) ||
			    (nextChar.sceneType == CutSceneType.kFinal && nextChar.animType == AnimType.kIdle && nextChar.walkTime > 0)) {
				nextChar.onUpdateMessage = delegate(CutSceneCharacter cCharacter) {
					lastMsgIndex += 1;

					string msg = messages[lastMsgIndex].message;
					float showDelay = messages[lastMsgIndex].showDelay;
					StartCoroutine(ShowMessage(msg, showDelay));
				};
			}
		}
	}

	void ShowSharePopup() {
		popup.Init("Would you like to share your winning achievement with your friends?",
		() => {
			// Sharing is offered only on Android and iPhone; elsewhere accepting goes straight to
			// the fade. The badge is sent as JPG bytes with a quarter of the texture's width and
			// height.
			if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
				KTFlurry.Instance.LogEvent("Final Badge Shared");
				Texture2D texture = badgeImage.sprite.texture;
				byte[] bytes = texture.EncodeToJPG();
				ShareController.SharedController().ShowView("I just won a badge", bytes, texture.width/4, texture.height/4);

				ShareController.SharedController().SharingCompleteCallback = (bool obj) => {
					FadeIn();
				};
			} else {
				FadeIn();
			}
		},
		() => {
			KTFlurry.Instance.LogEvent("Final Badge not Shared");
			FadeIn();
		});
	}


	/// <summary>
	/// The scene changes only once the fade-in finishes.
	/// </summary>
	void FadeIn() {
		fadeUI.FadeIn();
		fadeUI.OnFadeInComplete = () => {
			ChangeScene();
		};
	}

	/// <summary>
	/// Clears the stored story number before loading gameplay.
	/// </summary>
	void ChangeScene() {
		Controller.cutSceneStoryNumber = 0;
		SceneManager.LoadScene("GamePlayScene");
	}
}
