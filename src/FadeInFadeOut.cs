/*
 * Fades an Image from transparent to opaque, holds it, fades it back out and then deactivates it,
 * raising a callback after each half.
 */
using UnityEngine;
using System;
using DG.Tweening;
using UnityEngine.UI;

public class FadeInFadeOut : MonoBehaviour
{
	public Action OnFadeInComplete;
	public Action OnFadeOutComplete;
	public float fadeInterval = 0.5f;

	public void FadeIn()
	{
		this.gameObject.SetActive(true);
		Image img = this.GetComponent<Image>();
		img.color = new Color(img.color.r, img.color.g, img.color.b, 0);
		img.DOFade(1, fadeInterval).SetEase(Ease.Linear).OnComplete(() => {
			FadeOut();
			if (OnFadeInComplete != null) {
				OnFadeInComplete.Invoke();
			}
		});
	}

	private void FadeOut()
	{
		this.gameObject.SetActive(true);
		Image img = this.GetComponent<Image>();
		// Holds full opacity for one second first; with fadeInterval 0.5 a whole FadeIn cycle
		// lasts 0.5 + 1 + 0.5 = 2 seconds.
		img.DOFade(0, fadeInterval).SetDelay(1f).SetEase(Ease.Linear).OnComplete(() => {
			if (OnFadeOutComplete != null) {
				OnFadeOutComplete.Invoke();
			}
			this.gameObject.SetActive(false);
		});
	}
}
