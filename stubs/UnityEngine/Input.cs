// Stands in for UnityEngine.Input: keys and the mouse/pointer, as the host sets them for the next frames.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode { None = 0, Escape = 27 }

	public static class Input
	{
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static bool mouse;
		static bool mouseBefore;

		static Input() { EngineHost.onReset += () => { down.Clear(); mouse = mouseBefore = false; mousePosition = Vector3.zero; }; }

		#region Host calls
		/// The key goes down in the next frame (and up again after it).
		public static void PressKey(KeyCode _key) { down.Add(_key); }
		/// Pointer position in screen pixels and whether the (left) button or finger is down, from the next frame on.
		public static void SetMouse(Vector2 _position, bool _pressed)
		{
			mousePosition = _position;
			mouse = _pressed;
		}
		#endregion

		public static Vector3 mousePosition { get; private set; }
		public static bool GetKeyDown(KeyCode _key) { return down.Contains(_key); }
		public static bool GetMouseButton(int _button) { return _button == 0 && mouse; }

		internal static void EndFrame()
		{
			down.Clear();
			mouseBefore = mouse;
		}
	}
}
