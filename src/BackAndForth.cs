/*
 * Moves a UI element's anchored position back and forth between its starting point and pointB in
 * an endless linear loop, then keeps it hidden until Activate shows it for four seconds.
 */
using UnityEngine;
using DG.Tweening;

public class BackAndForth : MonoBehaviour
{
	public Vector3 pointB;

	// Use this for initialization
	void Start()
	{
		RectTransform tform = GetComponent<RectTransform>();
		Vector2 pointA = tform.anchoredPosition;
		float duration = 0.5f;
		Sequence mySequence = DOTween.Sequence();
		mySequence.Append(tform.DOAnchorPos(pointB, duration)).Append(tform.DOAnchorPos(pointA, duration)).SetEase(Ease.Linear).SetLoops(-1);
		Deactivate();
	}

	void Activate()
	{
		this.enabled = true;
		this.gameObject.SetActive(true);
		Invoke("Deactivate", 4f);
	}

	void Deactivate()
	{
		this.enabled = false;
		this.gameObject.SetActive(false);
	}
}
