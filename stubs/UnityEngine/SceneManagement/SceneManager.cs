// Stands in for UnityEngine.SceneManagement.SceneManager: scenes built by what the host registered for them.
using System;
using System.Collections.Generic;

namespace UnityEngine.SceneManagement
{
	public enum LoadSceneMode { Single, Additive }

	public static class SceneManager
	{
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static Scene active = new Scene(-1, "");

		/// Called when a scene has been built.
		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		static SceneManager()
		{
			EngineHost.onReset += () =>
			{
				scenes.Clear();
				sceneLoaded = null;
				active = new Scene(-1, "");
			};
		}

		/// Host call: _build makes the objects of scene _index (named _name); they wake (Awake, OnEnable) once all are made.
		public static void Register(int _index, string _name, Action _build) { scenes[_index] = new KeyValuePair<string, Action>(_name, _build); }

		/// Loads at once: every object not kept by DontDestroyOnLoad goes, then the scene is built.
		public static void LoadScene(int _index)
		{
			KeyValuePair<string, Action> scene;
			if (!scenes.TryGetValue(_index, out scene))
			{
				Debug.LogError("Scene with build index " + _index + " couldn't be loaded: not registered");
				return;
			}
			foreach (GameObject go in EngineHost.objects.ToArray())
				if (go.transform.parentT == null && !go.keepOnLoad)
					EngineHost.DestroyNow(go);
			active = new Scene(_index, scene.Key);
			EngineHost.BuildScene(scene.Value);
			if (sceneLoaded != null)
				sceneLoaded(active, LoadSceneMode.Single);
		}

		/// Loads over the next frames; builds the scene once allowSceneActivation is set.
		public static AsyncOperation LoadSceneAsync(int _index)
		{
			AsyncOperation op = new AsyncOperation();
			int frames = 0;
			Action step = null;
			step = () =>
			{
				frames++;
				op.progress = Mathf.Min(0.9f, frames * 0.3f);
				if (op.progress < 0.9f || !op.allowSceneActivation)
					return;
				EngineHost.onFrameEnd -= step;
				LoadScene(_index);
				op.Finish();
			};
			EngineHost.onFrameEnd += step;
			return op;
		}
	}

	public struct Scene
	{
		public Scene(int _buildIndex, string _name)
		{
			buildIndex = _buildIndex;
			name = _name;
		}

		public int buildIndex { get; private set; }
		public string name { get; private set; }
		public bool isLoaded { get { return buildIndex >= 0; } }
	}
}
