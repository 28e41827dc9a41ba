// Stand-in for UnityEngine.Transform: hierarchy (parent/children/sibling order) and position/rotation/scale kept as state.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}

	public class Transform : Component, IEnumerable
	{
		internal Transform m_Parent;

		internal readonly List<Transform> m_Children = new List<Transform>();

		internal Vector3 m_LocalPosition = new Vector3(0f, 0f, 0f);

		internal Quaternion m_LocalRotation = new Quaternion(0f, 0f, 0f, 1f);

		internal Vector3 m_LocalScale = new Vector3(1f, 1f, 1f);

		private Vector3 m_EulerHint;

		private bool m_HasEulerHint;

		internal Transform()
		{
		}

		public bool hasChanged { get; set; }

		public Transform parent
		{
			get
			{
				return m_Parent;
			}
			set
			{
				SetParent(value, true);
			}
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while (t.m_Parent != null)
				{
					t = t.m_Parent;
				}
				return t;
			}
		}

		public int childCount
		{
			get
			{
				return m_Children.Count;
			}
		}

		public Vector3 localPosition
		{
			get
			{
				return m_LocalPosition;
			}
			set
			{
				m_LocalPosition = value;
				hasChanged = true;
			}
		}

		public Quaternion localRotation
		{
			get
			{
				return m_LocalRotation;
			}
			set
			{
				m_LocalRotation = value;
				m_HasEulerHint = false;
				hasChanged = true;
			}
		}

		public Vector3 localScale
		{
			get
			{
				return m_LocalScale;
			}
			set
			{
				m_LocalScale = value;
				hasChanged = true;
			}
		}

		public Vector3 localEulerAngles
		{
			get
			{
				if (m_HasEulerHint)
				{
					return m_EulerHint;
				}
				return m_LocalRotation.eulerAngles;
			}
			set
			{
				m_LocalRotation = Quaternion.Euler(value);
				m_EulerHint = value;
				m_HasEulerHint = true;
				hasChanged = true;
			}
		}

		public Vector3 position
		{
			get
			{
				return m_Parent == null ? m_LocalPosition : m_Parent.TransformPoint(m_LocalPosition);
			}
			set
			{
				localPosition = m_Parent == null ? value : m_Parent.InverseTransformPoint(value);
			}
		}

		public Quaternion rotation
		{
			get
			{
				return m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
			}
			set
			{
				localRotation = m_Parent == null ? value : Quaternion.Inverse(m_Parent.rotation) * value;
			}
		}

		public Vector3 eulerAngles
		{
			get
			{
				if (m_Parent == null)
				{
					return localEulerAngles;
				}
				return rotation.eulerAngles;
			}
			set
			{
				if (m_Parent == null)
				{
					localEulerAngles = value;
				}
				else
				{
					rotation = Quaternion.Euler(value);
				}
			}
		}

		/// <summary>
		/// Multiplies local scales axis by axis up the chain and ignores rotation, unlike Unity,
		/// which takes lossyScale from the world matrix, so results differ under rotated,
		/// non-uniformly scaled parents. Example: a child at (2,1,1) under a parent at (1,3,1)
		/// gives (2,3,1) whatever the parent's rotation.
		/// </summary>
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = m_LocalScale;
				for (Transform p = m_Parent; p != null; p = p.m_Parent)
				{
					s = Vector3.Scale(s, p.m_LocalScale);
				}
				return s;
			}
		}

		public Vector3 right
		{
			get
			{
				return rotation * Vector3.right;
			}
			set
			{
				rotation = Quaternion.FromToRotation(Vector3.right, value);
			}
		}

		public Vector3 up
		{
			get
			{
				return rotation * Vector3.up;
			}
			set
			{
				rotation = Quaternion.FromToRotation(Vector3.up, value);
			}
		}

		public Vector3 forward
		{
			get
			{
				return rotation * Vector3.forward;
			}
			set
			{
				rotation = Quaternion.LookRotation(value);
			}
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == this || (p != null && p.IsChildOf(this)))
			{
				return;
			}
			Vector3 worldPos = position;
			Quaternion worldRot = rotation;
			Vector3 worldScale = lossyScale;
			if (m_Parent != null)
			{
				m_Parent.m_Children.Remove(this);
			}
			m_Parent = p;
			if (p != null)
			{
				p.m_Children.Add(this);
			}
			if (worldPositionStays)
			{
				position = worldPos;
				rotation = worldRot;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				m_LocalScale = new Vector3(Div(worldScale.x, ps.x), Div(worldScale.y, ps.y), Div(worldScale.z, ps.z));
			}
			hasChanged = true;
			if (m_GameObject != null)
			{
				Engine.OnParentChanged(m_GameObject);
			}
		}

		public void SetPositionAndRotation(Vector3 position, Quaternion rotation)
		{
			this.position = position;
			this.rotation = rotation;
		}

		private static float Div(float a, float b)
		{
			return b == 0f ? a : a / b;
		}

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= m_Children.Count)
			{
				throw new UnityException("Transform child out of bounds");
			}
			return m_Children[index];
		}

		public Transform Find(string n)
		{
			if (n == null)
			{
				return null;
			}
			Transform t = this;
			foreach (string part in n.Split('/'))
			{
				if (part.Length == 0)
				{
					continue;
				}
				Transform found = null;
				foreach (Transform c in t.m_Children)
				{
					if (!c.m_Destroyed && c.m_GameObject.name == part)
					{
						found = c;
						break;
					}
				}
				if (found == null)
				{
					return null;
				}
				t = found;
			}
			return t;
		}

		[Obsolete("use Find")]
		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public int GetSiblingIndex()
		{
			return m_Parent == null ? Engine.GetRootIndex(this) : m_Parent.m_Children.IndexOf(this);
		}

		public void SetSiblingIndex(int index)
		{
			// A root transform keeps its place here, unlike Unity, which reorders root objects
			// within their scene.
			if (m_Parent == null)
			{
				return;
			}
			List<Transform> list = m_Parent.m_Children;
			list.Remove(this);
			if (index < 0)
			{
				index = 0;
			}
			if (index > list.Count)
			{
				index = list.Count;
			}
			list.Insert(index, this);
		}

		public void SetAsFirstSibling()
		{
			SetSiblingIndex(0);
		}

		public void SetAsLastSibling()
		{
			SetSiblingIndex(int.MaxValue);
		}

		public void DetachChildren()
		{
			foreach (Transform c in m_Children.ToArray())
			{
				c.SetParent(null, true);
			}
		}

		public bool IsChildOf(Transform parent)
		{
			for (Transform t = this; t != null; t = t.m_Parent)
			{
				if (t == parent)
				{
					return true;
				}
			}
			return false;
		}

		public IEnumerator GetEnumerator()
		{
			// Enumerates a snapshot, so children moved or removed during the loop are still
			// visited, unlike Unity, whose enumerator reads the live child list by index.
			return m_Children.ToArray().GetEnumerator();
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 q = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, p);
			return m_Parent == null ? q : m_Parent.TransformPoint(q);
		}

		public Vector3 TransformPoint(float x, float y, float z)
		{
			return TransformPoint(new Vector3(x, y, z));
		}

		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 local = m_Parent == null ? p : m_Parent.InverseTransformPoint(p);
			Vector3 v = Quaternion.Inverse(m_LocalRotation) * (local - m_LocalPosition);
			return new Vector3(Div(v.x, m_LocalScale.x), Div(v.y, m_LocalScale.y), Div(v.z, m_LocalScale.z));
		}

		public Vector3 InverseTransformPoint(float x, float y, float z)
		{
			return InverseTransformPoint(new Vector3(x, y, z));
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return rotation * direction;
		}

		public Vector3 InverseTransformDirection(Vector3 direction)
		{
			return Quaternion.Inverse(rotation) * direction;
		}

		public Vector3 TransformVector(Vector3 vector)
		{
			return TransformPoint(vector) - TransformPoint(Vector3.zero);
		}

		public Vector3 InverseTransformVector(Vector3 vector)
		{
			return InverseTransformPoint(vector) - InverseTransformPoint(Vector3.zero);
		}

		public void Translate(Vector3 translation)
		{
			Translate(translation, Space.Self);
		}

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World)
			{
				position = position + translation;
			}
			else
			{
				position = position + TransformDirection(translation);
			}
		}

		public void Translate(float x, float y, float z)
		{
			Translate(new Vector3(x, y, z), Space.Self);
		}

		public void Translate(float x, float y, float z, Space relativeTo)
		{
			Translate(new Vector3(x, y, z), relativeTo);
		}

		public void Translate(Vector3 translation, Transform relativeTo)
		{
			position = position + (relativeTo == null ? translation : relativeTo.TransformDirection(translation));
		}

		public void Rotate(Vector3 eulers)
		{
			Rotate(eulers, Space.Self);
		}

		public void Rotate(Vector3 eulers, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulers);
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void Rotate(float xAngle, float yAngle, float zAngle)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), Space.Self);
		}

		public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo)
		{
			Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
		}

		public void Rotate(Vector3 axis, float angle)
		{
			Rotate(axis, angle, Space.Self);
		}

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			if (relativeTo == Space.Self)
			{
				localRotation = m_LocalRotation * q;
			}
			else
			{
				rotation = q * rotation;
			}
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		public void LookAt(Transform target)
		{
			if (target != null)
			{
				LookAt(target.position, Vector3.up);
			}
		}

		public void LookAt(Transform target, Vector3 worldUp)
		{
			if (target != null)
			{
				LookAt(target.position, worldUp);
			}
		}

		public void LookAt(Vector3 worldPosition)
		{
			LookAt(worldPosition, Vector3.up);
		}

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f)
			{
				rotation = Quaternion.LookRotation(dir, worldUp);
			}
		}
	}
}
