using System;
using UnityEngine;

namespace Host
{
	/// <summary>
	/// The click a scene wires to a button (the engine's persistent listener): what the game's
	/// handler gets when the player presses it.
	/// </summary>
	public class Click : MonoBehaviour
	{
		public Action action;
	}
}
