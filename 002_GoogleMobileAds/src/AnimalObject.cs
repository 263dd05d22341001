/*
 * Exposes an editor-set type and position for one movable equipment object, and keeps its collider
 * enabled only while this component is enabled.
 */
using UnityEngine;
using System;

/* Attached to single equipements movable objects such as food,water dish, torwel, etc..
 */
public class AnimalObject : MonoBehaviour {
	[SerializeField] protected AnimalObjectPosition __position;
	[SerializeField] protected AnimalObjectType __type;

	[NonSerialized] protected new Collider collider;

	public AnimalObjectPosition position {
		get { return __position; }
	}
	public AnimalObjectType type {
		get { return __type; }
	}

	/// <summary>
	/// Disables the cached collider first; if the component starts enabled, OnEnable runs after
	/// Awake and turns it back on.
	/// </summary>
	void Awake () {
		if (collider == null){
			collider = GetComponent<Collider>();
		}
		if (collider != null) { 
			collider.enabled = false; 
		}
	}

	void OnEnable () {
		if (collider!=null){
			collider.enabled = true;
		}
	}
	void OnDisable  () {
		if (collider!=null){
			collider.enabled = false;
		}
	}
}
