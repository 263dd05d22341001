/*
 * In editor mode, applies the serialized quality level on awake and again whenever it changes;
 * otherwise the component removes itself.
 */
using UnityEngine;

public class EditorQuality : MonoBehaviour
{
	 public QualityLevel qLevel;
	 QualityLevel qLevelOld;
	
	// Use this for initialization
	void Awake (){
		if(Game.editorMode)
		{
			Game.SetQuality(qLevel);
			qLevelOld = qLevel;
		}
		else
		{
			Destroy(this);
		}
	}

	void Update(){
		if(qLevel != qLevelOld){
			Game.SetQuality(qLevel);
			qLevelOld = qLevel;
		}
	}
}
