/*
 * Greys out or restores a button's images and label and toggles whether it can be clicked, using
 * colors recorded once by Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class EnableDisableButton : MonoBehaviour
{
	public Image[] images;
	public Text text;
	public Button button;
	public Color disabledColor;
	private Color[] normalColors;
	private Color normalTextColor;

	void Start()
	{
	}

	/// <summary>
	/// Must run before Enable, while the colors are normal; Enable(true) restores exactly what this
	/// captures.
	/// </summary>
	public void Init()
	{
		normalTextColor = text.color;
		normalColors = new Color[images.Length];
		for (int i = 0; i < images.Length; i++) {
			normalColors[i] = images[i].color;
		}
	}

	public void Enable(bool enable)
	{
		if (enable) {
			for (int i = 0; i < images.Length; i++) {
				images[i].color = normalColors[i];
			}
			text.color = normalTextColor;
		} else {
			for (int i = 0; i < images.Length; i++) {
				images[i].color = disabledColor;
			}
			text.color = disabledColor;
		}
		button.interactable = enable;
	}
}
