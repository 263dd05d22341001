using UnityEngine;

// types of flying objects used in this group
public enum FlyingObjectType {
	/// <summary>
	/// Used to index UIRewards.prefabs, so each value must stay below COUNT.
	/// </summary>
	undef = 0,

	coin,
	xp,
	item,

	diamond,

    foodQualityPlus,
    foodQualityMinus,
    carePlus,
    careMinus,
    conditionPlus,
    conditionMinus,
    comfortPlus,

    unlock,

	/// <summary>
	/// Sets the length of the prefab array in UIRewards.
	/// </summary>
	COUNT
}
