// Stand-in for the Energy Bar Toolkit: an EnergyBar keeps its current, minimum and maximum values,
// and FilledRendererUGUI draws it with a bar colour.
using UnityEngine;
using UnityEngine.UI;

namespace EnergyBarToolkit
{
	public class EnergyBar : MonoBehaviour
	{
		public int valueCurrent = 100;
		public int valueMin;
		public int valueMax = 100;

		public float ValueF {
			get { return valueMax == valueMin ? 0f : Mathf.Clamp01((float)(valueCurrent - valueMin) / (valueMax - valueMin)); }
		}

		public void SetValueCurrent(int value) { valueCurrent = Mathf.Clamp(value, valueMin, valueMax); }
		public void SetValueMin(int value) { valueMin = value; valueCurrent = Mathf.Max(valueCurrent, valueMin); }
		public void SetValueMax(int value) { valueMax = value; valueCurrent = Mathf.Min(valueCurrent, valueMax); }
	}

	public class FilledRendererUGUI : MonoBehaviour
	{
		public Color spriteBarColor = Color.green;
		public Image barImage;
		EnergyBar bar;

		void Update()
		{
			if (bar == null) bar = GetComponent<EnergyBar>();
			if (barImage == null || bar == null) return;
			barImage.fillAmount = bar.ValueF;
			barImage.color = spriteBarColor;
		}
	}

	public class MadPanel : MonoBehaviour
	{
	}
}

namespace Mad
{
	// The kit's namespace; the scripts name it in a using and call nothing in it.
	static class MadNamespace { }
}
