/*
 * Runs a customization screen where the player chooses a texture, tatoo or call sound for one of
 * several characters, previews it on the given renderers and spends points to unlock locked
 * choices. OnEnable loads each character's saved choice from Controller into local arrays. The
 * type toggles run one of three Setup methods, which rebind the shared option buttons to the
 * matching Selected handler. Selections change only the local arrays and the preview. OnDisable
 * and DonePressed write back or apply a choice only when Controller reports it as purchased, so
 * previewing a locked option leaves saved state unchanged.
 */
using UnityEngine;

using UnityEngine.UI;

public class CharacterEditor : MonoBehaviour {

	public ToggleGroup characterToggleGroup;
	public ToggleGroup typeToggleGroup;

	public Toggle mainCharacterToggle;
	public Toggle[] mainCharacterFamilyToggles;

	/// <summary>
	/// One row of buttons reused by all three editor modes. Slots past the current sprite array are
	/// hidden. Each Setup method removes every handler before adding its own, so a click reaches
	/// only one handler.
	/// </summary>
	public KTToggle[] optionToggles;
	public Sprite[] textureButtonsSprites;
	public Sprite[] callButtonSprites;
	public Sprite[] tatooButtonsSprites;

	public AudioClip[] callSounds;


	public Button purchaseButton;
	public Text priceText;
	public Text currencyText;

	public Animator characterAnimator;

	/// <summary>
	/// Slot in each renderer's materials array whose main texture SetTatoo replaces, while
	/// SetMaterial replaces the first slot.
	/// </summary>
	public int tatooMatIndex = 1;
	public SkinnedMeshRenderer[] characterRenderers;
	public Material[] mats;
	public Texture[] tatooTextures;
	/// <summary>
	/// Tatoo indexes from 0 up to and including this value are unlocked by crafting, not points;
	/// with 4, indexes 0 to 4 follow IsTatooCrafted and 5 upward must be bought.
	/// </summary>
	public int maxTreastureTatoos = 4;

	public bool canEditBaby = false;
	public GameObject[] babyItems;

	/// <summary>
	/// Character being edited: 0 main, 1 mate, 2 and 3 family, 4 offspring, as set by
	/// OnSelectCharacterToggle; it also indexes the two per-character arrays.
	/// </summary>
	int characterIndex = 0;
	/// <summary>
	/// Chosen texture index per character; the array is sized by mats.Length but indexed by
	/// character.
	/// </summary>
	int[] charactersTextureIndexes;
	int callSoundIndex = 0;
	/// <summary>
	/// Chosen tatoo index per character; sized by tatooTextures.Length, indexed by character.
	/// </summary>
	int[] charactersTatooIndexes;
	AudioSource callSoundSource;
	EditorType editorType = EditorType.kTexture;

	/// <summary>
	/// One point cost shared by every paid unlock: textures, tatoos and call sounds alike.
	/// </summary>
	const int texturePurchasePrice = 1000;

	void OnEnable() {
        characterAnimator.enabled = true;
		characterAnimator.SetTrigger("Idle");
		// Rebuilt on every enable, so unsaved previews from an earlier opening are dropped and
		// Controller's saved indexes are reloaded.
		charactersTextureIndexes = new int[mats.Length];
		charactersTatooIndexes = new int[tatooTextures.Length];
		for (int i = 0; i < charactersTextureIndexes.Length; i++) {
			charactersTextureIndexes[i] = Controller.GetTextureIndex(i);
		}
		callSoundIndex = Controller.GetCallSoundIndex();
		for (int i = 0; i < charactersTatooIndexes.Length; i++) {
			charactersTatooIndexes[i] = Controller.GetTatooIndex(i);
		}

		// Family toggle i stands for character i+1, because character 0 is the main one; it is
		// selectable only when that member is both unlocked and a friend.
		for (int i = 0; i < mainCharacterFamilyToggles.Length; i++) {
			mainCharacterFamilyToggles[i].interactable = Controller.IsFamilyMemberUnlocked(i + 1) && 
				Controller.IsFamilyFriend(i + 1);
		}
		UpdateCurrencyText();

		for (int i = 0; i < 5; i++) {
			SetMaterial(mats[charactersTextureIndexes[i]]);
		}

		// Runs the Setup method of whichever active type toggle is on, so the option buttons are
		// bound before the selection refresh below.
		foreach (Transform tr in typeToggleGroup.transform) {
			if (tr.gameObject.activeSelf) {
				Toggle toggle = tr.GetComponent<Toggle>();
				if (toggle.isOn) {
					OnSelectTypeToggle(toggle);
				}
			}
		}

		// The AudioSource is created once and kept across later enables, at the SFX volume read at
		// that moment.
		if (callSoundSource == null) {
			callSoundSource = GetAudioSource(Controller.GetSFXValue());
		}
		// Refreshes the buy button and preview for the current character, which keeps its value
		// between openings.
		int textureIndex = GetActiveTextureIndex();
		SelectedTexture(textureIndex, Controller.IsTexturePurchased(characterIndex, textureIndex));

		int tatooIndex = GetActiveTatooIndex();
		SelectedTatoo(tatooIndex, Controller.IsTatooPurchased(characterIndex, tatooIndex));

		for (int i = 0; i < babyItems.Length; i++) {
			babyItems[i].SetActive(canEditBaby);
		}
	}

