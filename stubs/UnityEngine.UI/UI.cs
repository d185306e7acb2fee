// Stand-in for Unity's UnityEngine.UI: the components hold their values, Button, Toggle, Slider and
// InputField raise their events when the host (or code) changes them, and a ToggleGroup keeps one on.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
	public class Canvas : Behaviour
	{
		public float scaleFactor = 1f;
	}
}

namespace UnityEngine.UI
{
	public class Graphic : UIBehaviour
	{
		public Color color = Color.white;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = string.Empty;
		public int fontSize = 14;
		public bool resizeTextForBestFit;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;

		public float fillAmount {
			get { return m_FillAmount; }
			set { m_FillAmount = Mathf.Clamp01(value); }
		}
	}

	public class Selectable : UIBehaviour
	{
		public bool interactable = true;
		public Graphic targetGraphic;

		public bool IsInteractable() { return interactable && isActiveAndEnabled; }
	}

	public class Button : Selectable, IPointerClickHandler
	{
		public class ButtonClickedEvent : UnityEvent { }

		public ButtonClickedEvent onClick = new ButtonClickedEvent();

		/// <summary>A click: the listeners run when the button is active and interactable.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Here eventData is not read, so any pointer button clicks, whereas Unity's Button
			// reacts only to the left button.
			if (IsInteractable()) onClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		public class ToggleEvent : UnityEvent<bool> { }

		public ToggleEvent onValueChanged = new ToggleEvent();
		public Graphic graphic;
		[SerializeField] bool m_IsOn;
		[SerializeField] ToggleGroup m_Group;

		public ToggleGroup group {
			get { return m_Group; }
			set {
				if (m_Group != null) m_Group.UnregisterToggle(this);
				m_Group = value;
				if (m_Group != null) m_Group.RegisterToggle(this);
				if (m_IsOn && m_Group != null) m_Group.NotifyToggleOn(this);
			}
		}

		void OnEnable() { if (m_Group != null) m_Group.RegisterToggle(this); }
		void OnDisable() { if (m_Group != null) m_Group.UnregisterToggle(this); }

		public bool isOn {
			get { return m_IsOn; }
			set { Set(value); }
		}

		internal void Set(bool value)
		{
			// Code that sets false here turns off even the last toggle on in a group without
			// allowSwitchOff, whereas Unity's Toggle keeps that one on.
			if (m_IsOn == value) return;
			m_IsOn = value;
			if (m_Group != null && m_IsOn) m_Group.NotifyToggleOn(this);
			// The stub shows or hides the graphic by activating its object, whereas Unity changes
			// the graphic's alpha instead.
			if (graphic != null) graphic.gameObject.SetActive(m_IsOn);
			onValueChanged.Invoke(m_IsOn);
		}

		/// <summary>A touch: flips the toggle, except that the last one on in a group that keeps one stays on.</summary>
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// As with Button, the pointer button is not checked here, unlike Unity.
			if (!IsInteractable()) return;
			if (m_IsOn && m_Group != null && !m_Group.allowSwitchOff && m_Group.CountOn() <= 1) return;
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		public bool allowSwitchOff;
		readonly List<Toggle> toggles = new List<Toggle>();

		internal void RegisterToggle(Toggle t) { if (!toggles.Contains(t)) toggles.Add(t); }
		internal void UnregisterToggle(Toggle t) { toggles.Remove(t); }
		internal int CountOn() { return toggles.FindAll(t => t.isOn).Count; }

		internal void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle t in toggles.ToArray())
				if (t != toggle) t.isOn = false;
		}

		public IEnumerable<Toggle> ActiveToggles() { return toggles.FindAll(t => t.isOn && t.isActiveAndEnabled); }
	}

	public class Slider : Selectable
	{
		public class SliderEvent : UnityEvent<float> { }

		public SliderEvent onValueChanged = new SliderEvent();
		public float minValue;
		public float maxValue = 1f;
		public bool wholeNumbers;
		[SerializeField] float m_Value;

		public float value {
			get { return m_Value; }
			set {
				float v = Mathf.Clamp(value, minValue, maxValue);
				if (wholeNumbers) v = Mathf.Round(v);
				if (v == m_Value) return;
				m_Value = v;
				onValueChanged.Invoke(v);
			}
		}
	}

	public class InputField : Selectable
	{
		public class OnChangeEvent : UnityEvent<string> { }
		public class SubmitEvent : UnityEvent<string> { }

		public OnChangeEvent onValueChanged = new OnChangeEvent();
		public SubmitEvent onEndEdit = new SubmitEvent();
		public Text textComponent;
		public Graphic placeholder;
		public int characterLimit;
		[SerializeField] string m_Text = string.Empty;

		public string text {
			get { return m_Text; }
			set {
				string v = value ?? string.Empty;
				if (characterLimit > 0 && v.Length > characterLimit) v = v.Substring(0, characterLimit);
				if (v == m_Text) return;
				m_Text = v;
				if (textComponent != null) textComponent.text = v;
				onValueChanged.Invoke(v);
			}
		}

		/// <summary>What the player typed: the text changes, then editing ends.</summary>
		public void Type(string value)
		{
			text = value;
			onEndEdit.Invoke(m_Text);
		}
	}
}
