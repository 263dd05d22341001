/*
 * Serializable record that pairs a reward type with the object, icon and text used to show it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

[Serializable]
public class QuestRewardLabel
{
	[SerializeField] public string 		editorID = null;
	[SerializeField] public RewardType	type     = RewardType.undef;
	[SerializeField] public GameObject	obj      = null;
	[SerializeField] public Image 		icon	 = null;
	[SerializeField] public Text  		txt      = null;
}