	/// <summary>
	/// Only purchased choices are written back; if a locked option is left selected, Controller
	/// keeps its earlier saved value.
	/// </summary>
	void OnDisable() {
		characterAnimator.enabled = false;
		for (int i = 0; i < charactersTextureIndexes.Length; i++) {
            if (Controller.IsTexturePurchased(i, charactersTextureIndexes[i])) {
				Controller.SetTextureIndex(i, charactersTextureIndexes[i]);
            }
		}
		if (Controller.IsCallSoundPurchased(callSoundIndex)) {
			Controller.SetCallSoundIndex(callSoundIndex);
		}
		for (int i = 0; i < charactersTatooIndexes.Length; i++) {
            if (Controller.IsTatooPurchased(i, charactersTatooIndexes[i])) {
				Controller.SetTatooIndex(i, charactersTatooIndexes[i]);
            }
		}
	}

	void SetupTextureItems() {
		RemoveCallSoundItems();
		RemoveTatooItems();
		EnableCharacterToggles(true);
		// Removing before adding stops a repeated Setup call from subscribing SelectedTexture
		// twice, which would run it twice per click.
		RemoveTextureItems();
		editorType = EditorType.kTexture;
		int activeTextureIndex = GetActiveTextureIndex();
		for (int i = 0; i < optionToggles.Length; i++) {
			if (i < textureButtonsSprites.Length) {
				bool isSelected = false;
				if (i == activeTextureIndex) {
					isSelected = true;
				}
				bool isUnlocked = Controller.IsTexturePurchased(characterIndex, i);
				optionToggles[i].Init(textureButtonsSprites[i], i, isSelected, isUnlocked);
				optionToggles[i].onClickCallback += SelectedTexture;
			} else {
				optionToggles[i].gameObject.SetActive(false);
			}
		}
	}

	void RemoveTextureItems() {
		for (int i = 0; i < optionToggles.Length; i++) {
			optionToggles[i].onClickCallback -= SelectedTexture;
		}
	}

	void SetupTatooItems() {
		RemoveTextureItems();
		RemoveCallSoundItems();
		EnableCharacterToggles(true);

		RemoveTatooItems();
		editorType = EditorType.kTatoo;
		int activeTatooIndex = GetActiveTatooIndex();
		for (int i = 0; i < optionToggles.Length; i++) {
			if (i < tatooButtonsSprites.Length) {
				bool isSelected = false;
				if (i == activeTatooIndex) {
					isSelected = true;
				}
				bool isUnlocked = false;
				// A crafted treasure tatoo is recorded as purchased for the current character, so
				// later IsTatooPurchased checks in OnDisable and DonePressed accept it.
				if (i <= maxTreastureTatoos) {
					isUnlocked = Controller.IsTatooCrafted(i);
					if (isUnlocked) {
						Controller.PurchaseTatoo(characterIndex, i);
					}
				} else {
					isUnlocked = Controller.IsTatooPurchased(characterIndex, i);
				}
				optionToggles[i].Init(tatooButtonsSprites[i], i, isSelected, isUnlocked);
				optionToggles[i].onClickCallback += SelectedTatoo;
			} else {
				optionToggles[i].gameObject.SetActive(false);
			}
		}
    }

    void RemoveTatooItems() {
        for (int i = 0; i < optionToggles.Length; i++) {
            optionToggles[i].onClickCallback -= SelectedTatoo;
        }
    }

    void PlayButtonClickSound() {
		if (GameController.SharedController()) {
			GameController.SharedController().soundManager.PlayButtonClickSound();
		}
	}

	void PlayPurchaseSound() {
		if (GameController.SharedController()) {
			GameController.SharedController().soundManager.PlayNewItemPurchaseSound();
		}
	}

