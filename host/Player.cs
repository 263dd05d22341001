using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	/// <summary>
	/// The player's hands: buttons and sliders on screen pressed by their name, and the back key.
	/// Only what is on screen can be pressed: an active object with its click in a UI group that is
	/// shown (while a popup is open, only in the popup), a button only when it is interactable.
	/// </summary>
	public static class Player
	{
		/// <summary>
		/// Presses the button of that name (or path "Parent/name"; a copy made by Instantiate goes by
		/// its original's name) on screen, then runs a frame.
		/// </summary>
		public static void Press(string _name)
		{
			Click click = Find(_name);
			Button button = click.GetComponent<Button>();
			if(button != null && !button.interactable){
				throw new InvalidOperationException("button " + _name + " is not interactable");
			}
			click.Invoke();
			Session.Frames(1);
		}

		/// <summary>
		/// Moves the slider of that name to the value and lets it go, then runs a frame.
		/// </summary>
		public static void Slide(string _name, float _value)
		{
			Click click = Find(_name);
			click.GetComponent<Slider>().value = _value;
			click.Invoke();
			Session.Frames(1);
		}

		/// <summary>
		/// Presses the back key for one frame.
		/// </summary>
		public static void Back()
		{
			Input.PressKey(KeyCode.Escape);
			Session.Frames(1);
		}

		/// <summary>
		/// Touches the screen at the point (pixels) and lets go in the next frame.
		/// </summary>
		public static void Tap(Vector2 _screen)
		{
			Input.SetMouse(_screen, true);
			Session.Frames(1);
			Input.SetMouse(_screen, false);
			Session.Frames(1);
		}

		/// <summary>
		/// Taps where the main camera shows the object.
		/// </summary>
		public static void Tap(Transform _object)
		{
			Tap((Vector2)Camera.main.WorldToScreenPoint(_object.position));
		}

		/// <summary>
		/// Touches the screen at _from, moves the finger to _to over the given frames, lets go.
		/// </summary>
		public static void Drag(Vector2 _from, Vector2 _to, int _frames = 10)
		{
			for(int i=0; i<=_frames; ++i)
			{
				Input.SetMouse(Vector2.Lerp(_from, _to, (float)i / _frames), true);
				Session.Frames(1);
			}
			Input.SetMouse(_to, false);
			Session.Frames(1);
		}

		/// <summary>
		/// Whether a button of that name is on screen.
		/// </summary>
		public static bool Sees(string _name)
		{
			return Matches(_name).Count > 0;
		}

		static Click Find(string _name)
		{
			List<Click> found = Matches(_name);
			if(found.Count != 1){
				throw new InvalidOperationException(found.Count + " buttons named " + _name + " on screen");
			}
			return found[0];
		}

		static List<Click> Matches(string _name)
		{
			List<Click> found = new List<Click>();
			string[] path = _name.Split('/');
			// An open popup covers the screen: only its own buttons can be reached.
			bool modal = View.Popup() != "none";
			foreach(Click click in Make.All<Click>())
			{
				Transform t = click.transform;
				bool match = true;
				for(int i=path.Length-1; i>=0 && match; --i, t=t.parent)
				{
					match = t != null && (t.name == path[i] || t.name == path[i] + "(Clone)");
				}
				UIGroup group = click.GetComponentInParent<UIGroup>();
				if(modal && group != MainScene.popups){
					continue;
				}
				if(match && click.gameObject.activeInHierarchy && (group == null || View.Shows(group))){
					found.Add(click);
				}
			}
			return found;
		}
	}
}
