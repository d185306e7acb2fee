using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One option of the character editor: shows its icon, whether it is selected and whether it is
/// locked, and reports a click with its index and lock state.
/// </summary>
public class KTToggle : MonoBehaviour {
	public Image iconImage;
	public GameObject lockObject;
	public Toggle toggle;
	public System.Action<int, bool> onClickCallback;

	int index;
	bool isUnlocked;
	bool isInitializing;

	void Awake() {
		toggle.onValueChanged.AddListener(OnValueChanged);
	}

	public void Init(Sprite icon, int index, bool isSelected, bool isUnlocked) {
		gameObject.SetActive(true);
		this.index = index;
		this.isUnlocked = isUnlocked;
		iconImage.sprite = icon;
		lockObject.SetActive(!isUnlocked);
		// Showing the selection is not a click.
		isInitializing = true;
		toggle.isOn = isSelected;
		isInitializing = false;
	}

	void OnValueChanged(bool isOn) {
		if (isOn && !isInitializing && onClickCallback != null) {
			onClickCallback(index, isUnlocked);
		}
	}
}
