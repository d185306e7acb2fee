// Stand-in for the UIProgressBar kit component: a fill amount from 0 to 1, shown on the Image of
// its object when there is one.
using UnityEngine;
using UnityEngine.UI;

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float m_FillAmount = 1f;
	Image image;

	public float fillAmount {
		get { return m_FillAmount; }
		set {
			m_FillAmount = Mathf.Clamp01(value);
			if (image == null) image = GetComponent<Image>();
			if (image != null) image.fillAmount = m_FillAmount;
		}
	}
}
