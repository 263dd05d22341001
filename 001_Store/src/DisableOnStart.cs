using UnityEngine;

///	<summary> Disables gameObject OnAwake </summary>
public class DisableOnStart : MonoBehaviour
{
	/// <summary>
	/// Runs before the other components' Start, so the object begins hidden until something
	/// activates it.
	/// </summary>
	void Awake()
	{
		gameObject.SetActive(false);
	}
}
