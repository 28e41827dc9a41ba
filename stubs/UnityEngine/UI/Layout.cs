// Stand-in for UnityEngine.UI layout groups and GraphicRaycaster: settings only, no layout pass.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutGroup : UIBehaviour
	{
		private TextAnchor m_ChildAlignment = TextAnchor.UpperLeft;

		public TextAnchor childAlignment
		{
			get
			{
				return m_ChildAlignment;
			}
			set
			{
				m_ChildAlignment = value;
			}
		}
	}

	public class HorizontalOrVerticalLayoutGroup : LayoutGroup
	{
		private float m_Spacing;

		public float spacing
		{
			get
			{
				return m_Spacing;
			}
			set
			{
				m_Spacing = value;
			}
		}
	}

	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}

	// Lets pointer events reach the graphics of its canvas; here only its enabled state matters.
	public class GraphicRaycaster : UIBehaviour
	{
	}
}
