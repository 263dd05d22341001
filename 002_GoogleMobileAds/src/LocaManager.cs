using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The game's texts by key. They are read once from the text resource "loca", which ships with
/// the code as Resources/loca.txt and which the host registers as the engine registers its
/// resources: one "KEY=text" a line, "\n" in a text is a line break.
/// </summary>
public static class LocaManager
{
	public const string resourceName = "loca";

	private static Dictionary<string, string> texts = null;

	/// <summary>
	/// A missing key gives the key itself, so the gap shows on screen.
	/// </summary>
	public static string GetString(string _key)
	{
		string text;
		return GetTexts().TryGetValue(_key, out text) ? text : _key;
	}

	public static bool Exists(string _key)
	{
		return GetTexts().ContainsKey(_key);
	}

	private static Dictionary<string, string> GetTexts()
	{
		if(texts == null)
		{
			Dictionary<string, string> read = new Dictionary<string, string>();
			foreach(string line in Resources.Load<TextAsset>(resourceName).text.Split('\n'))
			{
				int split = line.IndexOf('=');
				if(split > 0)
				{
					read[line.Substring(0, split).Trim()] = line.Substring(split + 1).Trim().Replace("\\n", "\n");
				}
			}
			texts = read;
		}
		return texts;
	}
}
