/*
 * Keeps at most one preview set active. Awake deactivates every StoreStudioSet child, and
 * SetPreview stops the current set before activating the one with the matching id, returning its
 * render texture, or null when no id matches.
 */
using UnityEngine;

public class StoreStudio : MonoBehaviour
{
	static StoreStudio instance;

	StoreStudioSet[]	sets;
	StoreStudioSet		activeSet;

	void Awake()
	{
		instance = this;
		sets = GetComponentsInChildren<StoreStudioSet>(true);

		for(int i = 0; i < sets.Length; ++i)
			sets[i].Deactivate();
	}

	static public RenderTexture SetPreview(int _id, GameObject _prefab)
	{
		StopPreview();

		for(int i = 0; i < instance.sets.Length; ++i)
		{
			if(instance.sets[i].id == _id)
			{
				instance.activeSet = instance.sets[i];
				return instance.sets[i].Activate(_prefab);
			}
		}

		return null;
	}

	static public void StopPreview()
	{
		if(instance.activeSet != null)
		{
			instance.activeSet.Deactivate();
			instance.activeSet = null;
		}
	}
}
