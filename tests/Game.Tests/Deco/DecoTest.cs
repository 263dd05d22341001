using System;
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Base of the deco tests: playing past the news, a tap on a thing of the
/// scene through the screen, and a press on a slot button of the deco bar (clones of the slot
/// templates).
/// </summary>
public abstract class DecoTest : HospitalTest
{
	/// <summary>
	/// Presses and releases the pointer where the object shows on screen.
	/// </summary>
	protected static void Tap(Transform _target)
	{
		Vector3 screen = Camera.main.WorldToScreenPoint(_target.position);
		Assert.True(screen.z > 0f && screen.x >= 0f && screen.y >= 0f && screen.x <= Screen.width && screen.y <= Screen.height, _target.name + " is not on screen");
		Input.SetMouse(screen, true);
		Session.Frames(1);
		Input.SetMouse(screen, false);
		Session.Frames(2);
	}

	/// <summary>
	/// The slots of the deco bar on screen, in their order, by kind ("available", "buy", ...).
	/// </summary>
	protected static List<string> Slots()
	{
		List<string> kinds = new List<string>();
		foreach(Transform slot in SlotBar())
		{
			if(slot.gameObject.activeSelf){
				kinds.Add(slot.name.Replace("slot_", string.Empty).Replace("(Clone)", string.Empty));
			}
		}
		return kinds;
	}

	/// <summary>
	/// Presses the slot at that place of the bar (several slots share a name), then runs a frame.
	/// </summary>
	protected static void PressSlot(int _index)
	{
		List<Transform> all = new List<Transform>();
		foreach(Transform child in SlotBar())
		{
			all.Add(child);
		}
		Transform slot = all[_index];
		Assert.True(slot.gameObject.activeSelf && slot.GetComponent<Click>() != null, slot.name + " is not a button on screen");
		slot.GetComponent<Click>().Invoke();
		Session.Frames(1);
	}

	static Transform SlotBar()
	{
		Assert.True(MainScene.decoMode.uiActive, "deco mode is not on screen");
		return MainScene.decoMode.transform.Find("Slots");
	}
}
