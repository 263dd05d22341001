using UnityEngine;

/// <summary>
/// The fonts of the game by FontType, set in the scene.
/// </summary>
public class FontManager : MonoBehaviour
{
	[SerializeField] protected Font[] fonts;

	private static FontManager instance;

	void Awake()
	{
		instance = this;
	}

	public static Font GetFont(FontType _type)
	{
		return instance.fonts[(int)_type];
	}
}
