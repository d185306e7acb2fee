using UnityEngine;

/// <summary>
/// A wise animal that tells the next of its tips each time the player comes by; the place in the
/// list is saved, so the tips go round across games.
/// </summary>
public class WiseObject : MonoBehaviour {
	public string[] tips;
	public float tipShowTime = 5f;

	public void PresentTip() {
		if (tips.Length > 0) {
			int index = Controller.GetWiseIndex(tips.Length);
			GameController.SharedController().ShowTipText(tips[index], tipShowTime);
		}
	}
}
