// Stands in for the engine's serialization as Instantiate uses it: copies the serialized fields of a hierarchy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

#pragma warning disable SYSLIB0050 // the field flag NotSerialized is what [NonSerialized] sets

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly engine = typeof(Object).Assembly;
		static int depth;

		internal static Object Clone(Object _original, Transform _parent, bool _worldPositionStays, Pose? _pose)
		{
			if (_original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject source = _original is Component ? ((Component)_original).gameObject : _original as GameObject;
			if (source == null)
			{
				Object copy = (Object)Activator.CreateInstance(_original.GetType(), true);
				CopyFields(_original, copy, new Dictionary<Object, Object>());
				copy.name = _original.name + "(Clone)";
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>();
			GameObject root = CopyTree(source, null, map);
			foreach (KeyValuePair<Object, Object> pair in map)
				if (pair.Key is Component)
					CopyFields(pair.Key, pair.Value, map);
			root.name = source.name + "(Clone)";
			List<GameObject> tree = new List<GameObject>();
			EngineHost.Subtree(root, tree);
			foreach (GameObject go in tree)
			{
				go.isAsset = EngineHost.buildingAssets;
				if (!go.isAsset)
					EngineHost.objects.Add(go);
			}
			if (_pose.HasValue)
			{
				root.transform.position = _pose.Value.position;
				root.transform.rotation = _pose.Value.rotation;
			}
			if (_parent != null)
				root.transform.SetParent(_parent, _worldPositionStays || _pose.HasValue);
			if (root.activeInHierarchy)
				EngineHost.ActivationChanged(root, false);
			return _original is Component ? map[_original] : root;
		}

		/// Copies the objects and components of a tree, unlinked, without messages.
		static GameObject CopyTree(GameObject _source, Transform _parent, Dictionary<Object, Object> _map)
		{
			GameObject go = new GameObject(_source.name, _source.transform is RectTransform, true);
			go.active = _source.active;
			go.layer = _source.layer;
			go.tag = _source.tag;
			_map[_source] = go;
			_map[_source.transform] = go.transform;
			for (int i = 1; i < _source.components.Count; i++)
			{
				Component c = (Component)Activator.CreateInstance(_source.components[i].GetType(), true);
				c.go = go;
				go.components.Add(c);
				_map[_source.components[i]] = c;
			}
			if (_parent != null)
			{
				go.transform.parentT = _parent;
				_parent.children.Add(go.transform);
			}
			foreach (Transform child in _source.transform.children)
				CopyTree(child.gameObject, go.transform, _map);
			return go;
		}

		/// Gives the null serialized fields of a new component what the engine's serialization would: new
		/// instances of serializable classes, empty arrays, lists and strings.
		internal static void FillSerialized(object _target)
		{
			for (Type t = _target.GetType(); t != null && t.Assembly != engine; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (IsSerialized(f) && f.GetValue(_target) == null && !typeof(Object).IsAssignableFrom(f.FieldType))
						f.SetValue(_target, Copy(null, f.FieldType, null));
		}

		static void CopyFields(object _from, object _to, Dictionary<Object, Object> _map)
		{
			for (Type t = _from.GetType(); t != null && t != typeof(Object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
					if (t.Assembly == engine ? (f.Attributes & FieldAttributes.NotSerialized) == 0 && !f.IsStatic && !f.IsInitOnly : IsSerialized(f))
						f.SetValue(_to, Copy(f.GetValue(_from), f.FieldType, _map));
		}

		/// Unity serializes public or [SerializeField] instance fields of a serializable type, unless [NonSerialized].
		static bool IsSerialized(FieldInfo _f)
		{
			return !_f.IsStatic && !_f.IsInitOnly && !_f.IsLiteral && (_f.Attributes & FieldAttributes.NotSerialized) == 0
				&& (_f.IsPublic || _f.IsDefined(typeof(SerializeField), true)) && IsSerializable(_f.FieldType);
		}

		static bool IsSerializable(Type _t)
		{
			// This accepts nested containers such as int[][] or List<int[]> whenever the innermost
			// element type is serializable, unlike Unity, whose serializer skips jagged arrays and
			// nested container types.
			if (_t.IsArray)
				return _t.GetArrayRank() == 1 && IsSerializable(_t.GetElementType());
			if (_t.IsGenericType && _t.GetGenericTypeDefinition() == typeof(List<>))
				return IsSerializable(_t.GetGenericArguments()[0]);
			return _t.IsPrimitive || _t.IsEnum || _t == typeof(string) || typeof(Object).IsAssignableFrom(_t)
				|| (_t.Assembly == engine && _t.IsValueType)
				|| (_t.IsDefined(typeof(SerializableAttribute), false) && !_t.IsAbstract && !typeof(Delegate).IsAssignableFrom(_t)
					&& _t.Assembly != typeof(object).Assembly);
		}

		/// A copy of a serialized value: references to copied objects point at their copies.
		static object Copy(object _value, Type _type, Dictionary<Object, Object> _map)
		{
			if (_value is Object)
			{
				Object o;
				return _map != null && _map.TryGetValue((Object)_value, out o) ? o : _value;
			}
			if (_type.IsArray)
			{
				Array src = _value as Array;
				Array a = Array.CreateInstance(_type.GetElementType(), src != null ? src.Length : 0);
				for (int i = 0; i < a.Length; i++)
					a.SetValue(Copy(src.GetValue(i), _type.GetElementType(), _map), i);
				return a;
			}
			if (_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList l = (IList)Activator.CreateInstance(_type);
				if (_value != null)
					foreach (object e in (IList)_value)
						l.Add(Copy(e, _type.GetGenericArguments()[0], _map));
				return l;
			}
			if (_type == typeof(string))
				return _value ?? "";
			if (_type.IsPrimitive || _type.IsEnum || (_type.Assembly == engine && _type.IsValueType) || !IsSerializable(_type))
				return _value;
			if (_value == null && (_type.IsInterface || typeof(Object).IsAssignableFrom(_type)))
				return null;
			object copy = _type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null || _type.IsValueType ? Activator.CreateInstance(_type, true)
				: System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(_type);
			if (_value != null)
				CopyFields(_value, copy, _map ?? new Dictionary<Object, Object>());
			else if (depth < 8)
			{
				// the engine stops filling nested classes at a small depth
				depth++;
				FillSerialized(copy);
				depth--;
			}
			return copy;
		}
	}
}
