/*
 * Tracks a value from zero to a maximum on a progress bar, raising events as the fill drops below
 * 30%, below 20% and to empty; Init must set the maximum first, and increments or Refill rearm the
 * threshold events.
 */
using UnityEngine;
using UnityEngine.UI;

public class KTSlider : MonoBehaviour
{
	private UIProgressBar progressBar;

	private bool hasCalledLessThan20Delegate = false;

	private bool hasCalledLessThan30Delegate = false;

	/// <summary>
	/// Set once SliderEmpty has fired and cleared by nothing here, Refill included, so that event
	/// fires at most once per component.
	/// </summary>
	private bool hasCalledEmptyDelegate = false;

	private float minValue = 0.0f;
	private float maxValue;
	private float currentValue;

	public event KTSliderDelegate SliderEmpty;
	public event KTSliderDelegate SliderLessThan20;
	public event KTSliderDelegate SliderLessThan30;

	public delegate void KTSliderDelegate();

	// Use this for initialization
	void Start()
	{
		AssignSlider();
	}

	private void AssignSlider()
	{
		if (progressBar == null) {
			progressBar = GetComponent<UIProgressBar>();
		}
	}

	public void Init(float val)
	{
		AssignSlider();
		minValue = 0.0f;
		maxValue = val;
		progressBar.fillAmount = 1;
		currentValue = val;
	}

	/// <summary>
	/// Example with max 100: dropping from 35 to 15 sets fill 0.15, so the 30% event and then the
	/// 20% event both fire in this same call.
	/// </summary>
	public void DecrementSliderValue(float val)
	{
		currentValue -= val;
		progressBar.fillAmount = currentValue / maxValue;
		if (currentValue <= minValue) {
			currentValue = minValue;
			progressBar.fillAmount = 0;
			if (SliderEmpty != null && !hasCalledEmptyDelegate) {
				hasCalledEmptyDelegate = true;
				SliderEmpty();
			}
		} else if (progressBar.fillAmount < 0.3f && SliderLessThan30 != null && !hasCalledLessThan30Delegate) {
			SliderLessThan30();
			hasCalledLessThan30Delegate = true;
		}
		// Separate from the branch above so one drop can cross both thresholds; skipped once the
		// value is empty.
		if (currentValue > minValue && progressBar.fillAmount < 0.2f && SliderLessThan20 != null && !hasCalledLessThan20Delegate) {
			SliderLessThan20();
			hasCalledLessThan20Delegate = true;
		}
	}

	public void IncrementSliderValue(float val)
	{
		currentValue += val;
		progressBar.fillAmount = currentValue / maxValue;
		if (currentValue > maxValue) {
			currentValue = maxValue;
			progressBar.fillAmount = 1.0f;
		}
		// Each flag is re-armed once the fill rises back above its threshold.
		if (progressBar.fillAmount > 0.2f && hasCalledLessThan20Delegate) {
			hasCalledLessThan20Delegate = false;
		}
		if (progressBar.fillAmount > 0.3f && hasCalledLessThan30Delegate) {
			hasCalledLessThan30Delegate = false;
		}
	}

	public void IncrementCurrentHealth(float healVal)
	{
		// Heal is scaled by the current fill: at fill 0.5, healVal 20 adds 10, so lower values
		// recover less.
		float incVal = progressBar.fillAmount * healVal;
		IncrementSliderValue(incVal);
	}

	public void Refill()
	{
		currentValue = maxValue;
		progressBar.fillAmount = 1;
		hasCalledLessThan20Delegate = false;
		hasCalledLessThan30Delegate = false;
	}

	public float CurrentValue {
		get { return currentValue; }
	}
}
