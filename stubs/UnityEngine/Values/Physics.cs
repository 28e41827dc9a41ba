// Stand-in for UnityEngine's physics types (colliders, rigidbodies, joints, rays, Physics/Physics2D queries): state only, queries hit nothing.
using System;

namespace UnityEngine
{
	public struct Ray
	{
		Vector3 m_Origin;
		Vector3 m_Direction;

		public Ray(Vector3 origin, Vector3 direction)
		{
			m_Origin = origin;
			m_Direction = direction.normalized;
		}

		public Vector3 origin { get { return m_Origin; } set { m_Origin = value; } }
		public Vector3 direction { get { return m_Direction; } set { m_Direction = value.normalized; } }

		public Vector3 GetPoint(float distance)
		{
			return m_Origin + m_Direction * distance;
		}
	}

	public struct RaycastHit
	{
		public Collider collider { get; set; }
		public Vector3 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; set; }
		public Vector2 point { get; set; }
		public float distance { get; set; }
		public Transform transform { get { return collider != null ? collider.transform : null; } }

		public static implicit operator bool(RaycastHit2D hit)
		{
			return hit.collider != null;
		}
	}

	public class Collider : Component
	{
		public Collider()
		{
			enabled = true;
		}

		public bool enabled { get; set; }
		public bool isTrigger { get; set; }

		public virtual Bounds bounds
		{
			get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
		}
	}

	public class BoxCollider : Collider
	{
		public BoxCollider()
		{
			size = Vector3.one;
		}

		public Vector3 center { get; set; }
		public Vector3 size { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform != null ? transform.lossyScale : Vector3.one;
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				// Scales center and size by lossyScale but ignores rotation. Unity's bounds
				// enclose the rotated collider.
				return new Bounds(p + Vector3.Scale(center, s), Vector3.Scale(size, s));
			}
		}
	}

	public class Collider2D : Behaviour
	{
		public Collider2D()
		{
		}

		public bool isTrigger { get; set; }
		public Vector2 offset { get; set; }

		public virtual Bounds bounds
		{
			get { return new Bounds(transform != null ? transform.position : Vector3.zero, Vector3.zero); }
		}

		public bool OverlapPoint(Vector2 point)
		{
			// Tests the point against the bounds box only. A CircleCollider2D or PolygonCollider2D
			// has zero-size bounds at its position, so only that exact point hits, whereas Unity
			// tests the collider's real shape.
			return bounds.Contains(new Vector3(point.x, point.y, bounds.center.z));
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public BoxCollider2D()
		{
			size = Vector2.one;
		}

		public Vector2 size { get; set; }

		public override Bounds bounds
		{
			get
			{
				Vector3 s = transform != null ? transform.lossyScale : Vector3.one;
				Vector3 p = transform != null ? transform.position : Vector3.zero;
				return new Bounds(p + Vector3.Scale(offset, s), Vector3.Scale(size, s));
			}
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public CircleCollider2D()
		{
			radius = 0.5f;
		}

		public float radius { get; set; }
	}

	public class PolygonCollider2D : Collider2D
	{
		public PolygonCollider2D()
		{
		}

		public Vector2[] points { get; set; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; set; }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public Vector2 relativeVelocity { get; set; }
	}

	public struct JointMotor2D
	{
		public float motorSpeed { get; set; }
		public float maxMotorTorque { get; set; }
	}

	public struct JointAngleLimits2D
	{
		public float min { get; set; }
		public float max { get; set; }
	}

	public class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody { get; set; }
	}

	public class HingeJoint2D : Joint2D
	{
		public HingeJoint2D()
		{
		}

		public bool useMotor { get; set; }
		public bool useLimits { get; set; }
		public JointMotor2D motor { get; set; }
		public JointAngleLimits2D limits { get; set; }
		public float jointAngle { get; set; }
		public float jointSpeed { get; set; }
	}

	public enum RigidbodyType2D
	{
		Dynamic,
		Kinematic,
		Static
	}

	public class Rigidbody2D : Component
	{
		public Rigidbody2D()
		{
			mass = 1f;
			gravityScale = 1f;
			simulated = true;
		}

		public Vector2 velocity { get; set; }
		public float angularVelocity { get; set; }
		public float mass { get; set; }
		public float gravityScale { get; set; }
		public bool isKinematic { get; set; }
		public bool simulated { get; set; }
		public RigidbodyType2D bodyType { get; set; }

		/// <summary>
		/// AddForce and AddTorque are empty, so velocity and angularVelocity do not change, unlike
		/// Unity.
		/// </summary>
		public void AddForce(Vector2 force)
		{
		}

		public void AddTorque(float torque)
		{
		}
	}

	public class Rigidbody : Component
	{
		public Rigidbody()
		{
			mass = 1f;
			useGravity = true;
		}

		public Vector3 velocity { get; set; }
		public Vector3 angularVelocity { get; set; }
		public float mass { get; set; }
		public bool useGravity { get; set; }
		public bool isKinematic { get; set; }

		public void AddForce(Vector3 force)
		{
		}
	}

	public static class Physics
	{
		/// <summary>
		/// Raycasts here never hit and leave hitInfo at its default, while Unity tests the ray
		/// against scene colliders.
		/// </summary>
		public static bool Raycast(Ray ray, out RaycastHit hitInfo)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance)
		{
			hitInfo = new RaycastHit();
			return false;
		}

		public static bool Raycast(Vector3 origin, Vector3 direction)
		{
			return false;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
		}
	}

	public static class Physics2D
	{
		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction)
		{
			return new RaycastHit2D();
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance)
		{
			return new RaycastHit2D();
		}

		/// <summary>
		/// Always null, even over a collider whose own OverlapPoint would be true; Unity returns
		/// the collider there.
		/// </summary>
		public static Collider2D OverlapPoint(Vector2 point)
		{
			return null;
		}

		public static void IgnoreLayerCollision(int layer1, int layer2)
		{
		}

		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore)
		{
		}
	}
}
