// Stand-in for UnityEngine.UI.Selectable and its controls (Button, Toggle, ToggleGroup, Slider, Scrollbar, InputField): state plus the value events, which really invoke their listeners.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[Serializable]
	public struct SpriteState
	{
		private Sprite m_HighlightedSprite;

		private Sprite m_PressedSprite;

		private Sprite m_DisabledSprite;

		public Sprite highlightedSprite
		{
			get
			{
				return m_HighlightedSprite;
			}
			set
			{
				m_HighlightedSprite = value;
			}
		}

		public Sprite pressedSprite
		{
			get
			{
				return m_PressedSprite;
			}
			set
			{
				m_PressedSprite = value;
			}
		}

		public Sprite disabledSprite
		{
			get
			{
				return m_DisabledSprite;
			}
			set
			{
				m_DisabledSprite = value;
			}
		}
	}

	// Base of the interactive controls.
	public class Selectable : UIBehaviour
	{
		private bool m_Interactable = true;

		private Graphic m_TargetGraphic;

		private SpriteState m_SpriteState;

		public bool interactable
		{
			get
			{
				return m_Interactable;
			}
			set
			{
				m_Interactable = value;
			}
		}

		// As in the editor, a control without a target graphic uses the graphic on its own object.
		public Graphic targetGraphic
		{
			get
			{
				if (m_TargetGraphic == null && gameObject != null)
				{
					m_TargetGraphic = GetComponent<Graphic>();
				}
				return m_TargetGraphic;
			}
			set
			{
				m_TargetGraphic = value;
			}
		}

		public Image image
		{
			get
			{
				return targetGraphic as Image;
			}
			set
			{
				targetGraphic = value;
			}
		}

		/// <summary>
		/// The sprites are only stored here, and no state change swaps the target graphic's sprite,
		/// unlike Unity's sprite-swap transition.
		/// </summary>
		public SpriteState spriteState
		{
			get
			{
				return m_SpriteState;
			}
			set
			{
				m_SpriteState = value;
			}
		}

		// Interactable unless switched off here or by an enclosing CanvasGroup.
		public virtual bool IsInteractable()
		{
			if (!m_Interactable)
			{
				return false;
			}
			Transform t = transform;
			while (t != null)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group != null && group.enabled)
				{
					if (!group.interactable)
					{
						return false;
					}
					if (group.ignoreParentGroups)
					{
						break;
					}
				}
				t = t.parent;
			}
			return true;
		}
	}

	public class Button : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ButtonClickedEvent : UnityEvent
		{
		}

		private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

		public ButtonClickedEvent onClick
		{
			get
			{
				return m_OnClick;
			}
			set
			{
				m_OnClick = value;
			}
		}

		// A click on an active, interactable button runs its listeners.
		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button clicks here, unlike Unity, where the Button responds only to the
			// left button and also to submit events.
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			m_OnClick.Invoke();
		}
	}

	public class Toggle : Selectable, IPointerClickHandler
	{
		[Serializable]
		public class ToggleEvent : UnityEvent<bool>
		{
		}

		private bool m_IsOn;

		private ToggleGroup m_Group;

		public Graphic graphic;

		public ToggleEvent onValueChanged = new ToggleEvent();

		// Setting a different value fires onValueChanged; a group may keep its last toggle on.
		public bool isOn
		{
			get
			{
				return m_IsOn;
			}
			set
			{
				if (m_IsOn == value)
				{
					return;
				}
				m_IsOn = value;
				if (m_Group != null && IsActive())
				{
					if (m_IsOn || (!m_Group.AnyTogglesOn() && !m_Group.allowSwitchOff))
					{
						m_IsOn = true;
						m_Group.NotifyToggleOn(this);
					}
				}
				if (graphic != null)
				{
					graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, 0f, true);
				}
				onValueChanged.Invoke(m_IsOn);
			}
		}

		public ToggleGroup group
		{
			get
			{
				return m_Group;
			}
			set
			{
				if (m_Group != null)
				{
					m_Group.UnregisterToggle(this);
				}
				m_Group = value;
				if (m_Group != null)
				{
					m_Group.RegisterToggle(this);
					if (m_IsOn && IsActive())
					{
						m_Group.NotifyToggleOn(this);
					}
				}
			}
		}

		public virtual void OnPointerClick(PointerEventData eventData)
		{
			// Any pointer button flips the toggle here, unlike Unity, which reacts only to the
			// left button.
			if (!IsActive() || !IsInteractable())
			{
				return;
			}
			isOn = !isOn;
		}
	}

	public class ToggleGroup : UIBehaviour
	{
		private readonly List<Toggle> m_Toggles = new List<Toggle>();

		private bool m_AllowSwitchOff;

		public bool allowSwitchOff
		{
			get
			{
				return m_AllowSwitchOff;
			}
			set
			{
				m_AllowSwitchOff = value;
			}
		}

		public void RegisterToggle(Toggle toggle)
		{
			if (!m_Toggles.Contains(toggle))
			{
				m_Toggles.Add(toggle);
			}
		}

		public void UnregisterToggle(Toggle toggle)
		{
			m_Toggles.Remove(toggle);
		}

		// Turns every other toggle of the group off.
		public void NotifyToggleOn(Toggle toggle)
		{
			foreach (Toggle other in m_Toggles.ToArray())
			{
				if (other != toggle)
				{
					other.isOn = false;
				}
			}
		}

		public bool AnyTogglesOn()
		{
			foreach (Toggle toggle in m_Toggles)
			{
				if (toggle != null && toggle.isOn)
				{
					return true;
				}
			}
			return false;
		}

		public void SetAllTogglesOff()
		{
			bool oldAllowSwitchOff = m_AllowSwitchOff;
			m_AllowSwitchOff = true;
			foreach (Toggle toggle in m_Toggles.ToArray())
			{
				toggle.isOn = false;
			}
			m_AllowSwitchOff = oldAllowSwitchOff;
		}
	}

	public class Slider : Selectable
	{
		[Serializable]
		public class SliderEvent : UnityEvent<float>
		{
		}

		private float m_MinValue;

		private float m_MaxValue = 1f;

		private bool m_WholeNumbers;

		private float m_Value;

		public SliderEvent onValueChanged = new SliderEvent();

		public float minValue
		{
			get
			{
				return m_MinValue;
			}
			set
			{
				m_MinValue = value;
				Set(m_Value);
			}
		}

		public float maxValue
		{
			get
			{
				return m_MaxValue;
			}
			set
			{
				m_MaxValue = value;
				Set(m_Value);
			}
		}

		public bool wholeNumbers
		{
			get
			{
				return m_WholeNumbers;
			}
			set
			{
				m_WholeNumbers = value;
				Set(m_Value);
			}
		}

		// Kept within minValue..maxValue (rounded with wholeNumbers); a change fires onValueChanged.
		public float value
		{
			get
			{
				return m_WholeNumbers ? Mathf.Round(m_Value) : m_Value;
			}
			set
			{
				Set(value);
			}
		}

		public float normalizedValue
		{
			get
			{
				if (Mathf.Approximately(m_MinValue, m_MaxValue))
				{
					return 0f;
				}
				return Mathf.InverseLerp(m_MinValue, m_MaxValue, value);
			}
			set
			{
				this.value = Mathf.Lerp(m_MinValue, m_MaxValue, value);
			}
		}

		private void Set(float input)
		{
			float newValue = Mathf.Clamp(input, Mathf.Min(m_MinValue, m_MaxValue), Mathf.Max(m_MinValue, m_MaxValue));
			if (m_WholeNumbers)
			{
				newValue = Mathf.Round(newValue);
			}
			if (m_Value == newValue)
			{
				return;
			}
			m_Value = newValue;
			onValueChanged.Invoke(newValue);
		}
	}

	public class Scrollbar : Selectable
	{
		[Serializable]
		public class ScrollEvent : UnityEvent<float>
		{
		}

		private float m_Value;

		private float m_Size = 0.2f;

		public ScrollEvent onValueChanged = new ScrollEvent();

		// Kept within 0..1; a change fires onValueChanged.
		public float value
		{
			get
			{
				return m_Value;
			}
			set
			{
				float newValue = Mathf.Clamp01(value);
				if (m_Value == newValue)
				{
					return;
				}
				m_Value = newValue;
				onValueChanged.Invoke(newValue);
			}
		}

		public float size
		{
			get
			{
				return m_Size;
			}
			set
			{
				m_Size = Mathf.Clamp01(value);
			}
		}
	}

	public class InputField : Selectable
	{
		[Serializable]
		public class OnChangeEvent : UnityEvent<string>
		{
		}

		[Serializable]
		public class SubmitEvent : UnityEvent<string>
		{
		}

		private string m_Text = "";

		public Text textComponent;

		public OnChangeEvent onValueChanged = new OnChangeEvent();

		public SubmitEvent onEndEdit = new SubmitEvent();

		// A different text is shown on the text component and fires onValueChanged.
		public string text
		{
			get
			{
				return m_Text;
			}
			set
			{
				string newText = value ?? "";
				if (newText == m_Text)
				{
					return;
				}
				m_Text = newText;
				if (textComponent != null)
				{
					textComponent.text = m_Text;
				}
				onValueChanged.Invoke(m_Text);
			}
		}

		// Ends editing, as when the field loses focus: fires onEndEdit with the text.
		public void DeactivateInputField()
		{
			// This fires even when the field was never being edited, unlike Unity, which returns
			// without firing unless editing is in progress.
			onEndEdit.Invoke(m_Text);
		}
	}
}
