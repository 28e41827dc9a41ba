// Stand-in for UnityEngine.Camera: view settings kept as state, point conversions use plain orthographic math; nothing is rendered.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum CameraClearFlags
	{
		Skybox = 1,
		Color = 2,
		SolidColor = 2,
		Depth = 3,
		Nothing = 4
	}

	public class RenderTexture : Texture
	{
		public RenderTexture()
		{
		}

		public RenderTexture(int width, int height, int depth)
		{
			m_Width = width;
			m_Height = height;
		}

		public static RenderTexture active { get; set; }
	}

	public class Camera : Behaviour
	{
		public Camera()
		{
			// Orthographic by default here; a Unity camera starts in perspective.
			orthographic = true;
			orthographicSize = 5f;
			fieldOfView = 60f;
			nearClipPlane = 0.3f;
			farClipPlane = 1000f;
			cullingMask = -1;
			backgroundColor = new Color(0.19f, 0.3f, 0.47f, 0f);
			clearFlags = CameraClearFlags.Skybox;
			rect = new Rect(0f, 0f, 1f, 1f);
		}

		public bool orthographic { get; set; }
		public float orthographicSize { get; set; }
		public float fieldOfView { get; set; }
		public float nearClipPlane { get; set; }
		public float farClipPlane { get; set; }
		public float depth { get; set; }
		public int cullingMask { get; set; }
		public Color backgroundColor { get; set; }
		public CameraClearFlags clearFlags { get; set; }
		public RenderTexture targetTexture { get; set; }
		public Rect rect { get; set; }

		public int pixelWidth
		{
			get { return Math.Max(1, (int)(ScreenWidth * rect.width)); }
		}

		public int pixelHeight
		{
			get { return Math.Max(1, (int)(ScreenHeight * rect.height)); }
		}

		public float aspect
		{
			get { return (float)pixelWidth / pixelHeight; }
		}

		static int ScreenWidth
		{
			get { return Screen.width > 0 ? Screen.width : 1; }
		}

		static int ScreenHeight
		{
			get { return Screen.height > 0 ? Screen.height : 1; }
		}

		// The enabled camera tagged MainCamera; when none is tagged, the first enabled camera.
		public static Camera main
		{
			get
			{
				Camera first = null;
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (!c.isActiveAndEnabled)
					{
						continue;
					}
					if (c.CompareTag("MainCamera"))
					{
						return c;
					}
					if (first == null)
					{
						first = c;
					}
				}
				return first;
			}
		}

		public static Camera current
		{
			get { return main; }
		}

		public static Camera[] allCameras
		{
			get
			{
				List<Camera> list = new List<Camera>();
				foreach (Camera c in FindObjectsOfType<Camera>())
				{
					if (c.isActiveAndEnabled)
					{
						list.Add(c);
					}
				}
				return list.ToArray();
			}
		}

		public static int allCamerasCount
		{
			get { return allCameras.Length; }
		}

		Vector3 Position
		{
			get { return transform != null ? transform.position : Vector3.zero; }
		}

		float HalfHeight
		{
			// For perspective the view is sized as if at a fixed distance of 10, ignoring the
			// point's depth, unlike Unity.
			get { return orthographic ? orthographicSize : (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f) * 10f; }
		}

		public Vector3 ViewportToWorldPoint(Vector3 position)
		{
			Vector3 p = Position;
			float hh = HalfHeight;
			float hw = hh * aspect;
			return new Vector3(p.x + (position.x * 2f - 1f) * hw, p.y + (position.y * 2f - 1f) * hh, p.z + position.z);
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 p = Position;
			float hh = HalfHeight;
			float hw = hh * aspect;
			return new Vector3((position.x - p.x) / hw / 2f + 0.5f, (position.y - p.y) / hh / 2f + 0.5f, position.z - p.z);
		}

		public Vector3 ScreenToViewportPoint(Vector3 position)
		{
			return new Vector3((position.x / ScreenWidth - rect.x) / rect.width, (position.y / ScreenHeight - rect.y) / rect.height, position.z);
		}

		public Vector3 ViewportToScreenPoint(Vector3 position)
		{
			return new Vector3((position.x * rect.width + rect.x) * ScreenWidth, (position.y * rect.height + rect.y) * ScreenHeight, position.z);
		}

		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(ScreenToViewportPoint(position));
		}

		public Vector3 WorldToScreenPoint(Vector3 position)
		{
			return ViewportToScreenPoint(WorldToViewportPoint(position));
		}

		public Ray ScreenPointToRay(Vector3 position)
		{
			Vector3 origin = ScreenToWorldPoint(position);
			// The ray always points along world forward, whatever the camera's rotation or
			// projection.
			return new Ray(new Vector3(origin.x, origin.y, Position.z), Vector3.forward);
		}

		public void Render()
		{
		}
	}
}
