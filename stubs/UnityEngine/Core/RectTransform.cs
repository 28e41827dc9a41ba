// Stand-in for UnityEngine.RectTransform: UI layout values kept as state (anchoredPosition is the local x/y).
using System;

namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		public enum Axis
		{
			Horizontal,
			Vertical
		}

		public enum Edge
		{
			Left,
			Right,
			Top,
			Bottom
		}

		private Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f);

		private Vector2 m_AnchorMax = new Vector2(0.5f, 0.5f);

		private Vector2 m_SizeDelta = new Vector2(100f, 100f);

		private Vector2 m_Pivot = new Vector2(0.5f, 0.5f);

		internal RectTransform()
		{
		}

		public Vector2 anchorMin
		{
			get
			{
				return m_AnchorMin;
			}
			set
			{
				m_AnchorMin = value;
			}
		}

		public Vector2 anchorMax
		{
			get
			{
				return m_AnchorMax;
			}
			set
			{
				m_AnchorMax = value;
			}
		}

		public Vector2 sizeDelta
		{
			get
			{
				return m_SizeDelta;
			}
			set
			{
				m_SizeDelta = value;
			}
		}

		public Vector2 pivot
		{
			get
			{
				return m_Pivot;
			}
			set
			{
				m_Pivot = value;
			}
		}

		/// <summary>
		/// Reads and writes localPosition directly, unlike Unity, where anchoredPosition is
		/// measured from the anchor reference point, so the two differ once anchors are not at the
		/// parent's pivot.
		/// </summary>
		public Vector2 anchoredPosition
		{
			get
			{
				Vector3 p = localPosition;
				return new Vector2(p.x, p.y);
			}
			set
			{
				localPosition = new Vector3(value.x, value.y, localPosition.z);
			}
		}

		public Vector3 anchoredPosition3D
		{
			get
			{
				return localPosition;
			}
			set
			{
				localPosition = value;
			}
		}

		public Vector2 offsetMin
		{
			get
			{
				Vector2 a = anchoredPosition;
				return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y);
			}
			set
			{
				Vector2 max = offsetMax;
				SetOffsets(value, max);
			}
		}

		public Vector2 offsetMax
		{
			get
			{
				Vector2 a = anchoredPosition;
				return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y));
			}
			set
			{
				Vector2 min = offsetMin;
				SetOffsets(min, value);
			}
		}

		private void SetOffsets(Vector2 min, Vector2 max)
		{
			m_SizeDelta = new Vector2(max.x - min.x, max.y - min.y);
			anchoredPosition = new Vector2(min.x + m_SizeDelta.x * m_Pivot.x, min.y + m_SizeDelta.y * m_Pivot.y);
		}

		private Vector2 ParentSize()
		{
			RectTransform p = parent as RectTransform;
			if (p == null)
			{
				return new Vector2(Screen.width, Screen.height);
			}
			Rect r = p.rect;
			return new Vector2(r.width, r.height);
		}

		public Rect rect
		{
			get
			{
				Vector2 size = m_SizeDelta;
				if (m_AnchorMin.x != m_AnchorMax.x || m_AnchorMin.y != m_AnchorMax.y)
				{
					Vector2 ps = ParentSize();
					size = new Vector2(size.x + ps.x * (m_AnchorMax.x - m_AnchorMin.x), size.y + ps.y * (m_AnchorMax.y - m_AnchorMin.y));
				}
				return new Rect(-m_Pivot.x * size.x, -m_Pivot.y * size.y, size.x, size.y);
			}
		}

		public void GetLocalCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				return;
			}
			Rect r = rect;
			fourCornersArray[0] = new Vector3(r.x, r.y, 0f);
			fourCornersArray[1] = new Vector3(r.x, r.y + r.height, 0f);
			fourCornersArray[2] = new Vector3(r.x + r.width, r.y + r.height, 0f);
			fourCornersArray[3] = new Vector3(r.x + r.width, r.y, 0f);
		}

		public void GetWorldCorners(Vector3[] fourCornersArray)
		{
			if (fourCornersArray == null || fourCornersArray.Length < 4)
			{
				return;
			}
			GetLocalCorners(fourCornersArray);
			for (int i = 0; i < 4; i++)
			{
				fourCornersArray[i] = TransformPoint(fourCornersArray[i]);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			float extra = 0f;
			if (m_AnchorMin[(int)axis] != m_AnchorMax[(int)axis])
			{
				Vector2 ps = ParentSize();
				extra = ps[(int)axis] * (m_AnchorMax[(int)axis] - m_AnchorMin[(int)axis]);
			}
			Vector2 sd = m_SizeDelta;
			sd[(int)axis] = size - extra;
			m_SizeDelta = sd;
		}

		public void SetInsetAndSizeFromParentEdge(Edge edge, float inset, float size)
		{
			int axis = (edge == Edge.Top || edge == Edge.Bottom) ? 1 : 0;
			bool end = edge == Edge.Top || edge == Edge.Right;
			float anchor = end ? 1f : 0f;
			Vector2 amin = m_AnchorMin;
			Vector2 amax = m_AnchorMax;
			amin[axis] = anchor;
			amax[axis] = anchor;
			m_AnchorMin = amin;
			m_AnchorMax = amax;
			Vector2 sd = m_SizeDelta;
			sd[axis] = size;
			m_SizeDelta = sd;
			Vector2 pos = anchoredPosition;
			pos[axis] = end ? (-inset - size * (1f - m_Pivot[axis])) : (inset + size * m_Pivot[axis]);
			anchoredPosition = pos;
		}

		/// <summary>
		/// Empty here, unlike Unity, which recomputes layout; this stub works rect and offsets out
		/// on each read.
		/// </summary>
		public void ForceUpdateRectTransforms()
		{
		}

		internal void CopyLayoutFrom(RectTransform other)
		{
			m_AnchorMin = other.m_AnchorMin;
			m_AnchorMax = other.m_AnchorMax;
			m_SizeDelta = other.m_SizeDelta;
			m_Pivot = other.m_Pivot;
		}
	}
}
