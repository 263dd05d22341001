using UnityEngine;

///<summary>Parent gameobject will be not destoryed OnLoad.</summary>
public class DontDestroy : MonoBehaviour
{
	void Start()
	{
		// Runs in Start, not Awake, so a scene load in the first frame could still destroy the
		// object.
		DontDestroyOnLoad(gameObject);
	}

}
