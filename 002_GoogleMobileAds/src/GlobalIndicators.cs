/*
 * Keeps one scene-wide instance that hides every configured indicator object on Awake; the static
 * Show then toggles every entry whose type matches, so several objects can share one button type.
 */
using UnityEngine;

[System.Serializable]
public class GlobalIndicator{
	public string 				editorID;
	public EventButtonType 		type;
	public GameObject 			obj;
}

public class GlobalIndicators : MonoBehaviour 
{
	[SerializeField]
	protected GlobalIndicator[]	indicators;
	protected static GlobalIndicators	instance;

	void Awake(){
		instance = this;

		for(int i=0; i<indicators.Length; i++){
			indicators [i].obj.SetActive(false);
		}	
	}

	public static void Show(EventButtonType _type, bool _show){
		for(int i=0; i<instance.indicators.Length; i++){
			if (instance.indicators [i].type == _type) {
				instance.indicators [i].obj.SetActive(_show);
			}
		}
	}
}
