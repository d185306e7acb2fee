/*
 * Reusable message popup used either as a single OK prompt or as a yes/no prompt; each Init shows
 * it and stores the callbacks its buttons run before playing a click sound.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using System;

public class Popup : MonoBehaviour
{
	public Action YesButtonCallback;
	public Action NoButtonCallback;
	public Text messageLabel;
	public delegate void PopupDelegate();
	/// <summary>
	/// Static, so one OK handler is shared by every Popup, and each single-button Init replaces it
	/// for all of them.
	/// </summary>
	public static event PopupDelegate OkButtonCallback;

	// Use this for initialization
	void Start()
	{
	}

	private void PlayButtonClickSound()
	{
		if (GameController.SharedController()) {
			GameController.SharedController().soundManager.PlayButtonClickSound();
		}
	}

	public void Init(string text, PopupDelegate buttonClick)
	{
		messageLabel.text = text;
		this.gameObject.SetActive(true);
		OkButtonCallback = buttonClick;
	}

	public void Init(string text, Action yesCallback, Action noCallback)
	{
		messageLabel.text = text;
		this.gameObject.SetActive(true);
		YesButtonCallback = yesCallback;
		NoButtonCallback = noCallback;
	}

	public void Hide()
	{
		this.gameObject.SetActive(false);
	}

	public bool IsPopupActive()
	{
		return this.gameObject.activeSelf;
	}

	/// <summary>
	/// Unlike Yes and No, OK does not hide the popup.
	/// </summary>
	public void OkButtonClicked()
	{
		if (OkButtonCallback != null) {
			OkButtonCallback();
		}
		PlayButtonClickSound();
	}

	public void YesButtonClicked()
	{
		if (YesButtonCallback != null) {
			YesButtonCallback();
		}
		PlayButtonClickSound();
		this.Hide();
	}

	public void NoButtonClicked()
	{
		if (NoButtonCallback != null) {
			NoButtonCallback();
		}
		PlayButtonClickSound();
		this.Hide();
	}
}
