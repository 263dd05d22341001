using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Help screen behaviour with no logic of its own.
/// </summary>
public class HelpScreenPick : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
