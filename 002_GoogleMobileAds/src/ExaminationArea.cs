using UnityEngine;
using System;

/** All test points (orientation indicators) set to a single parent object will result
 * in a single ExaminationArea.
 */

 [Serializable]
 public class ExaminationTestPoint {
 	/** Resulting orientation quat is influenced by child position, so we have a second indicator.*/
 	public Transform orientationIndicator;

 	/** The position the camera should move to if the player clicked this point. */
 	public CameraTarget camPosition;
	/** Position where to spawn effect objects. */
 	public Transform fxPosition;
	/** Testpoint is visible if angle <= maxAngleToCam. */
	public float maxAngleToCam = 50.0f;
	/** Storage for 1 / maxAngle */
	float invAngle;

	public float lastAngle { get; protected set; }
	public float lastRelVal { get; protected set; }

	public void Init () {
		invAngle = 1.0f / maxAngleToCam;
	}
	/** Check if test point is visible. */
	public bool Check(Vector3 _camForward) {
		lastAngle = Vector3.Angle(_camForward, orientationIndicator.forward);
		// Maps the angle linearly from 1 at 0 degrees down to 0 at maxAngleToCam, and returns -1
		// beyond that. For example, 25 degrees with a limit of 50 gives 0.5. Init must run first
		// to set invAngle.
		lastRelVal = lastAngle <= maxAngleToCam ? 1.0f - lastAngle * invAngle : -1.0f;
		return lastRelVal >=0;
	}
}

 [Serializable]
public class ExaminationArea {
 	/** Editor helper. */
	public string editorID;
	/** The position of the the item within the box. */
	public AnimalObjectPosition position;
	/** Defines if and where the box of a given position can be checked on the animal.*/
	public ExaminationTestPoint[] testPoints;
	/** Places the best found location for work animations. */
	public Transform displayPoint; 

	/** Last check best result.*/
	public float lastBestRelVal { get; protected set; }
	/** Check result.*/
	public bool visible { get; protected set; }
	/** If relevant (set from possible diagnosis) should count for necessary examinations. */
	public bool relevant { get; protected set; }
	/** Set to true if all relevant examination points are were checked. */
	public bool found { get; protected set; }
	/** Chosen camera position. */
	public CameraTarget bestCamPos { get; protected set; }
	public Transform bestFxPosition { get; protected set; }

	public void Init(bool _relevant){
		for (int a = 0; a < testPoints.Length; a ++) {
			testPoints[a].Init();
		}
		SetRelevant (_relevant );
		SetFound (false);
	}
	/* checks testpoints for given forward orientation.*/
	public bool Check(Vector3 _camForward) {
		if (!relevant) {
			visible = false;
			return visible;
		}
		// A point exactly at maxAngleToCam scores 0. Check accepts that score, but the area counts
		// as visible only when a score is strictly positive.
		lastBestRelVal = -1;
		for (int a = 0; a < testPoints.Length; a ++) {
			if (testPoints[a].Check(_camForward)){
				if (lastBestRelVal < testPoints[a].lastRelVal) {
					lastBestRelVal =testPoints[a].lastRelVal; 
					// bestCamPos and bestFxPosition keep their earlier values when no point
					// qualifies.
					bestCamPos = testPoints[a].camPosition;
					bestFxPosition = testPoints[a].fxPosition; 
				}
			}
		}
		visible = lastBestRelVal > 0;
		return visible;
	}
	public void  SetRelevant(bool _relevant) {
		relevant = _relevant;
	}
	public void SetFound (bool _found) {
		found = _found;
	}
}
