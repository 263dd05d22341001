/*
 * Serializable data holder that pairs an editor ID and an overlay type with a GameObject.
 */
using System;
using UnityEngine;

[Serializable]
public class OverlayPicture
{
	public string		editorID;
	public OverlayType	type;
	public GameObject	obj;
}
