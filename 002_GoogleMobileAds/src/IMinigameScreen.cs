using UnityEngine;

/// <summary>
/// Base class for minigame screens, identified by a serialized id.
/// </summary>
public class IMinigameScreen : MonoBehaviour {	
	[SerializeField] MinigameScreenID __id;
	public MinigameScreenID id { get { return __id; }}


	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Return true to consume a back press; the default lets it pass through.
	/// </summary>
	public virtual bool OnBack(){
		return false;
	}
}
