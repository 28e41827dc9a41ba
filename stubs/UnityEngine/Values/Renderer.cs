// Stand-in for UnityEngine.Renderer, SpriteRenderer, MeshRenderer, LineRenderer and TrailRenderer: visibility, materials, sorting and sprite state only; nothing is drawn.
using System;

namespace UnityEngine
{
	public enum SpriteDrawMode
	{
		Simple,
		Sliced,
		Tiled
	}

	public class Renderer : Component
	{
		bool m_Enabled = true;
		Material m_SharedMaterial;
		Material m_Material;
		// Instance id of the renderer that made m_Material, so a clone makes its own copy too.
		int m_MaterialOwner;
		Material[] m_SharedMaterials;
		string m_SortingLayerName = "Default";

		public Renderer()
		{
		}

		public bool enabled
		{
			get { return m_Enabled; }
			set { m_Enabled = value; }
		}

		// Unity gives each renderer its own copy of the shared material on first access.
		public Material material
		{
			get
			{
				if (m_Material == null || m_MaterialOwner != GetInstanceID())
				{
					Material source = m_Material ?? m_SharedMaterial;
					m_Material = source != null ? new Material(source) : new Material();
					m_MaterialOwner = GetInstanceID();
					if (m_SharedMaterial == null)
					{
						m_SharedMaterial = m_Material;
					}
				}
				return m_Material;
			}
			set
			{
				m_Material = value;
				m_SharedMaterial = value;
				m_MaterialOwner = GetInstanceID();
			}
		}

		public Material sharedMaterial
		{
			get { return m_SharedMaterial; }
			set
			{
				m_SharedMaterial = value;
				m_Material = null;
			}
		}

		public Material[] materials
		{
			// Always a one-element array here, even after sharedMaterials holds several; Unity
			// gives one instance per shared material.
			get { return new Material[] { material }; }
			set { material = value != null && value.Length > 0 ? value[0] : null; }
		}

		public Material[] sharedMaterials
		{
			get { return m_SharedMaterials ?? new Material[] { m_SharedMaterial }; }
			set
			{
				m_SharedMaterials = value;
				sharedMaterial = value != null && value.Length > 0 ? value[0] : null;
			}
		}

		public int sortingOrder { get; set; }

		public string sortingLayerName
		{
			get { return m_SortingLayerName; }
			set { m_SortingLayerName = value ?? "Default"; }
		}

		public int sortingLayerID { get; set; }

		public virtual Bounds bounds
		{
			get
			{
				// A zero-size box at the transform position; Unity's bounds enclose the drawn
				// geometry.
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				return new Bounds(p, Vector3.zero);
			}
		}

		public bool isVisible
		{
			// Any enabled, active renderer counts here; Unity asks whether some camera sees it.
			get { return m_Enabled && gameObject != null && gameObject.activeInHierarchy; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		Sprite m_Sprite;
		Color m_Color = Color.white;
		Vector2 m_Size = Vector2.one;

		public SpriteRenderer()
		{
		}

		public Sprite sprite
		{
			get { return m_Sprite; }
			set { m_Sprite = value; }
		}

		public Color color
		{
			get { return m_Color; }
			set { m_Color = value; }
		}

		public bool flipX { get; set; }
		public bool flipY { get; set; }
		public SpriteDrawMode drawMode { get; set; }

		public Vector2 size
		{
			get { return m_Size; }
			set { m_Size = value; }
		}

		public override Bounds bounds
		{
			get
			{
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				if (m_Sprite == null)
				{
					return new Bounds(p, Vector3.zero);
				}
				Bounds b = m_Sprite.bounds;
				Vector3 s = transform != null ? transform.lossyScale : Vector3.one;
				return new Bounds(p + Vector3.Scale(b.center, s), Vector3.Scale(b.size, s));
			}
		}
	}

	public class MeshRenderer : Renderer
	{
		public MeshRenderer()
		{
		}
	}

	public class LineRenderer : Renderer
	{
		public LineRenderer()
		{
			widthMultiplier = 1f;
		}

		public int positionCount { get; set; }
		public float widthMultiplier { get; set; }
		public Color startColor { get; set; }
		public Color endColor { get; set; }

		/// <summary>
		/// The position is dropped here; Unity stores it for drawing the line.
		/// </summary>
		public void SetPosition(int index, Vector3 position)
		{
		}
	}

	public class TrailRenderer : Renderer
	{
		public TrailRenderer()
		{
		}

		public float time { get; set; }
		public bool emitting { get; set; }

		public void Clear()
		{
		}
	}
}