	/// <summary>
	/// Call sounds are not per character, so the character toggles are locked in this mode and the
	/// selection is compared with the single callSoundIndex.
	/// </summary>
	void SetupCallSoundItems() {
		RemoveTatooItems();
		RemoveTextureItems();
		EnableCharacterToggles(false);
		RemoveCallSoundItems();
		editorType = EditorType.kCallSound;
		for (int i = 0; i < optionToggles.Length; i++) {
			if (i < callButtonSprites.Length) {
				bool isSelected = false;
				if (i == callSoundIndex) {
					isSelected = true;
				}
				bool isUnlocked = Controller.IsCallSoundPurchased(i);
				optionToggles[i].Init(callButtonSprites[i], i, isSelected, isUnlocked);
				optionToggles[i].onClickCallback += SelectedCallSound;
			} else {
				optionToggles[i].gameObject.SetActive(false);
			}
		}
	}

	void RemoveCallSoundItems() {
		for (int i = 0; i < optionToggles.Length; i++) {
			optionToggles[i].onClickCallback -= SelectedCallSound;
		}
	}

	/// <summary>
	/// Assigns through Renderer.material, which replaces the first material slot on each renderer.
	/// </summary>
	void SetMaterial(Material mat) {
		for (int i = 0; i < characterRenderers.Length; i++) {
            characterRenderers[i].material = mat;
		}
	}

	/// <summary>
	/// Each renderer needs at least tatooMatIndex+1 materials for this write.
	/// </summary>
	void SetTatoo(Texture texture) {
		for (int i = 0; i < characterRenderers.Length; i++) {
			characterRenderers[i].materials[tatooMatIndex].mainTexture = texture;
		}
	}

	int GetActiveTextureIndex() {
		return charactersTextureIndexes[characterIndex];
	}

	int GetActiveTatooIndex() {
		return charactersTatooIndexes[characterIndex];
	}

	/// <summary>
	/// The n0 format adds digit grouping with no decimals; under a comma-grouping culture, 12345
	/// shows as 12,345.
	/// </summary>
	void UpdateCurrencyText() {
		currencyText.text = "POINTS: " + Controller.GetCurrency().ToString("n0");
	}

	/// <summary>
	/// When the option is locked it shows the buy button with the price, but it always stores and
	/// previews the choice; OnDisable and DonePressed decide what is kept.
	/// </summary>
	void SelectedTexture(int index, bool isUnlocked) {
		if (isUnlocked) {
			purchaseButton.gameObject.SetActive(false);
		} else {
			purchaseButton.gameObject.SetActive(true);
			purchaseButton.interactable = true;
			priceText.text = "Unlock with " + texturePurchasePrice;
		}

		charactersTextureIndexes[characterIndex] = index;
		SetMaterial(mats[charactersTextureIndexes[characterIndex]]);
	}

	/// <summary>
	/// Plays the chosen call once as a preview; the index is shared by all characters.
	/// </summary>
	void SelectedCallSound(int index, bool isUnlocked) {
		if (isUnlocked) {
			purchaseButton.gameObject.SetActive(false);
		} else {
			purchaseButton.gameObject.SetActive(true);
			purchaseButton.interactable = true;
			priceText.text = "Unlock with " + texturePurchasePrice;
		}

		callSoundIndex = index;
		callSoundSource.PlayOneShot(callSounds[index]);
	}

	/// <summary>
	/// Index 0 never shows the buy button. With max 4, locked index 3 shows a disabled "Unlock with
	/// Treasure", and locked index 6 shows an active "Unlock with 1000".
	/// </summary>
	void SelectedTatoo(int index, bool isUnlocked) {
		if (isUnlocked || index == 0) {
			purchaseButton.gameObject.SetActive(false);
		} else {
			purchaseButton.gameObject.SetActive(true);
			if (index <= maxTreastureTatoos) {
				priceText.text = "Unlock with Treasure";
				purchaseButton.interactable = false;
			} else {
				priceText.text = "Unlock with " + texturePurchasePrice;
				purchaseButton.interactable = true;
			}
		}

		charactersTatooIndexes[characterIndex] = index;
		SetTatoo(tatooTextures[charactersTatooIndexes[characterIndex]]);
	}

	/// <summary>
	/// Changes only family toggles whose member is unlocked and a friend, so locked members stay
	/// non-interactable even when enable is true.
	/// </summary>
	void EnableCharacterToggles(bool enable) {
		for (int i = 0; i < mainCharacterFamilyToggles.Length; i++) {
			if (Controller.IsFamilyMemberUnlocked(i + 1) && Controller.IsFamilyFriend(i + 1)) {
				mainCharacterFamilyToggles[i].interactable = enable;
			}
		}
		mainCharacterToggle.interactable = enable;
	}

	// # BUTTON CALLBACKS
	void OnSelectTypeToggle(Toggle toggle) {
		if (toggle.name.Contains("Texture")) {
			SetupTextureItems();
		} else if (toggle.name.Contains("Tatoo")) {
			SetupTatooItems();
		} else if (toggle.name.Contains("Call")) {
			SetupCallSoundItems();
		}
	}

