/*
 * Turns the ranking button into an unclickable Coming Soon placeholder at startup, halving the
 * alpha of its label and dimmed images.
 */
using UnityEngine;
using UnityEngine.UI;

public class RankingButton : MonoBehaviour
{
	public Text mainText;

	public Image[] dimImages;

	// Use this for initialization
	void Start()
	{
		Button button = this.GetComponent<Button>();
		// Only an interactable button is converted; one already disabled keeps its text.
		if (button.interactable) {
			mainText.text = "Coming\nSoon";
			mainText.resizeTextForBestFit = false;
			mainText.fontSize = 18;
			button.interactable = false;
			mainText.color = new Color(mainText.color.r, mainText.color.g, mainText.color.b, 0.5f);
			for (int i = 0; i < dimImages.Length; i++) {
				Image dimImage = dimImages[i];
				dimImage.color = new Color(dimImage.color.r, dimImage.color.g, dimImage.color.b, 0.5f);
			}
		}
	}
}
