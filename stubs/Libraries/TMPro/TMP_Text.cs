// Stand-in for TextMeshPro's text components (TMPro.TMP_Text, TextMeshPro, TextMeshProUGUI): they keep their state and print their text when it changes.
using System;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
	// Shared base of the world-space and the canvas text. A label: when its text changes it prints "[label] <GameObject name>: <text>".
	public class TMP_Text : MaskableGraphic
	{
		// A public field (not a property): the game sets it by reflection through typeof(TextMeshPro).GetField("font").
		public TextMeshProFont font;

		private string m_Text = "";

		private float m_FontSize = 36f;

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

		public float fontSize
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

		public float alpha
		{
			get
			{
				return color.a;
			}
			set
			{
				Color c = color;
				c.a = value;
				color = c;
			}
		}

		public void SetText(string newText)
		{
			text = newText;
		}
	}

	// World-space text (rendered by a MeshRenderer in the real package).
	public class TextMeshPro : TMP_Text
	{
	}

	// Text on a UI canvas.
	public class TextMeshProUGUI : TMP_Text
	{
	}
}
