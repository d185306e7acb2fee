/*
 * Tutorial message panel: Init fills its texts, wires the button to run onButtonAction then
 * destroy the panel, and resets its layout.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class TutorialView : MonoBehaviour
{
	public Action onButtonAction;
	public Text tutorialText;
	public Text buttonText;
	public Button button;

	public void Init(string tutorialMessage, string btnMessage)
	{
		tutorialText.text = tutorialMessage;
		buttonText.text = btnMessage;
		button.onClick.AddListener(() => {
			if (onButtonAction != null) {
				onButtonAction.Invoke();
			}
			Destroy(this.gameObject);
		});
		GetComponent<RectTransform>().anchoredPosition3D = Vector3.zero;
		// Offsets push each edge 5 units outside the anchors; scale is reset after reparenting.
		GetComponent<RectTransform>().offsetMax = Vector2.one * 5f;
		GetComponent<RectTransform>().offsetMin = Vector2.one * -5f;
		transform.localScale = Vector3.one;
		transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y, -326f);
	}
}