	/// <summary>
	/// Maps the toggle name to characterIndex. family_2 is tested inside the family branch because
	/// it also contains "family". A name with no match keeps the previous index.
	/// </summary>
	void OnSelectCharacterToggle(Toggle toggle) {
		if (toggle.name.Contains("main")) {
			characterIndex = 0;
		} else if (toggle.name.Contains("mate")) {
			characterIndex = 1;
		} else if (toggle.name.Contains("family")) {
			if (toggle.name.Contains("family_2")) {
				characterIndex = 3;
			} else {
				characterIndex = 2;
			}
		} else if (toggle.name.Contains("offspring")) {
			characterIndex = 4;
		}

		PlayButtonClickSound();
		SetMaterial(mats[charactersTextureIndexes[characterIndex]]);
		SetTatoo(tatooTextures[charactersTatooIndexes[characterIndex]]);
		
		// Character toggles are disabled in call sound mode, so only the texture or tatoo mode is
		// rebuilt here.
		if (editorType == EditorType.kTatoo) {
			SetupTatooItems();
		} else {
			SetupTextureItems();
		}
	}

	/// <summary>
	/// Adds a new AudioSource to this object on each call; OnEnable's null check keeps it to one.
	/// </summary>
	AudioSource GetAudioSource(float volume, bool loop = false) {
		AudioSource source = gameObject.AddComponent<AudioSource>();
		source.playOnAwake = false;
		source.loop = loop;
		source.rolloffMode = AudioRolloffMode.Linear;
		source.volume = volume;
		return source;
	}
		
	public void OnCharacterTogglePressed() {
		Toggle toggle = characterToggleGroup.GetActive();
		OnSelectCharacterToggle(toggle);
	}

	public void OnTypeTogglePressed() {
		Toggle toggle = typeToggleGroup.GetActive();
		OnSelectTypeToggle(toggle);
		PlayButtonClickSound();
	}

	/// <summary>
	/// Applies purchased choices to live objects: character 0 to the player, character i+1 to
	/// familyMembers[i], and the cub only when baby editing is allowed. Nothing happens without a
	/// player.
	/// </summary>
	public void DonePressed() {
		if (GameController.SharedController().player == null) {
			return;
		}
		if (Controller.IsTexturePurchased(0, charactersTextureIndexes[0])) {
			GameController.SharedController().player.UpdateMaterial(charactersTextureIndexes[0]);
		}
		if (Controller.IsTatooPurchased(0, charactersTatooIndexes[0])) {
			GameController.SharedController().player.UpdateTatoo(charactersTatooIndexes[0]);
		}

		PlayButtonClickSound();
        var familyMembers = GameController.SharedController().player.familyMembers;
		// familyMembers[i] pairs with character i+1, so the per-character arrays need at least
		// Count+1 entries.
		for (int i = 0; i < familyMembers.Count; i++) {
			if (Controller.IsTexturePurchased(i + 1, charactersTextureIndexes[i + 1])) {
				familyMembers[i].UpdateTexture();
			}
			if (Controller.IsTatooPurchased(i + 1, charactersTatooIndexes[i + 1])) {
				familyMembers[i].UpdateTatoo();
			}
		}

		if (canEditBaby && GameController.SharedController().player.cub) {
			GameController.SharedController().player.cub.UpdateTexture();
			GameController.SharedController().player.cub.UpdateTatoo();
		}
	}

	/// <summary>
	/// Charges texturePurchasePrice and unlocks the current selection for the active mode; 1500
	/// points become 500. With fewer points than the price, only the low-currency popup shows and
	/// nothing is charged.
	/// </summary>
	public void PurchaseButtonPressed() {
		
		int currency = Controller.GetCurrency();
		if (currency < texturePurchasePrice) {
			GameController.SharedController().uiController.ShowLowCurrencyPopup();
			PlayButtonClickSound();
			return;
		}
		
		Controller.UpdateCurrency(-texturePurchasePrice);
		UpdateCurrencyText();
		purchaseButton.gameObject.SetActive(false);
		if (editorType == EditorType.kTexture) {
			Controller.PurchaseTexture(characterIndex, GetActiveTextureIndex());
		} else if (editorType == EditorType.kCallSound) {
			Controller.PurchaseCallSound(callSoundIndex);
		} else if (editorType == EditorType.kTatoo) {
			Controller.PurchaseTatoo(characterIndex, GetActiveTatooIndex());
		}
		// Re-running the type toggle rebuilds the option buttons, so the bought item now shows as
		// unlocked.
		OnTypeTogglePressed();
		PlayPurchaseSound();
		
	}

	public void OpenMe() {
		gameObject.SetActive(true);
	}

}
