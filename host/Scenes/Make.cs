using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// Makes the objects of a scene as the scene file holds them: objects in a hierarchy, their
	/// components, the serialized fields left empty filled as the engine fills them on load
	/// (strings empty, arrays and lists empty, serializable classes constructed) and every widget or
	/// asset slot the scene fills given a blank child or placeholder (an animator slot: the object's
	/// own animator, else one that only keeps its parameters).
	/// </summary>
	public static class Make
	{
		private static List<GameObject> building = new List<GameObject>();
		private static Dictionary<Component, string[]> left = new Dictionary<Component, string[]>();

		/// <summary>
		/// The root objects of the scene loaded last.
		/// </summary>
		public static List<GameObject> roots = new List<GameObject>();

		public static GameObject Object(string _name, Transform _parent, bool _active = true)
		{
			GameObject obj = new GameObject(_name);
			if(_parent != null){
				obj.transform.SetParent(_parent, false);
			}
			else{
				building.Add(obj);
			}
			obj.SetActive(_active);
			return obj;
		}

		/// <summary>
		/// Ends building a scene (the engine wakes it after): fills what is left of every game
		/// component of the scene's objects.
		/// </summary>
		public static void Finish()
		{
			roots = new List<GameObject>(building);
			building.Clear();
			foreach(GameObject root in roots)
			{
				foreach(MonoBehaviour component in root.GetComponentsInChildren<MonoBehaviour>(true))
				{
					string[] keep;
					if(component.GetType().Assembly == typeof(Game).Assembly){
						Fill(component, left.TryGetValue(component, out keep) ? keep : new string[0]);
					}
				}
			}
			left.Clear();
		}

		/// <summary>
		/// Slots the scene leaves empty on that component: Finish does not fill them.
		/// </summary>
		public static T Leave<T>(T _component, params string[] _fields) where T : Component
		{
			left[_component] = _fields;
			return _component;
		}

		/// <summary>
		/// The first component of that type in the scene being built, inactive ones included (for an
		/// area's hook to give an object of another area its data).
		/// </summary>
		public static T Find<T>()
		{
			foreach(GameObject root in building)
			{
				T found = root.GetComponentInChildren<T>(true);
				if(found != null){
					return found;
				}
			}
			return default(T);
		}

		/// <summary>
		/// Every component of that type in the scene loaded last, inactive ones included.
		/// </summary>
		public static List<T> All<T>()
		{
			List<T> all = new List<T>();
			foreach(GameObject root in roots)
			{
				if(root){
					all.AddRange(root.GetComponentsInChildren<T>(true));
				}
			}
			return all;
		}

		public static T Child<T>(Transform _parent, string _name, bool _active = true) where T : Component
		{
			return Object(_name, _parent, _active).AddComponent<T>();
		}

		/// <summary>
		/// A button the player can press: the scene wires its click to the target's method (with
		/// the argument, for a method that takes one).
		/// </summary>
		public static Button Button(Transform _parent, string _name, Component _target, string _method, string _argument = null)
		{
			Button button = Child<Button>(_parent, _name);
			Wire(button, _target, _method, _argument);
			return button;
		}

		public static Click Wire(Component _control, Component _target, string _method, string _argument = null)
		{
			Click click = _control.gameObject.AddComponent<Click>();
			click.target = _target;
			click.method = _method;
			click.argument = _argument;
			return click;
		}

		/// <summary>
		/// Fills what the scene leaves to defaults or to blank widgets; fields already set and the
		/// names given stay as they are.
		/// </summary>
		public static T Fill<T>(T _component, params string[] _keep) where T : Component
		{
			Fill(_component, _component.transform, new List<string>(_keep), 0);
			return _component;
		}

		private static void Fill(object _target, Transform _owner, List<string> _keep, int _depth)
		{
			for(Type t=_target.GetType(); t!=null && t!=typeof(MonoBehaviour) && t!=typeof(object); t=t.BaseType)
			{
				foreach(FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if(_keep.Contains(field.Name) || !IsSerialized(field)){
						continue;
					}
					object current = field.GetValue(_target);
					if(current != null){
						FillInside(current, _owner, _depth);
						continue;
					}
					object value = Blank(field.FieldType, field.Name, _owner, _depth);
					if(value != null){
						field.SetValue(_target, value);
					}
				}
			}
		}

		/// <summary>
		/// The data entries already there (serializable classes, alone or in arrays) get their
		/// empty fields filled too.
		/// </summary>
		private static void FillInside(object _value, Transform _owner, int _depth)
		{
			if(_depth >= 3 || _value is string || _value is UnityEngine.Object){
				return;
			}
			if(_value is Array){
				foreach(object item in (Array)_value)
				{
					if(item != null && IsData(item.GetType())){
						Fill(item, _owner, new List<string>(), _depth + 1);
					}
				}
			}
			else if(IsData(_value.GetType())){
				Fill(_value, _owner, new List<string>(), _depth + 1);
			}
		}

		private static bool IsData(Type _type)
		{
			return _type.IsClass && !typeof(UnityEngine.Object).IsAssignableFrom(_type) && _type.IsDefined(typeof(SerializableAttribute), false) && _type.Assembly == typeof(Game).Assembly;
		}

		private static bool IsSerialized(FieldInfo _field)
		{
			if(_field.IsInitOnly || _field.IsDefined(typeof(NonSerializedAttribute), false)){
				return false;
			}
			return _field.IsPublic || _field.IsDefined(typeof(SerializeField), false);
		}

		private static object Blank(Type _type, string _name, Transform _owner, int _depth)
		{
			if(_type == typeof(string)){
				return string.Empty;
			}
			if(_type.IsArray){
				return Array.CreateInstance(_type.GetElementType(), 0);
			}
			if(_type.IsGenericType && _type.GetGenericTypeDefinition() == typeof(List<>)){
				return Activator.CreateInstance(_type);
			}
			if(_type == typeof(GameObject)){
				return Object(_name, _owner);
			}
			if(_type == typeof(Transform)){
				return Object(_name, _owner).transform;
			}
			if(_type == typeof(Animator)){
				Animator animator = _owner.GetComponent<Animator>();
				return animator != null ? animator : Animators.Plain(_owner.gameObject);
			}
			if(typeof(Component).IsAssignableFrom(_type)){
				if(_type.IsAbstract || _type == typeof(Camera)){
					return null;
				}
				Component widget = Object(_name, _owner).AddComponent(_type);
				if(_depth < 2 && widget is MonoBehaviour){
					Fill(widget, widget.transform, new List<string>(), _depth + 1);
				}
				return widget;
			}
			if(typeof(UnityEngine.Object).IsAssignableFrom(_type)){
				return Assets.Blank(_type, _name);
			}
			if(_type.IsClass && !_type.IsAbstract && _type.IsDefined(typeof(SerializableAttribute), false) && _type.GetConstructor(Type.EmptyTypes) != null){
				object item = Activator.CreateInstance(_type);
				if(_depth < 3){
					Fill(item, _owner, new List<string>(), _depth + 1);
				}
				return item;
			}
			return null;
		}
	}
}
