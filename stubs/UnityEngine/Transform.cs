// Stands in for UnityEngine.Transform: the hierarchy and placement of a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		#region Hierarchy
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An out-of-range index throws List's ArgumentOutOfRangeException here, whereas Unity
		/// throws its own "Transform child out of bounds" exception.
		/// </summary>
		public Transform GetChild(int _index) { return children[_index]; }

		public void SetParent(Transform _parent) { SetParent(_parent, true); }
		public void SetParent(Transform _parent, bool _worldPositionStays)
		{
			if (_parent == parentT)
				return;
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			bool was = go.activeInHierarchy;
			if (parentT != null)
				parentT.children.Remove(this);
			parentT = _parent;
			if (_parent != null)
			{
				_parent.children.Add(this);
				if (_parent.go.isAsset && !go.isAsset)
					EngineHost.MakeAsset(go);
			}
			if (_worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = _parent != null ? _parent.lossyScale : Vector3.one;
				m_LocalScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			EngineHost.ActivationChanged(go, was);
		}
		static float Div(float _a, float _b) { return _b == 0f ? 0f : _a / _b; }

		public void SetSiblingIndex(int _index)
		{
			// A root object's order is left unchanged here, whereas Unity reorders root objects
			// within their scene.
			if (parentT == null)
				return;
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(_index, 0, parentT.children.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }

		/// A child by name, or by path "a/b".
		public Transform Find(string _name)
		{
			Transform t = this;
			foreach (string part in _name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in t.children)
					if (c.name == part)
					{
						next = c;
						break;
					}
				if (next == null)
					return null;
				t = next;
			}
			return t;
		}
		#endregion

		#region Placement
		public Vector3 localPosition { get { return LocalPosition; } set { LocalPosition = value; } }
		/// Where the local position is kept (a RectTransform keeps it relative to its anchors).
		internal virtual Vector3 LocalPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT != null ? parentT.TransformPoint(LocalPosition) : LocalPosition; }
			set { LocalPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentT != null ? parentT.rotation * m_LocalRotation : m_LocalRotation; }
			set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT != null ? Vector3.Scale(parentT.lossyScale, m_LocalScale) : m_LocalScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } }
		public Vector3 right { get { return rotation * Vector3.right; } }
		public Vector3 up { get { return rotation * Vector3.up; } }

		public Vector3 TransformPoint(Vector3 _p)
		{
			Vector3 p = LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, _p);
			return parentT != null ? parentT.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 _p)
		{
			Vector3 p = parentT != null ? parentT.InverseTransformPoint(_p) : _p;
			p = Quaternion.Inverse(m_LocalRotation) * (p - LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
		public Vector3 TransformDirection(Vector3 _d) { return rotation * _d; }

		public void LookAt(Transform _target) { LookAt(_target.position, Vector3.up); }
		public void LookAt(Vector3 _target, Vector3 _up)
		{
			if (_target != position)
				rotation = Quaternion.LookRotation(_target - position, _up);
		}
		public void Rotate(Vector3 _euler) { localRotation = m_LocalRotation * Quaternion.Euler(_euler); }

		/// Takes the place of _o (a Transform becoming a RectTransform).
		internal void CopyPlacement(Transform _o)
		{
			m_LocalRotation = _o.m_LocalRotation;
			m_LocalScale = _o.m_LocalScale;
			parentT = _o.parentT;
			children = _o.children;
			LocalPosition = _o.LocalPosition;
			if (parentT != null)
				parentT.children[parentT.children.IndexOf(_o)] = this;
			foreach (Transform c in children)
				c.parentT = this;
		}
		#endregion
	}
}
