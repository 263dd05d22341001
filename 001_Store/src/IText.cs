/*
 * Applies the FontManager font for fontType to the attached Text once in Awake, then disables
 * itself; undef keeps the existing font.
 */
using UnityEngine;
using UnityEngine.UI;

public class IText : MonoBehaviour {

	public	FontType	fontType;

	protected Text		text;

	void Awake()
	{
		Init();
	}

	public virtual void Init()
	{
		if(text == null)
		{
			text = GetComponent<Text>();
			
			if(text == null)
			{
				Debug.LogError("LocaText: no text component found in " + gameObject.name);
				return;
			}
		}

		if(fontType != FontType.undef)
			text.font = FontManager.GetFont(fontType);

		enabled = false;
	}
}
