// Stands in for UnityEngine.PlayerPrefs: key/value pairs kept in a file under Application.persistentDataPath,
// loaded when first used and written by Save (and when the app quits).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace UnityEngine
{
	public static class PlayerPrefs
	{
		static Dictionary<string, object> values;

		static PlayerPrefs() { EngineHost.onReset += Unload; }

		/// <summary>
		/// All prefs live in one text file of "type|key|value" lines, with the key and value
		/// URI-escaped, whereas Unity's storage place depends on the platform.
		/// </summary>
		static string FilePath { get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt"); } }

		/// Drops the values in memory; the next use reads the file again.
		internal static void Unload() { values = null; }

		static Dictionary<string, object> Values
		{
			get
			{
				if (values != null)
					return values;
				values = new Dictionary<string, object>();
				if (File.Exists(FilePath))
					foreach (string line in File.ReadAllLines(FilePath))
					{
						string[] p = line.Split('|');
						if (p.Length != 3)
							continue;
						string key = Uri.UnescapeDataString(p[1]), v = Uri.UnescapeDataString(p[2]);
						if (p[0] == "i")
							values[key] = int.Parse(v, CultureInfo.InvariantCulture);
						else
							values[key] = v;
					}
				return values;
			}
		}

		public static void Save()
		{
			List<string> lines = new List<string>();
			foreach (KeyValuePair<string, object> kv in Values)
			{
				string type = kv.Value is int ? "i" : "s";
				string v = Convert.ToString(kv.Value, CultureInfo.InvariantCulture);
				lines.Add(type + "|" + Uri.EscapeDataString(kv.Key) + "|" + Uri.EscapeDataString(v));
			}
			File.WriteAllLines(FilePath, lines);
		}

		public static bool HasKey(string _key) { return Values.ContainsKey(_key); }

		public static void SetInt(string _key, int _value) { Values[_key] = _value; }
		public static void SetString(string _key, string _value) { Values[_key] = _value ?? ""; }

		public static int GetInt(string _key) { return GetInt(_key, 0); }
		public static int GetInt(string _key, int _default) { object v; return Values.TryGetValue(_key, out v) && v is int ? (int)v : _default; }
		public static string GetString(string _key) { return GetString(_key, ""); }
		public static string GetString(string _key, string _default) { object v; return Values.TryGetValue(_key, out v) && v is string ? (string)v : _default; }
	}
}
