// Stands in for UnityEngine.Component: a part of a GameObject.
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		[NonSerialized] internal GameObject go;

		public GameObject gameObject { get { return go; } }
		public Transform transform { get { return go.transform; } }
		internal override string GetName() { return go != null ? go.name : base.GetName(); }
		internal override void SetName(string _name) { if (go != null) go.name = _name; else base.SetName(_name); }

		public T GetComponent<T>() { return go.GetComponent<T>(); }
		public Component GetComponent(Type _type) { return go.GetComponent(_type); }
		public T[] GetComponents<T>() { return go.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool _includeInactive) { return go.GetComponentInChildren<T>(_includeInactive); }
		public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive) { return go.GetComponentsInChildren<T>(_includeInactive); }
		public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }

		/// The object became active in the hierarchy (or the component was added to an active one).
		internal virtual void Activate() { }
		/// The object stops being active in the hierarchy.
		internal virtual void Deactivate() { }
		/// Called once before the component is destroyed.
		internal virtual void Destroyed() { }
		/// One frame of what the component plays over time.
		internal virtual void Tick() { }
	}
}
