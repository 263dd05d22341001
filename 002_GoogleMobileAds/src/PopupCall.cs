/*
 * Holds one popup request: its type, texts, sprites, button callback and the Popup shown for it.
 */
using UnityEngine;
using UnityEngine.UI;

public class PopupCall
{
	public PopupType type;
	public OnPopupButtonDelegate callback;
	public Popup instance;
	public Sprite[] sprites = new Sprite[0];
	public string[] texts = new string[0];

	public PopupCall(PopupType _type, string[] _texts, Sprite[] _sprites, OnPopupButtonDelegate _callback) { type = _type; texts = _texts; sprites = _sprites; callback += _callback; }
}
