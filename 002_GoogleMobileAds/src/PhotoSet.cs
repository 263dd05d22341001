/*
 * Serializable data for animal photos: a set's scene objects and camera/animal placement, per-type
 * setups with size and aspect, and a pending request pairing a set and animal with its callback.
 */
using UnityEngine;
using System;

[System.Serializable]
public class PhotoSet{
	public string		editorID;
	public AnimalObjectType	camPosition;
	public GameObject 	animalPosition;
	public string		animatorState;
	public Color 		backgroundColor;
	public GameObject[] objects;

	/// <summary>
	/// Toggles every object in the set together.
	/// </summary>
	public void SetActive(bool _active){
		for (int i = 0; i < objects.Length;i++) {
			objects[i].SetActive(_active);
		}
	}
}

[System.Serializable]
public class AnimalPhotoSetup{
	public string		editorID;
	public AnimalPhotoType type;
	public int 			photoWidth;
	public int 			photoHeight;
	public float 		aspect;
	public PhotoSet[]	photoSets;
}

[System.Serializable]
public class PendingPhoto{
	public AnimalPhotoSetup	setupInfo;
	public AnimalData 		animal;
	public PhotoSet				set;
	public PhotoDelegate	callback;

	public PendingPhoto(AnimalPhotoSetup _setupInfo, PhotoSet _set, AnimalData _animal, PhotoDelegate _callback){
		setupInfo	= _setupInfo;
		animal 		= _animal;
		callback	= _callback;
		set			= _set;
	}
}
