// Stand-in for UnityEngine.Renderer and SpriteRenderer: visibility, materials, sorting and sprite state only; nothing is drawn.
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
				if (m_Material == null)
				{
					m_Material = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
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
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				return new Bounds(p, Vector3.zero);
			}
		}

		public bool isVisible
		{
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
}
