using UnityEngine;
using DG.Tweening;

public class ScaleInOut : MonoBehaviour
{
	
	void OnEnable()
	{
		StartAnimation();
	}

	void OnDisable()
	{
		StopAnimation();
	}

	/// <summary>
	/// Pulses the scale between 0.9 and 1.1 with 0.25 s per half, looping until disabled.
	/// </summary>
	private void StartAnimation()
	{
		float minScale = 0.9f;
		float maxScale = 1.1f;
		float speed = 0.25f;
		transform.localScale = Vector3.one * minScale;
		Sequence sequence = DOTween.Sequence();
		sequence.Append(transform.DOScale(Vector3.one * maxScale, speed));
		sequence.Append(transform.DOScale(Vector3.one * minScale, speed));
		sequence.SetEase(Ease.Linear).SetLoops(-1).SetTarget(transform);
	}

	private void StopAnimation()
	{
		// Kills the sequence targeting this transform so a re-enable does not stack a second loop.
		transform.DOKill();
	}
}
