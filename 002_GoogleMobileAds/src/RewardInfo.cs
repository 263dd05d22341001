/*
 * One configured reward. Example: value 10, factor 2, addition 5 and repetition 3 give 10·8 + 5·3
 * = 95. With factor 1, the value grows linearly, as 10 + 5·repetition.
 */
using UnityEngine;

[System.Serializable]
public class RewardInfo
{
	[SerializeField] private RewardType __type = RewardType.undef;
	[SerializeField] private int __intValue = 0;
	public string __stringValue;
	public Sprite __spriteValue;

	[SerializeField] private int __repetitionAddition = 0;
	[SerializeField] private int __repetitionFactor = 1;

	public RewardType type { get { return __type; } }
	public string stringValue { get { return __stringValue; } }
	public Sprite spriteValue { get { return __spriteValue; } }

	public int GetIntValue(int _repetition)
	{
		return (__intValue * Mathf.RoundToInt(Mathf.Pow((float)__repetitionFactor, (float)_repetition))) + (__repetitionAddition * _repetition);
	}
}
