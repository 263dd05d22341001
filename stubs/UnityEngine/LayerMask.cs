// Stands in for UnityEngine.LayerMask: layer names (the engine's defaults, the game's own, or set by the host) and masks.
namespace UnityEngine
{
	public struct LayerMask
	{
		static readonly string[] names = new string[32];

		static LayerMask() { Defaults(); EngineHost.onReset += Defaults; }
		static void Defaults()
		{
			System.Array.Clear(names, 0, 32);
			names[0] = "Default";
			names[1] = "TransparentFX";
			names[2] = "Ignore Raycast";
			names[4] = "Water";
			names[5] = "UI";
			names[10] = "Minigame";
		}

		/// Host call: names layer _layer.
		public static void SetLayerName(int _layer, string _name) { names[_layer] = _name; }

		public static int NameToLayer(string _name) { return System.Array.IndexOf(names, _name); }
		public static int GetMask(params string[] _names)
		{
			int mask = 0;
			foreach (string n in _names)
			{
				int l = NameToLayer(n);
				if (l >= 0)
					mask |= 1 << l;
			}
			return mask;
		}
	}
}
