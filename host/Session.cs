using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace Host
{
	/// <summary>
	/// The engine's part around the game: a fresh start of the app with its data folder, the two
	/// scenes registered, scene 0 loaded, and frames run.
	/// </summary>
	public static class Session
	{
		/// <summary>Seconds a frame lasts.</summary>
		public const float frameTime = 1f / 30f;

		/// <summary>
		/// Starts the app: a fresh engine and fresh scripts, the saved data of the given folder,
		/// scene 0 loaded. The frames are left to the caller.
		/// </summary>
		public static void Start(string _dataPath)
		{
			EngineHost.Reset();
			Domain.Reload();
			Application.persistentDataPath = _dataPath;
			RegisterResources();
			SceneManager.Register(0, "loader", () => { LoaderScene.Build(); Make.Finish(); });
			SceneManager.Register(1, "main", () => { MainScene.Build(); Make.Finish(); });
			SceneManager.sceneLoaded += (_scene, _mode) => StartAnimators();
			SceneManager.LoadScene(0);
		}

		/// <summary>
		/// The game's text resources (Resources/*.txt, copied beside the program) as the engine
		/// ships them: loadable by their name.
		/// </summary>
		static void RegisterResources()
		{
			string folder = Path.Combine(AppContext.BaseDirectory, "Resources");
			foreach(string file in Directory.GetFiles(folder, "*.txt"))
			{
				Resources.Register(Path.GetFileNameWithoutExtension(file), new TextAsset(File.ReadAllText(file)));
			}
		}

		/// <summary>
		/// As the engine enables the animators of a loaded scene, each enters its default state.
		/// </summary>
		static void StartAnimators()
		{
			foreach(Animator animator in Make.All<Animator>())
			{
				animator.Update(0f);
			}
		}

		public static void Frames(int _count)
		{
			for(int i=0; i<_count; ++i)
			{
				EngineHost.Step(frameTime);
			}
		}

		public static void Seconds(float _seconds)
		{
			Frames(Mathf.CeilToInt(_seconds / frameTime));
		}

		/// <summary>
		/// Runs frames until the condition holds; false when it still does not after _maxSeconds.
		/// </summary>
		public static bool Until(Func<bool> _condition, float _maxSeconds = 10f)
		{
			for(float t=0f; t<_maxSeconds; t+=frameTime)
			{
				if(_condition()){
					return true;
				}
				EngineHost.Step(frameTime);
			}
			return _condition();
		}

		/// <summary>
		/// The start menu is on screen and takes input: no change or overlay running.
		/// </summary>
		public static bool InStartMenu()
		{
			return MainScene.startMenu != null && View.Shows(MainScene.startMenu) && UISystem.currentState == UIStateID.start && !UISystem.IsTransitionActive();
		}

		/// <summary>
		/// Playing with the HUD on screen and no change or overlay running.
		/// </summary>
		public static bool InGame()
		{
			return MainScene.ingameUI != null && View.Shows(MainScene.ingameUI) && UISystem.currentState == UIStateID.ingame && !UISystem.IsTransitionActive();
		}

		/// <summary>
		/// The app is closed: OnApplicationQuit to every script, the PlayerPrefs written.
		/// </summary>
		public static void Quit()
		{
			EngineHost.Quit();
		}
	}
}
