// Stands in for UnityEngine.Resources: assets loaded by path, as the host registered them.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly Dictionary<string, Object> assets = new Dictionary<string, Object>();

		static Resources() { EngineHost.onReset += assets.Clear; }

		/// Host call: what Load returns for _path (a prefab from EngineHost.NewPrefab, a placeholder asset, ...).
		public static void Register(string _path, Object _asset) { assets[_path] = _asset; }

		public static Object Load(string _path)
		{
			Object o;
			return assets.TryGetValue(_path, out o) ? o : null;
		}
		public static T Load<T>(string _path) where T : Object { return Load(_path) as T; }
		public static AsyncOperation UnloadUnusedAssets() { return AsyncOperation.Done(); }
	}
}
