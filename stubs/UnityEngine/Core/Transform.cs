// Stand-in for UnityEngine.Transform and RectTransform: the hierarchy (parent, children in sibling order, Find by
// child name or path) and real position/rotation/scale math between local and world space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentValue;
		[NonSerialized] internal readonly List<Transform> children = new List<Transform>();
		Vector3 m_localPosition;
		Quaternion m_localRotation = Quaternion.identity;
		Vector3 m_localScale = Vector3.one;

		internal Transform() { }

		internal virtual void CopyLocalState(Transform other)
		{
			m_localPosition = other.m_localPosition;
			m_localRotation = other.m_localRotation;
			m_localScale = other.m_localScale;
		}

		internal void TakeHierarchy(Transform other)
		{
			parentValue = other.parentValue;
			if (parentValue != null)
				parentValue.children[parentValue.children.IndexOf(other)] = this;
			children.AddRange(other.children);
			foreach (Transform child in children)
				child.parentValue = this;
			other.children.Clear();
			other.parentValue = null;
		}

		public bool hasChanged { get; set; }

		public Vector3 localPosition
		{
			get { return m_localPosition; }
			set { m_localPosition = value; hasChanged = true; }
		}

		public Quaternion localRotation
		{
			get { return m_localRotation; }
			set { m_localRotation = value; hasChanged = true; }
		}

		public Vector3 localScale
		{
			get { return m_localScale; }
			set { m_localScale = value; hasChanged = true; }
		}

		internal Vector3 lossyScale
		{
			get { return parentValue == null ? m_localScale : Vector3.Scale(parentValue.lossyScale, m_localScale); }
		}

		public Vector3 position
		{
			get { return parentValue == null ? m_localPosition : parentValue.TransformPoint(m_localPosition); }
			set { localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return parentValue == null ? m_localRotation : Quaternion.Multiply(parentValue.rotation, m_localRotation); }
			set { localRotation = parentValue == null ? value : Quaternion.Multiply(Quaternion.Inverse(parentValue.rotation), value); }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.FromEuler(value); }
		}

		public Vector3 localEulerAngles
		{
			get { return m_localRotation.eulerAngles; }
			set { localRotation = Quaternion.FromEuler(value); }
		}

		public Vector3 forward
		{
			get { return Quaternion.Rotate(rotation, Vector3.forward); }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return Quaternion.Rotate(rotation, Vector3.right); }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return Quaternion.Rotate(rotation, Vector3.up); }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformDirection(Vector3 direction)
		{
			return Quaternion.Rotate(rotation, direction);
		}

		public Vector3 TransformPoint(Vector3 point)
		{
			return position + Quaternion.Rotate(rotation, Vector3.Scale(lossyScale, point));
		}

		internal Vector3 InverseTransformPoint(Vector3 point)
		{
			Vector3 local = Quaternion.Rotate(Quaternion.Inverse(rotation), point - position);
			Vector3 s = lossyScale;
			return new Vector3(s.x == 0f ? 0f : local.x / s.x, s.y == 0f ? 0f : local.y / s.y, s.z == 0f ? 0f : local.z / s.z);
		}

		public void Rotate(Vector3 eulers)
		{
			localRotation = Quaternion.Multiply(m_localRotation, Quaternion.FromEuler(eulers));
		}

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value); }
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		public Transform Find(string n)
		{
			Transform current = this;
			foreach (string part in n.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in current.children)
				{
					if (child.name == part)
					{
						next = child;
						break;
					}
				}
				if (next == null)
					return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string n)
		{
			return Find(n);
		}

		public void SetParent(Transform p)
		{
			SetParent(p, true);
		}

		public void SetParent(Transform p, bool worldPositionStays)
		{
			if (p == parentValue)
				return;
			Vector3 worldPosition = position;
			Quaternion worldRotation = rotation;
			Vector3 worldScale = lossyScale;
			bool wasActive = gameObject.activeInHierarchy;
			if (parentValue != null)
				parentValue.children.Remove(this);
			parentValue = p;
			if (p != null)
			{
				p.children.Add(this);
				Engine.MoveToScene(gameObject, p.gameObject.scene);
			}
			if (worldPositionStays)
			{
				position = worldPosition;
				rotation = worldRotation;
				Vector3 ps = p == null ? Vector3.one : p.lossyScale;
				localScale = new Vector3(ps.x == 0f ? 0f : worldScale.x / ps.x, ps.y == 0f ? 0f : worldScale.y / ps.y, ps.z == 0f ? 0f : worldScale.z / ps.z);
			}
			bool isActive = gameObject.activeInHierarchy;
			if (wasActive && !isActive)
				Engine.Deactivate(gameObject, true);
			else if (!wasActive && isActive)
				Engine.Activate(gameObject);
		}

		public void SetAsFirstSibling()
		{
			if (parentValue != null)
			{
				parentValue.children.Remove(this);
				parentValue.children.Insert(0, this);
			}
		}

		public void SetAsLastSibling()
		{
			if (parentValue != null)
			{
				parentValue.children.Remove(this);
				parentValue.children.Add(this);
			}
		}

		internal int GetSiblingIndex()
		{
			return parentValue == null ? 0 : parentValue.children.IndexOf(this);
		}

		public IEnumerator GetEnumerator()
		{
			return new List<Transform>(children).GetEnumerator();
		}
	}

	// UI placement: the anchored position is the local position; the rect is sizeDelta around the pivot.
	public sealed class RectTransform : Transform
	{
		Vector2 m_anchorMin = new Vector2(0.5f, 0.5f);
		Vector2 m_anchorMax = new Vector2(0.5f, 0.5f);
		Vector2 m_pivot = new Vector2(0.5f, 0.5f);
		Vector2 m_sizeDelta = new Vector2(100f, 100f);

		internal RectTransform() { }

		internal override void CopyLocalState(Transform other)
		{
			base.CopyLocalState(other);
			var rect = other as RectTransform;
			if (rect != null)
			{
				m_anchorMin = rect.m_anchorMin;
				m_anchorMax = rect.m_anchorMax;
				m_pivot = rect.m_pivot;
				m_sizeDelta = rect.m_sizeDelta;
			}
		}

		public Vector2 anchoredPosition
		{
			get { return localPosition; }
			set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
		}

		public Vector3 anchoredPosition3D
		{
			get { return localPosition; }
			set { localPosition = value; }
		}

		public Vector2 anchorMin { get { return m_anchorMin; } set { m_anchorMin = value; } }
		public Vector2 anchorMax { get { return m_anchorMax; } set { m_anchorMax = value; } }
		public Vector2 pivot { get { return m_pivot; } set { m_pivot = value; } }
		public Vector2 sizeDelta { get { return m_sizeDelta; } set { m_sizeDelta = value; } }

		public Rect rect
		{
			get { return new Rect(-m_pivot.x * m_sizeDelta.x, -m_pivot.y * m_sizeDelta.y, m_sizeDelta.x, m_sizeDelta.y); }
		}

		public Vector2 offsetMin
		{
			get { return anchoredPosition - new Vector2(m_sizeDelta.x * m_pivot.x, m_sizeDelta.y * m_pivot.y); }
			set
			{
				Vector2 max = offsetMax;
				SetOffsets(value, max);
			}
		}

		public Vector2 offsetMax
		{
			get { return anchoredPosition + new Vector2(m_sizeDelta.x * (1f - m_pivot.x), m_sizeDelta.y * (1f - m_pivot.y)); }
			set
			{
				Vector2 min = offsetMin;
				SetOffsets(min, value);
			}
		}

		void SetOffsets(Vector2 min, Vector2 max)
		{
			m_sizeDelta = max - min;
			anchoredPosition = min + new Vector2(m_sizeDelta.x * m_pivot.x, m_sizeDelta.y * m_pivot.y);
		}

		// The rectangle in world space (screen pixels for an overlay canvas).
		internal Rect worldRect
		{
			get
			{
				Vector3 s = lossyScale;
				Vector3 p = position;
				Rect r = rect;
				return new Rect(p.x + r.x * s.x, p.y + r.y * s.y, r.width * s.x, r.height * s.y);
			}
		}
	}
}
