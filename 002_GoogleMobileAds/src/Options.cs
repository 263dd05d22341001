using UnityEngine;

/// <summary>
/// The player's sound and music settings. Both start on and are kept across runs in PlayerPrefs.
/// </summary>
public static class Options
{
	public const string keySound = "options_sound";
	public const string keyMusic = "options_music";

	public static bool playSounds { get; private set; }
	public static bool playMusic { get; private set; }

	public static System.Action<bool> onPlayMusicChanged = a => {};

	public static void Init()
	{
		playSounds = PlayerPrefs.GetInt(keySound, 1) == 1;
		playMusic = PlayerPrefs.GetInt(keyMusic, 1) == 1;
	}

	public static void SetSound(bool _on)
	{
		playSounds = _on;
		PlayerPrefs.SetInt(keySound, _on ? 1 : 0);
		PlayerPrefs.Save();
	}

	public static void SetMusic(bool _on)
	{
		playMusic = _on;
		PlayerPrefs.SetInt(keyMusic, _on ? 1 : 0);
		PlayerPrefs.Save();
		onPlayMusicChanged(_on);
	}
}
