/*
 * Picks random walk targets on the horizontal plane inside a rectangle given by this object's
 * position and scale. Start deactivates the object, so it only serves as an area marker.
 */
using UnityEngine;

public class OutdoorArea : MonoBehaviour {
	Rect rect;
	bool initialized;

	void Start(){
		gameObject.SetActive (false);

		Init ();
	}

	void Init(){
		if (initialized == false) {
			initialized = true;

			// The rectangle spans x by localScale.x and z by localScale.y, centred on the
			// position.
			rect = new Rect(transform.position.x - 0.5f * transform.localScale.x, transform.position.z - 0.5f * transform.localScale.y, transform.localScale.x, transform.localScale.y);
		}
	}

	public void GetRandomTarget(ref AnimalTarget _target, Vector3 _posOld){
		Init ();

		// Resamples until the target is more than 0.1 from the old position, keeping the old
		// height; after 9999 tries the last sample stays.
		for (int i = 0; i < 9999; i++) {
			_target.transform.position 	= new Vector3(rect.x + Random.Range(0.0f,1.0f) * rect.width, _posOld.y, rect.y + Random.Range(0.0f, 1.0f) * rect.height);
			if (Vector3.Distance (_posOld, _target.transform.position) > 0.1f) {
				break;
			}
		}
	}
}
