// Stand-in for UnityEngine.Canvas, CanvasGroup and CanvasRenderer: they keep their settings and colour.
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay,
		ScreenSpaceCamera,
		WorldSpace
	}

	public class Canvas : Behaviour
	{
		private RenderMode m_RenderMode;

		private Camera m_WorldCamera;

		private int m_SortingOrder;

		private string m_SortingLayerName = "Default";

		private bool m_OverrideSorting;

		private float m_ScaleFactor = 1f;

		/// <summary>
		/// The mode is only stored here, unlike Unity, which renders the canvas's graphics in the
		/// chosen mode.
		/// </summary>
		public RenderMode renderMode
		{
			get
			{
				return m_RenderMode;
			}
			set
			{
				m_RenderMode = value;
			}
		}

		public Camera worldCamera
		{
			get
			{
				return m_WorldCamera;
			}
			set
			{
				m_WorldCamera = value;
			}
		}

		public int sortingOrder
		{
			get
			{
				return m_SortingOrder;
			}
			set
			{
				m_SortingOrder = value;
			}
		}

		public string sortingLayerName
		{
			get
			{
				return m_SortingLayerName;
			}
			set
			{
				m_SortingLayerName = value ?? "Default";
			}
		}

		public bool overrideSorting
		{
			get
			{
				return m_OverrideSorting;
			}
			set
			{
				m_OverrideSorting = value;
			}
		}

		public float scaleFactor
		{
			get
			{
				return m_ScaleFactor;
			}
			set
			{
				m_ScaleFactor = value;
			}
		}

		// Nothing is laid out or drawn here.
		public static void ForceUpdateCanvases()
		{
		}
	}

	public class CanvasGroup : Behaviour
	{
		private float m_Alpha = 1f;

		private bool m_Interactable = true;

		private bool m_BlocksRaycasts = true;

		private bool m_IgnoreParentGroups;

		public float alpha
		{
			get
			{
				return m_Alpha;
			}
			set
			{
				m_Alpha = Mathf.Clamp01(value);
			}
		}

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

		public bool blocksRaycasts
		{
			get
			{
				return m_BlocksRaycasts;
			}
			set
			{
				m_BlocksRaycasts = value;
			}
		}

		public bool ignoreParentGroups
		{
			get
			{
				return m_IgnoreParentGroups;
			}
			set
			{
				m_IgnoreParentGroups = value;
			}
		}
	}

	// The drawn colour of a UI graphic (Graphic cross-fades set it).
	public class CanvasRenderer : Component
	{
		private Color m_Color = Color.white;

		public void SetColor(Color color)
		{
			m_Color = color;
		}

		public Color GetColor()
		{
			return m_Color;
		}

		public void SetAlpha(float alpha)
		{
			m_Color.a = alpha;
		}

		public float GetAlpha()
		{
			return m_Color.a;
		}
	}
}
