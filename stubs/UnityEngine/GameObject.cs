// Stands in for UnityEngine.GameObject: active flags, layer, tag and the components of a scene object.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		[NonSerialized] internal List<Component> components = new List<Component>();
		[NonSerialized] internal bool active = true;
		/// A prefab or other asset: not in a scene, never active, gets no messages.
		[NonSerialized] internal bool isAsset;
		[NonSerialized] internal bool keepOnLoad;
		/// Made by EngineHost.NewPrefab.
		[NonSerialized] internal bool prefab;

		public int layer;
		public string tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		/// <summary>
		/// Unity always puts a new GameObject in the active scene, but here one made while
		/// EngineHost.buildingAssets is set becomes an asset, left out of EngineHost.objects and
		/// never active in the hierarchy.
		/// </summary>
		public GameObject(string _name) : this(_name, false, EngineHost.buildingAssets) { }
		public GameObject(string _name, params Type[] _components) : this(_name)
		{
			foreach (Type t in _components)
				AddComponent(t);
		}
		internal GameObject(string _name, bool _rect, bool _asset)
		{
			name = _name;
			isAsset = _asset;
			Transform t = _rect ? new RectTransform() : new Transform();
			t.go = this;
			components.Add(t);
			if (!isAsset)
				EngineHost.objects.Add(this);
			if (EngineHost.building != null)
				EngineHost.building.Add(this);
		}

		public Transform transform { get { return (Transform)components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return active; } }
		public bool activeInHierarchy
		{
			get
			{
				if (!active || isAsset || destroyed)
					return false;
				Transform p = transform.parentT;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool _value)
		{
			if (active == _value)
				return;
			bool was = activeInHierarchy;
			active = _value;
			EngineHost.ActivationChanged(this, was);
		}

		#region Components
		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type _type)
		{
			if (_type == typeof(RectTransform) && !(transform is RectTransform))
			{
				RectTransform rt = new RectTransform();
				rt.go = this;
				rt.CopyPlacement(transform);
				components[0] = rt;
				return rt;
			}
			Component c = (Component)Activator.CreateInstance(_type, true);
			c.go = this;
			Cloner.FillSerialized(c);
			components.Add(c);
			foreach (RequireComponent req in _type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(req.m_Type0) == null)
					AddComponent(req.m_Type0);
			if (activeInHierarchy)
				c.Activate();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type _type)
		{
			foreach (Component c in components)
				if (_type.IsInstanceOfType(c) && !c.destroyed)
					return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (c is T && !c.destroyed)
					list.Add((T)(object)c);
			return list.ToArray();
		}
		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool _includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(_includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool _includeInactive)
		{
			List<T> list = new List<T>();
			Collect(list, _includeInactive);
			return list.ToArray();
		}
		void Collect<T>(List<T> _list, bool _includeInactive)
		{
			if (!_includeInactive && !activeInHierarchy && !isAsset)
				return;
			_list.AddRange(GetComponents<T>());
			foreach (Transform child in transform.children)
				child.gameObject.Collect(_list, _includeInactive);
		}
		public T GetComponentInParent<T>()
		{
			for (Transform t = transform; t != null; t = t.parentT)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null && (t.gameObject.activeInHierarchy || t.gameObject.isAsset))
					return c;
			}
			return default(T);
		}
		#endregion

		#region Find
		#endregion
	}
}
