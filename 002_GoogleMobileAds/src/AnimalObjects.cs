using UnityEngine;
using System.Collections.ObjectModel;

/** Attached to the container of the single movable equipment pieces.
 * Gets the different objects from the children if changed.
 */
public class AnimalObjects : MonoBehaviour {
	bool initialized = false;
	ReadOnlyCollection < ReadOnlyCollection <AnimalObject> > objects; 

	ReadOnlyCollection < Collider > colliders; 
	
	// Use this for initialization
	void Awake () {
		Init ();
	}
	
	void Init () {
		if (!initialized) {
			AnimalObject[] ao = GetComponentsInChildren<AnimalObject>(true);
			// The table has one row per AnimalObjectType and one column per AnimalObjectPosition.
			// Both enum values must stay below their COUNT, or the indexing throws.
			AnimalObject[][] oA = new AnimalObject[(int)AnimalObjectType.COUNT][];
			for (int a = 0; a < (int)AnimalObjectType.COUNT; a ++) {
				oA[a] = new AnimalObject[(int)AnimalObjectPosition.COUNT];
			}
			for (int a = 0; a< ao.Length; a ++) {
				// A duplicate type and position pair keeps the first child found and logs the
				// rest.
				if (oA[(int)ao[a].type][(int)ao[a].position] == null){	
					oA[(int)ao[a].type][(int)ao[a].position] = ao[a];
				} else {
					Debug.LogError ("AnimalObjects.Init - AnimalObject already set: " + ao[a].type + " - " + ao[a].position);
				}
			}
			ReadOnlyCollection<AnimalObject>[] oList = new ReadOnlyCollection<AnimalObject>[(int)AnimalObjectType.COUNT];
			for (int a = 0; a < (int)AnimalObjectType.COUNT; a ++ ) {
				oList[a] = new ReadOnlyCollection<AnimalObject>( oA[a]);
			}
			objects = new ReadOnlyCollection< ReadOnlyCollection<AnimalObject>>(oList);

			Collider[] cList = new Collider[(int)AnimalObjectPosition.COUNT];
			for (int a = 0; a < (int)AnimalObjectPosition.COUNT; a ++) {
				// Only objects of type collider provide toggleable colliders, indexed by position.
				if (objects[(int)AnimalObjectType.collider][a]!=null) {
					cList[a] = objects[(int)AnimalObjectType.collider][a].GetComponent<Collider>();
					if(cList[a] == null ){
						Debug.LogError("AnimalObjects.Init - collider not found: " + objects[(int)AnimalObjectType.collider][a].type );
					}
				}
			}
			colliders = new ReadOnlyCollection<Collider>(cList);
			initialized = true;

		}
	}
	/** Toggle the collider of a given position. */
	public void EnableCollider(AnimalObjectPosition _pos, bool _enable) {
		if (colliders [(int)_pos] != null) {
			colliders [(int)_pos].enabled = _enable;
		} else if (_pos != AnimalObjectPosition.undef) {
			Debug.LogError ("AnimalObjects.Enable - AnimalCollider not set: " + _pos);
		}
	}

	/** Enable the collider of a given position, disable all other. */
	public void EnableExclusiv(AnimalObjectPosition _pos) {
		for (int a = 0; a < colliders.Count; a ++ ){
			if (colliders[a] != null){
				colliders[a].enabled = (a == (int)_pos);	
			}
		}
	}
	/** Enable/disable the collider of a given position.
	 * 
	 */
	public void EnableColliders(AnimalObjectPosition[] _pos, bool _enable) {
		for (int a = 0; a< _pos.Length; a++) {
			EnableCollider(_pos[a], _enable);
		}
	}

	/** Enable/disable all colliders. */
	public void EnableAllColliders(bool _enable) {
		for (int a = 0; a < colliders.Count; a++) {
			if (colliders[a]!=null) {
				colliders[a].enabled = _enable;
			}
		}
	}
	/** Get a component of the first set position of a given type.
	 * 
	 */
	public T GetObjectComponent<T>(AnimalObjectType _type) {
		for (int a = 0; a < (int)AnimalObjectPosition.COUNT; a ++) {
			if (objects [(int)_type] [a] != null) {
				return objects [(int)_type] [a].GetComponent<T> ();
			}
		}
		Debug.LogError ("AnimalObjects.GetComponent - type " + _type + " not set!");
		return default(T);
	}
	/** Get a component of a given position.
	 * 
	 */
	public T GetObjectComponent<T>(AnimalObjectType _type, AnimalObjectPosition _pos) {
		if (objects [(int)_type] [(int)_pos] != null) {
			return objects [(int)_type] [(int)_pos].GetComponent<T> ();
		}
		Debug.LogError ("AnimalObjects.GetComponent - position " + _pos + " of type " + _type + " not set!");
		// If the requested position is missing, this falls back to the first set position of the
		// same type.
		for (int a = 0; a < (int)AnimalObjectPosition.COUNT; a ++) {
			if (objects [(int)_type][a] != null) {
				return objects [(int)_type][a].GetComponent<T> ();
			}
		}
		return default(T);
	}
}
