// Stands in for UnityEngine.Object: the engine's null rule (a destroyed object equals null), Instantiate, Destroy.
using System;

namespace UnityEngine
{
	public class Object
	{
		[NonSerialized] internal bool destroyed;
		[NonSerialized] string objectName = "";
		[NonSerialized] static int lastID;
		[NonSerialized] readonly int id = ++lastID;

		/// <summary>
		/// Unity throws MissingReferenceException when the name of a destroyed object is read or
		/// set; here both calls go to GetName and SetName, even after the object is destroyed.
		/// </summary>
		public string name { get { return GetName(); } set { SetName(value); } }
		internal virtual string GetName() { return objectName; }
		internal virtual void SetName(string _name) { objectName = _name; }

		static bool IsNull(Object _o) { return (object)_o == null || _o.destroyed; }
		public static implicit operator bool(Object _o) { return !IsNull(_o); }
		public static bool operator ==(Object _a, Object _b)
		{
			bool an = IsNull(_a), bn = IsNull(_b);
			return an || bn ? an && bn : ReferenceEquals(_a, _b);
		}
		public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
		public override bool Equals(object _o) { return _o is Object ? this == (Object)_o : (_o == null && destroyed); }
		public override int GetHashCode() { return id; }
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		#region Instantiate
		public static T Instantiate<T>(T _original) where T : Object { return (T)Cloner.Clone(_original, null, false, null); }
		public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return (T)Cloner.Clone(_original, _parent, false, null); }
		public static T Instantiate<T>(T _original, Transform _parent, bool _worldPositionStays) where T : Object
		{
			return (T)Cloner.Clone(_original, _parent, _worldPositionStays, null);
		}
		public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation) where T : Object
		{
			return (T)Cloner.Clone(_original, null, false, new Pose(_position, _rotation));
		}
		public static T Instantiate<T>(T _original, Vector3 _position, Quaternion _rotation, Transform _parent) where T : Object
		{
			return (T)Cloner.Clone(_original, _parent, false, new Pose(_position, _rotation));
		}
		public static Object Instantiate(Object _original) { return Cloner.Clone(_original, null, false, null); }
		public static Object Instantiate(Object _original, Transform _parent) { return Cloner.Clone(_original, _parent, false, null); }
		public static Object Instantiate(Object _original, Vector3 _position, Quaternion _rotation)
		{
			return Cloner.Clone(_original, null, false, new Pose(_position, _rotation));
		}
		#endregion

		#region Find
		public static T FindObjectOfType<T>() where T : Object
		{
			T[] all = FindObjectsOfType<T>();
			return all.Length > 0 ? all[0] : null;
		}
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
			foreach (GameObject go in EngineHost.objects.ToArray())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T && (!(c is Behaviour) || ((Behaviour)c).enabled))
							list.Add((T)(object)c);
			return list.ToArray();
		}
		#endregion

		#region Destroy
		/// Destroys the object at the end of the frame (or after _delay seconds).
		public static void Destroy(Object _o) { Destroy(_o, 0f); }
		public static void Destroy(Object _o, float _delay)
		{
			if (!IsNull(_o))
				EngineHost.destroyQueue.Add(new EngineHost.Pending(_o, Time.time + _delay));
		}
		/// Keeps the object's root through scene loads.
		public static void DontDestroyOnLoad(Object _o)
		{
			GameObject go = _o is Component ? ((Component)_o).gameObject : _o as GameObject;
			Transform t = go != null ? go.transform : null;
			while (t != null && t.parent != null)
				t = t.parent;
			if (t != null)
				t.gameObject.keepOnLoad = true;
		}
		#endregion
	}

	/// A position and rotation (used by Instantiate).
	public struct Pose
	{
		public Vector3 position;
		public Quaternion rotation;
		public Pose(Vector3 _position, Quaternion _rotation) { position = _position; rotation = _rotation; }
	}
}
