using UnityEngine;
using System;
#if UNITY_5_3 || UNITY_5_3_OR_NEWER
using UnityEngine.SceneManagement;
#endif

public class AutoFadeOut : MonoBehaviour
{
	public GameObject objToDestroy;
	public float duration = 1f;
	public float delay = 1f;

	protected bool started = false;
	protected float counter = 0f;

	void			OnEnable						()
	{
		#if UNITY_5_3 || UNITY_5_3_OR_NEWER
		SceneManager.sceneLoaded += OnLevelLoaded;
		#endif
	}
	void			OnDisable						()
	{
		#if UNITY_5_3 || UNITY_5_3_OR_NEWER
		SceneManager.sceneLoaded -= OnLevelLoaded;
		#endif
	}

	void			Update							()
	{
		if(!started)
			return;

		counter += Time.deltaTime;

		if(counter < delay)
			return;

		if(counter < delay + duration)
			GetComponent<CanvasGroup>().alpha = 1f - Mathf.Clamp01((counter - delay) / duration);
		else
			Destroy(objToDestroy);
	}

	void OnLevelLoaded(UnityEngine.SceneManagement.Scene _scene, UnityEngine.SceneManagement.LoadSceneMode _mode)
	{
		#if UNITY_5_3 || UNITY_5_3_OR_NEWER
		if(_scene.isLoaded && _scene.name.Equals("main"))
			started = true;
		#endif
	}
}
