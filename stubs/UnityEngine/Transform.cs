// Stands in for UnityEngine.Transform: the hierarchy and placement of a GameObject.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World, Self }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentT;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		[SerializeField] Vector3 m_LocalPosition = Vector3.zero;
		[SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
		[SerializeField] Vector3 m_LocalScale = Vector3.one;

		#region Hierarchy
		public Transform parent { get { return parentT; } set { SetParent(value, true); } }
		public Transform root { get { Transform t = this; while (t.parentT != null) t = t.parentT; return t; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int _index) { return children[_index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		public bool IsChildOf(Transform _parent)
		{
			for (Transform t = this; t != null; t = t.parentT)
				if (t == _parent)
					return true;
			return false;
		}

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

		public int GetSiblingIndex() { return parentT != null ? parentT.children.IndexOf(this) : EngineHost.RootIndex(go); }
		public void SetSiblingIndex(int _index)
		{
			if (parentT == null)
				return;
			parentT.children.Remove(this);
			parentT.children.Insert(Mathf.Clamp(_index, 0, parentT.children.Count), this);
		}
		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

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
		public Vector3 localPosition { get { return m_LocalPosition; } set { m_LocalPosition = value; } }
		public Quaternion localRotation { get { return m_LocalRotation; } set { m_LocalRotation = Quaternion.Normalize(value); } }
		public Vector3 localScale { get { return m_LocalScale; } set { m_LocalScale = value; } }
		public Vector3 localEulerAngles { get { return m_LocalRotation.eulerAngles; } set { m_LocalRotation = Quaternion.Euler(value); } }

		public Vector3 position
		{
			get { return parentT != null ? parentT.TransformPoint(m_LocalPosition) : m_LocalPosition; }
			set { m_LocalPosition = parentT != null ? parentT.InverseTransformPoint(value) : value; }
		}
		public Quaternion rotation
		{
			get { return parentT != null ? parentT.rotation * m_LocalRotation : m_LocalRotation; }
			set { localRotation = parentT != null ? Quaternion.Inverse(parentT.rotation) * value : value; }
		}
		public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
		public Vector3 lossyScale { get { return parentT != null ? Vector3.Scale(parentT.lossyScale, m_LocalScale) : m_LocalScale; } }

		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }
		public Vector3 up { get { return rotation * Vector3.up; } set { rotation = Quaternion.FromToRotation(Vector3.up, value); } }

		public Vector3 TransformPoint(Vector3 _p)
		{
			Vector3 p = m_LocalPosition + m_LocalRotation * Vector3.Scale(m_LocalScale, _p);
			return parentT != null ? parentT.TransformPoint(p) : p;
		}
		public Vector3 InverseTransformPoint(Vector3 _p)
		{
			Vector3 p = parentT != null ? parentT.InverseTransformPoint(_p) : _p;
			p = Quaternion.Inverse(m_LocalRotation) * (p - m_LocalPosition);
			return new Vector3(Div(p.x, m_LocalScale.x), Div(p.y, m_LocalScale.y), Div(p.z, m_LocalScale.z));
		}
		public Vector3 TransformDirection(Vector3 _d) { return rotation * _d; }
		public Vector3 InverseTransformDirection(Vector3 _d) { return Quaternion.Inverse(rotation) * _d; }
		public Vector3 TransformVector(Vector3 _v) { return TransformPoint(_v) - TransformPoint(Vector3.zero); }
		public Vector3 InverseTransformVector(Vector3 _v) { return InverseTransformPoint(_v) - InverseTransformPoint(Vector3.zero); }

		public void LookAt(Transform _target) { LookAt(_target.position, Vector3.up); }
		public void LookAt(Vector3 _target) { LookAt(_target, Vector3.up); }
		public void LookAt(Vector3 _target, Vector3 _up)
		{
			if (_target != position)
				rotation = Quaternion.LookRotation(_target - position, _up);
		}
		public void Rotate(Vector3 _euler) { Rotate(_euler, Space.Self); }
		public void Rotate(float _x, float _y, float _z) { Rotate(new Vector3(_x, _y, _z), Space.Self); }
		public void Rotate(Vector3 _euler, Space _space)
		{
			Quaternion q = Quaternion.Euler(_euler);
			if (_space == Space.Self)
				localRotation = m_LocalRotation * q;
			else
				rotation = q * rotation;
		}
		public void Rotate(Vector3 _axis, float _angle) { Rotate(_axis, _angle, Space.Self); }
		public void Rotate(Vector3 _axis, float _angle, Space _space)
		{
			if (_space == Space.Self)
				localRotation = m_LocalRotation * Quaternion.AngleAxis(_angle, _axis);
			else
				rotation = Quaternion.AngleAxis(_angle, _axis) * rotation;
		}
		public void RotateAround(Vector3 _point, Vector3 _axis, float _angle)
		{
			Quaternion q = Quaternion.AngleAxis(_angle, _axis);
			position = _point + q * (position - _point);
			rotation = q * rotation;
		}
		public void Translate(Vector3 _v) { Translate(_v, Space.Self); }
		public void Translate(float _x, float _y, float _z) { Translate(new Vector3(_x, _y, _z), Space.Self); }
		public void Translate(Vector3 _v, Space _space) { position += _space == Space.Self ? TransformDirection(_v) : _v; }

		internal void CopyPlacement(Transform _o)
		{
			m_LocalPosition = _o.m_LocalPosition;
			m_LocalRotation = _o.m_LocalRotation;
			m_LocalScale = _o.m_LocalScale;
			parentT = _o.parentT;
			children = _o.children;
			if (parentT != null)
				parentT.children[parentT.children.IndexOf(_o)] = this;
			foreach (Transform c in children)
				c.parentT = this;
		}
		#endregion
	}
}
