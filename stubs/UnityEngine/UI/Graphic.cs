// Stand-in for UnityEngine.UI.Graphic, MaskableGraphic, Image and Text: they keep their state; Text prints its text when it changes.
using System;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Base of the drawable UI elements. Cross-fades act on the CanvasRenderer and land on their end value at once.
	[RequireComponent(typeof(CanvasRenderer))]
	public class Graphic : UIBehaviour
	{
		private Color m_Color = Color.white;

		private bool m_RaycastTarget = true;

		private CanvasRenderer m_CanvasRenderer;

		public virtual Color color
		{
			get
			{
				return m_Color;
			}
			set
			{
				m_Color = value;
			}
		}

		public virtual bool raycastTarget
		{
			get
			{
				return m_RaycastTarget;
			}
			set
			{
				m_RaycastTarget = value;
			}
		}

		public CanvasRenderer canvasRenderer
		{
			get
			{
				if (m_CanvasRenderer == null)
				{
					m_CanvasRenderer = GetComponent<CanvasRenderer>();
					if (m_CanvasRenderer == null)
					{
						m_CanvasRenderer = gameObject.AddComponent<CanvasRenderer>();
					}
				}
				return m_CanvasRenderer;
			}
		}

		public RectTransform rectTransform
		{
			get
			{
				return transform as RectTransform;
			}
		}

		public virtual void CrossFadeColor(Color targetColor, float duration, bool ignoreTimeScale, bool useAlpha)
		{
			Color current = canvasRenderer.GetColor();
			if (!useAlpha)
			{
				targetColor.a = current.a;
			}
			canvasRenderer.SetColor(targetColor);
		}

		public virtual void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale)
		{
			canvasRenderer.SetAlpha(alpha);
		}
	}

	public class MaskableGraphic : Graphic
	{
		/// <summary>
		/// The flag is only stored here, and no mask clips anything, unlike Unity.
		/// </summary>
		private bool m_Maskable = true;

		public bool maskable
		{
			get
			{
				return m_Maskable;
			}
			set
			{
				m_Maskable = value;
			}
		}
	}

	public class Image : MaskableGraphic
	{
		public enum Type
		{
			Simple,
			Sliced,
			Tiled,
			Filled
		}

		public enum FillMethod
		{
			Horizontal,
			Vertical,
			Radial90,
			Radial180,
			Radial360
		}

		private Sprite m_Sprite;

		private Sprite m_OverrideSprite;

		private Type m_Type;

		private FillMethod m_FillMethod = FillMethod.Radial360;

		private float m_FillAmount = 1f;

		private bool m_PreserveAspect;

		public Sprite sprite
		{
			get
			{
				return m_Sprite;
			}
			set
			{
				m_Sprite = value;
			}
		}

		public Sprite overrideSprite
		{
			get
			{
				return m_OverrideSprite != null ? m_OverrideSprite : m_Sprite;
			}
			set
			{
				m_OverrideSprite = value;
			}
		}

		public Type type
		{
			get
			{
				return m_Type;
			}
			set
			{
				m_Type = value;
			}
		}

		public FillMethod fillMethod
		{
			get
			{
				return m_FillMethod;
			}
			set
			{
				m_FillMethod = value;
			}
		}

		public float fillAmount
		{
			get
			{
				return m_FillAmount;
			}
			set
			{
				m_FillAmount = Mathf.Clamp01(value);
			}
		}

		public bool preserveAspect
		{
			get
			{
				return m_PreserveAspect;
			}
			set
			{
				m_PreserveAspect = value;
			}
		}

		// Sizes the element to its sprite.
		public void SetNativeSize()
		{
			// The sprite's rect size is used unchanged here and the anchors stay as they are.
			// Unity also divides by the image's pixels per unit and pulls the anchors together.
			RectTransform rt = rectTransform;
			if (overrideSprite != null && rt != null)
			{
				rt.sizeDelta = new Vector2(overrideSprite.rect.width, overrideSprite.rect.height);
			}
		}
	}

	// A label: when its text changes it prints "[label] <GameObject name>: <text>".
	public class Text : MaskableGraphic
	{
		private string m_Text = "";

		private Font m_Font;

		private int m_FontSize = 14;

		private FontStyle m_FontStyle = FontStyle.Normal;

		private TextAnchor m_Alignment = TextAnchor.UpperLeft;

		private bool m_RichText = true;

		private bool m_BestFit;

		public Text()
		{
			color = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);
		}

		public virtual string text
		{
			get
			{
				return m_Text;
			}
			set
			{
				Engine.SetLabel(this, ref m_Text, value);
			}
		}

		public Font font
		{
			get
			{
				return m_Font;
			}
			set
			{
				m_Font = value;
			}
		}

		public int fontSize
		{
			get
			{
				return m_FontSize;
			}
			set
			{
				m_FontSize = value;
			}
		}

		public FontStyle fontStyle
		{
			get
			{
				return m_FontStyle;
			}
			set
			{
				m_FontStyle = value;
			}
		}

		public TextAnchor alignment
		{
			get
			{
				return m_Alignment;
			}
			set
			{
				m_Alignment = value;
			}
		}

		public bool supportRichText
		{
			get
			{
				return m_RichText;
			}
			set
			{
				m_RichText = value;
			}
		}

		public bool resizeTextForBestFit
		{
			get
			{
				return m_BestFit;
			}
			set
			{
				m_BestFit = value;
			}
		}
	}
}
