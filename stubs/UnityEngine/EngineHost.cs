// Stands in for the engine's player loop: what the host calls to run frames, plus the stand-in's own bookkeeping.
//
// Host-facing API:
//   EngineHost.Step(float _dt)       runs one frame of _dt seconds: Start, physics triggers, Update, Invoke,
//                                    coroutines, animators/animations/particles/audio, LateUpdate,
//                                    end-of-frame coroutines, then the Destroy calls due.
//   EngineHost.Reset()               drops every object, scene and prefab registration, resource, the in-memory
//                                    PlayerPrefs, the clock, input, recorded calls: a fresh engine.
//   EngineHost.NewPrefab(string)     a GameObject that is an asset (no scene, no messages) for Resources.Register
//                                    or a prefab field; children parented under it become assets too.
//   EngineHost.exceptions            what scripts threw (the engine logs and goes on); EngineHost.throwErrors = true
//                                    rethrows at once instead.
//   EngineHost.Quit()                sends OnApplicationQuit to every active script.
// Other host calls live beside what they feed:
//   Screen.SetResolution(w, h, full); Application.persistentDataPath = dir (PlayerPrefs file); SystemInfo.systemMemorySize;
//   Application.internetReachability; LayerMask.SetLayerName(layer, name);
//   SceneManager.Register(index, name, build) then SceneManager.LoadScene(index) to start (the objects a build makes
//   wake once all are made, as in a scene load); Resources.Register(path, asset);
//   Input.PressKey(key) for the next frame; Input.SetMouse(position, pressed), which the EventSystem turns into
//   pointer/drag/click events on the UI under it; UnityEvent.AddPersistentListener(target, method[, argument]) and
//   EventTrigger.triggers for handlers the inspector would wire;
//   assets: new Sprite(name, w, h), new AudioClip(name, length), new AnimationClip(name, length, loop), new TextAsset(text),
//   Animation.AddClip(clip, name), an AnimatorController (AddState, AddTransition) as Animator.runtimeAnimatorController.
// What the host can read: Debug.lines, AudioSource.played, AnalyticsEvent.sent, Application.openedURLs and quitCalls,
// Handheld.activityIndicator.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal struct Pending
		{
			public Object target;
			public float time;
			public Pending(Object _target, float _time) { target = _target; time = _time; }
		}

		internal class Invocation
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public Invocation(MonoBehaviour _owner, string _method, float _time) { owner = _owner; method = _method; time = _time; }
		}

		internal static List<GameObject> objects = new List<GameObject>();
		internal static List<Pending> destroyQueue = new List<Pending>();
		internal static List<Coroutine> routines = new List<Coroutine>();
		internal static List<Invocation> invokes = new List<Invocation>();
		internal static bool buildingAssets;
		/// The objects made while a scene is built.
		internal static List<GameObject> building;
		static Dictionary<string, MethodInfo> messages = new Dictionary<string, MethodInfo>();

		public static List<Exception> exceptions = new List<Exception>();
		public static bool throwErrors;
		/// Called by Reset so that other parts (resources, scenes, prefs, input, ...) can drop their state.
		internal static event Action onReset;
		/// Called at the end of each frame, before the due Destroy calls (scene loads go on here).
		internal static event Action onFrameEnd;

		#region Host calls
		public static void Reset()
		{
			foreach (GameObject go in objects)
			{
				foreach (Component c in go.components)
					c.destroyed = true;
				go.destroyed = true;
			}
			objects.Clear();
			destroyQueue.Clear();
			routines.Clear();
			invokes.Clear();
			exceptions.Clear();
			buildingAssets = false;
			onFrameEnd = null;
			Time.Reset();
			if (onReset != null)
				onReset();
		}

		public static GameObject NewPrefab(string _name)
		{
			GameObject go = new GameObject(_name, false, true);
			go.prefab = true;
			return go;
		}

		/// Runs a scene's build as a scene load does: every object exists before the first Awake and OnEnable.
		internal static void BuildScene(Action _build)
		{
			List<GameObject> made = new List<GameObject>();
			building = made;
			buildingAssets = true;
			try
			{
				_build();
			}
			finally
			{
				building = null;
				buildingAssets = false;
			}
			List<GameObject> woken = new List<GameObject>();
			foreach (GameObject go in made)
			{
				Transform root = go.transform;
				while (root.parentT != null)
					root = root.parentT;
				if (root.gameObject.prefab || go.destroyed)
					continue;
				go.isAsset = false;
				objects.Add(go);
				woken.Add(go);
			}
			foreach (GameObject go in woken)
				if (go.transform.parentT == null || !woken.Contains(go.transform.parentT.gameObject))
					ActivationChanged(go, false);
		}

		public static void Step(float _dt)
		{
			Time.Advance(_dt);
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (!mb.started && mb.live)
				{
					mb.started = true;
					mb.Send("Start");
				}
			Physics.UpdateTriggers();
			// A script enabled during the frame gets Start before its first Update or LateUpdate.
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (mb.live && mb.started)
					mb.Send("Update");
			foreach (Invocation i in invokes.ToArray())
				if (i.time <= Time.time && invokes.Contains(i))
				{
					invokes.Remove(i);
					if (i.owner)
						Call(i.owner, FindMessage(i.owner.GetType(), i.method, 0), null);
				}
			RunRoutines(false);
			foreach (Component c in Live<Component>())
			{
				try
				{
					c.Tick();
				}
				catch (Exception e)
				{
					Report(e);
				}
			}
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				if (mb.live && mb.started)
					mb.Send("LateUpdate");
			RunRoutines(true);
			if (onFrameEnd != null)
				onFrameEnd();
			foreach (Pending p in destroyQueue.ToArray())
				if (p.time <= Time.time)
				{
					destroyQueue.Remove(p);
					DestroyNow(p.target);
				}
			Input.EndFrame();
		}

		public static void Quit()
		{
			Broadcast("OnApplicationQuit");
			PlayerPrefs.Save();
		}
		#endregion

		#region Frame loop
		static void Broadcast(string _message, params object[] _args)
		{
			foreach (MonoBehaviour mb in Live<MonoBehaviour>())
				mb.Send(_message, _args);
		}

		/// Components of active objects, in creation order, taken before any of them runs.
		internal static List<T> Live<T>() where T : Component
		{
			List<T> list = new List<T>();
			foreach (GameObject go in objects)
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (c is T)
							list.Add((T)c);
			return list;
		}

		static void RunRoutines(bool _endOfFrame)
		{
			foreach (Coroutine c in routines.ToArray())
				if (!c.done && c.Ready(_endOfFrame))
					c.Advance();
		}

		#endregion

		#region Messages
		internal static MethodInfo FindMessage(Type _type, string _name, int _args)
		{
			string key = _type.FullName + ":" + _name + ":" + _args;
			MethodInfo m;
			if (messages.TryGetValue(key, out m))
				return m;
			for (Type t = _type; m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				foreach (MethodInfo mi in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (mi.Name == _name && mi.GetParameters().Length == _args)
					{
						m = mi;
						break;
					}
			messages[key] = m;
			return m;
		}

		internal static void Send(MonoBehaviour _target, string _name, object[] _args)
		{
			MethodInfo m = FindMessage(_target.GetType(), _name, _args == null ? 0 : _args.Length);
			if (m != null)
				Call(_target, m, _args);
		}

		static void Call(object _target, MethodInfo _m, object[] _args)
		{
			if (_m == null)
				return;
			try
			{
				object r = _m.Invoke(_target, _args != null && _args.Length > 0 ? _args : null);
				if (r is System.Collections.IEnumerator && _target is MonoBehaviour)
					((MonoBehaviour)_target).StartCoroutine((System.Collections.IEnumerator)r);
			}
			catch (TargetInvocationException e)
			{
				Report(e.InnerException);
			}
		}

		/// What a script threw: the engine logs it and goes on.
		internal static void Report(Exception _e)
		{
			exceptions.Add(_e);
			if (throwErrors)
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(_e).Throw();
			Debug.LogException(_e);
		}
		#endregion

		#region Activation and destruction
		/// Sends the messages due when _go's active-in-hierarchy state changed from _was.
		internal static void ActivationChanged(GameObject _go, bool _was)
		{
			bool now = _go.activeInHierarchy;
			if (now != _was)
				Propagate(_go, now, true);
		}

		static void Propagate(GameObject _go, bool _now, bool _root)
		{
			if (!_root && !_go.active)
				return;
			foreach (Component c in _go.components.ToArray())
			{
				if (_now && !_go.activeInHierarchy)
					return;
				if (c.go != _go || c.destroyed)
					continue;
				if (_now)
					c.Activate();
				else
					c.Deactivate();
			}
			foreach (Transform t in _go.transform.children.ToArray())
				Propagate(t.gameObject, _now, false);
		}

		internal static void Subtree(GameObject _go, List<GameObject> _list)
		{
			_list.Add(_go);
			foreach (Transform t in _go.transform.children.ToArray())
				Subtree(t.gameObject, _list);
		}

		internal static void MakeAsset(GameObject _go)
		{
			List<GameObject> tree = new List<GameObject>();
			Subtree(_go, tree);
			foreach (GameObject go in tree)
			{
				go.isAsset = true;
				objects.Remove(go);
			}
		}

		internal static void DestroyNow(Object _o)
		{
			if ((object)_o == null || _o.destroyed)
				return;
			if (_o is Component)
			{
				Component c = (Component)_o;
				if (c is Transform)
				{
					DestroyNow(c.gameObject);
					return;
				}
				c.Deactivate();
				c.Destroyed();
				c.destroyed = true;
				c.go.components.Remove(c);
				return;
			}
			GameObject go = _o as GameObject;
			if (go == null)
			{
				_o.destroyed = true;
				return;
			}
			if (go.activeInHierarchy)
			{
				go.active = false;
				ActivationChanged(go, true);
			}
			List<GameObject> tree = new List<GameObject>();
			Subtree(go, tree);
			foreach (GameObject g in tree)
			{
				foreach (Component c in g.components.ToArray())
				{
					c.Destroyed();
					c.destroyed = true;
				}
				g.destroyed = true;
				objects.Remove(g);
			}
			if (go.transform.parentT != null)
				go.transform.parentT.children.Remove(go.transform);
		}
		#endregion
	}
}
