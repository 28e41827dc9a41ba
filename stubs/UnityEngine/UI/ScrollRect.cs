// Stand-in for UnityEngine.UI.ScrollRect: moves its content by drags, normalized positions and a decaying velocity.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	// Geometry: the content is taken as a child of the viewport (or of this object); its edges are its
	// localPosition plus its rect, compared with the viewport's rect. Movement is clamped to the content.
	public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
	{
		[Serializable]
		public class ScrollRectEvent : UnityEvent<Vector2>
		{
		}

		[SerializeField]
		private RectTransform m_Content;

		private RectTransform m_Viewport;

		private bool m_Horizontal = true;

		private bool m_Vertical = true;

		private bool m_Inertia = true;

		private float m_DecelerationRate = 0.135f;

		private Vector2 m_Velocity;

		private bool m_Dragging;

		private ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

		public RectTransform content
		{
			get
			{
				return m_Content;
			}
			set
			{
				m_Content = value;
			}
		}

		public RectTransform viewport
		{
			get
			{
				return m_Viewport;
			}
			set
			{
				m_Viewport = value;
			}
		}

		public bool horizontal
		{
			get
			{
				return m_Horizontal;
			}
			set
			{
				m_Horizontal = value;
			}
		}

		public bool vertical
		{
			get
			{
				return m_Vertical;
			}
			set
			{
				m_Vertical = value;
			}
		}

		public bool inertia
		{
			get
			{
				return m_Inertia;
			}
			set
			{
				m_Inertia = value;
			}
		}

		public float decelerationRate
		{
			get
			{
				return m_DecelerationRate;
			}
			set
			{
				m_DecelerationRate = value;
			}
		}

		public Vector2 velocity
		{
			get
			{
				return m_Velocity;
			}
			set
			{
				m_Velocity = value;
			}
		}

		public ScrollRectEvent onValueChanged
		{
			get
			{
				return m_OnValueChanged;
			}
			set
			{
				m_OnValueChanged = value;
			}
		}

		public Vector2 normalizedPosition
		{
			get
			{
				return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition);
			}
			set
			{
				SetNormalizedPosition(value.x, 0);
				SetNormalizedPosition(value.y, 1);
			}
		}

		public float horizontalNormalizedPosition
		{
			get
			{
				return GetNormalizedPosition(0);
			}
			set
			{
				SetNormalizedPosition(value, 0);
			}
		}

		public float verticalNormalizedPosition
		{
			get
			{
				return GetNormalizedPosition(1);
			}
			set
			{
				SetNormalizedPosition(value, 1);
			}
		}

		public void StopMovement()
		{
			m_Velocity = Vector2.zero;
		}

		/// <summary>
		/// Any button starts a drag here, even on an inactive object, unlike Unity, where only the
		/// left button on an active ScrollRect does.
		/// </summary>
		public virtual void OnBeginDrag(PointerEventData eventData)
		{
			m_Dragging = true;
			m_Velocity = Vector2.zero;
		}

		public virtual void OnDrag(PointerEventData eventData)
		{
			if (m_Content == null)
			{
				return;
			}
			Vector2 delta = eventData.delta;
			MoveContent(m_Horizontal ? delta.x : 0f, m_Vertical ? delta.y : 0f);
		}

		/// <summary>
		/// Dragging never sets the velocity here, so a flick does not coast afterwards as it does
		/// in Unity. Only a velocity assigned through the property decays in LateUpdate.
		/// </summary>
		public virtual void OnEndDrag(PointerEventData eventData)
		{
			m_Dragging = false;
		}

		protected virtual void LateUpdate()
		{
			if (m_Content == null || m_Dragging || m_Velocity == Vector2.zero)
			{
				return;
			}
			if (!m_Inertia)
			{
				m_Velocity = Vector2.zero;
				return;
			}
			float dt = Time.unscaledDeltaTime;
			Vector2 moved = MoveContent(m_Horizontal ? m_Velocity.x * dt : 0f, m_Vertical ? m_Velocity.y * dt : 0f);
			float decay = Mathf.Pow(m_DecelerationRate, dt);
			Vector2 v = m_Velocity * decay;
			// A side that did not move (hit the edge or is locked) stops.
			if (!m_Horizontal || Mathf.Abs(v.x) < 1f || Mathf.Approximately(moved.x, 0f))
			{
				v.x = 0f;
			}
			if (!m_Vertical || Mathf.Abs(v.y) < 1f || Mathf.Approximately(moved.y, 0f))
			{
				v.y = 0f;
			}
			m_Velocity = v;
		}

		private RectTransform ViewRect
		{
			get
			{
				if (m_Viewport != null)
				{
					return m_Viewport;
				}
				return transform as RectTransform;
			}
		}

		private static float Axis(Vector3 v, int axis)
		{
			return axis == 0 ? v.x : v.y;
		}

		// The content's lower edge and the length it extends past the view on one axis.
		private void Measure(int axis, out float contentMin, out float viewMin, out float hidden)
		{
			Rect contentRect = m_Content.rect;
			RectTransform view = ViewRect;
			Rect viewRect = view != null ? view.rect : new Rect(0f, 0f, 0f, 0f);
			float contentSize = axis == 0 ? contentRect.width : contentRect.height;
			float viewSize = axis == 0 ? viewRect.width : viewRect.height;
			contentMin = Axis(m_Content.localPosition, axis) + (axis == 0 ? contentRect.xMin : contentRect.yMin);
			viewMin = axis == 0 ? viewRect.xMin : viewRect.yMin;
			hidden = contentSize - viewSize;
		}

		private float GetNormalizedPosition(int axis)
		{
			if (m_Content == null)
			{
				return 0f;
			}
			float contentMin;
			float viewMin;
			float hidden;
			Measure(axis, out contentMin, out viewMin, out hidden);
			if (hidden <= 0f)
			{
				return viewMin > contentMin ? 1f : 0f;
			}
			return (viewMin - contentMin) / hidden;
		}

		private void SetNormalizedPosition(float value, int axis)
		{
			if (m_Content == null)
			{
				return;
			}
			float contentMin;
			float viewMin;
			float hidden;
			Measure(axis, out contentMin, out viewMin, out hidden);
			float offset = viewMin - value * hidden - contentMin;
			if (Mathf.Abs(offset) <= 0.01f)
			{
				return;
			}
			Vector3 pos = m_Content.localPosition;
			if (axis == 0)
			{
				pos.x += offset;
			}
			else
			{
				pos.y += offset;
			}
			m_Content.localPosition = pos;
			m_Velocity = Vector2.zero;
			m_OnValueChanged.Invoke(normalizedPosition);
		}

		// Moves the content, kept inside its scroll range, and returns how far it went.
		private Vector2 MoveContent(float dx, float dy)
		{
			Vector3 before = m_Content.localPosition;
			Vector3 pos = before;
			// The content always stops at its ends here, unlike Unity's default elastic movement,
			// which lets a drag pull it past them and then springs back.
			pos.x = Clamped(0, pos.x + dx);
			pos.y = Clamped(1, pos.y + dy);
			if (pos == before)
			{
				return Vector2.zero;
			}
			m_Content.localPosition = pos;
			m_OnValueChanged.Invoke(normalizedPosition);
			return new Vector2(pos.x - before.x, pos.y - before.y);
		}

		// Keeps a content position on one axis between the content's two end positions.
		private float Clamped(int axis, float position)
		{
			float contentMin;
			float viewMin;
			float hidden;
			Measure(axis, out contentMin, out viewMin, out hidden);
			float minOffset = contentMin - Axis(m_Content.localPosition, axis);
			float atStart = viewMin - minOffset;
			float atEnd = viewMin - Mathf.Max(hidden, 0f) - minOffset;
			return Mathf.Clamp(position, atEnd, atStart);
		}
	}
}
