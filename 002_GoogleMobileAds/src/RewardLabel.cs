/*
 * A UI label for one reward type. SetData keeps the current icon when it is given a null sprite.
 */
using UnityEngine;
using UnityEngine.UI;

public class RewardLabel : MonoBehaviour 
{
	[SerializeField] private RewardType type;
	[SerializeField] private Image icon;
	[SerializeField] private Text txt;

	public bool IsType(RewardType _type)
	{
		return (type == _type);
	}

	public void SetData(Sprite _icon, string _text)
	{
		if(_icon != null)
		{
			icon.sprite = _icon;
		}
		txt.text = _text;
	}
}
