/*
 * A lookup of XP, coin and diamond amounts by reward origin and level. Awake stores each
 * configured set at its origin's index, keeping the first and logging duplicates. It fills any
 * gaps with empty sets. The static getters read level 0 by default and return 0 for any level past
 * the end of an origin's list.
 */
using UnityEngine;
using UnityEngine.Analytics;

/// <summary>
/// The amounts for one level of an origin.
/// </summary>
[System.Serializable]
public class RewardTriplet
{
	public int xp = 0;
	public int coins = 0;
	public int diamonds = 0;
}

[System.Serializable]
public class RewardDataSet
{
	[SerializeField] protected string editorID = null;
	[SerializeField] protected RewardOrigin __origin = RewardOrigin.undef;
	[SerializeField] protected RewardTriplet[] __rewards;

	/// <summary>
	/// An empty array makes a default set return 0 at every level.
	/// </summary>
	public RewardDataSet()
	{
		__rewards = new RewardTriplet[0];
	}

	public RewardOrigin origin { get { return __origin; } }
	public RewardTriplet[] rewards { get { return __rewards; } }
}

public class RewardData : MonoBehaviour
{
	[SerializeField] protected RewardDataSet[] data;

	protected static RewardData instance;
	/// <summary>
	/// Indexed by the int value of RewardOrigin and filled in Awake, so the getters need Awake to
	/// have run.
	/// </summary>
	protected static RewardDataSet[] sorted;

	public void Awake()
	{
		instance = this;
		// One entry per RewardOrigin value, indexed by its int value; an origin at COUNT or above
		// would go out of range.
		sorted = new RewardDataSet[(int)RewardOrigin.COUNT];
		for (int i=0; i<data.Length; i++)
		{
			if (sorted[(int)data[i].origin] == null)
			{
				sorted[(int)data[i].origin] = data[i];
			}
			else
			{
				Debug.LogError("RewardData.Awake - reward already set: " + data[i].origin.ToString());
			}
		}
		// Filling the gaps means an origin with no configured set reads 0 instead of failing on a
		// null entry.
		for (int i=0; i<sorted.Length; i++)
		{
			if (sorted[i] == null)
			{
				sorted[i] = new RewardDataSet();
			}
		}
	}

	public static int GetXP(RewardOrigin _origin)
	{
		return GetXP(_origin, 0);
	}

	public static int GetXP(RewardOrigin _origin, int _level)
	{
		// Example: with three triplets, levels 0 to 2 return their XP and level 3 returns 0. The
		// coin and diamond getters follow the same rule.
		return ((_level < sorted [(int)_origin].rewards.Length) ? sorted [(int)_origin].rewards [_level].xp : 0);
	}

	public static int GetCoins(RewardOrigin _origin)
	{
		return GetCoins(_origin, 0);
	}

	public static int GetCoins(RewardOrigin _origin, int _level)
	{
		return ((_level < sorted [(int)_origin].rewards.Length) ? sorted [(int)_origin].rewards [_level].coins : 0);
	}

	public static int GetDiamonds(RewardOrigin _origin)
	{
		return GetDiamonds(_origin, 0);
	}

	public static int GetDiamonds(RewardOrigin _origin, int _level)
	{
		return ((_level < sorted[(int)_origin].rewards.Length) ? sorted[(int)_origin].rewards[_level].diamonds : 0);
	}
}
