/*
 * Holds gameplay tuning values set in the Unity inspector and exposes them through static
 * properties that all read one instance stored in Awake, so every getter throws if used before
 * that Awake has run. Each animal need (food, water, clean) is configured as durations in
 * AnimalNeedsTimes and turned into per-unit-time rates by AnimalNeedsFactors. The status-level
 * lookups map a raw value to a level index by scanning an ascending threshold table.
 */
using UnityEngine;


[System.Serializable]
public class AnimalNeedsFactors
{
	/// <summary>
	/// Rates per unit of time; the constructor overwrites these 1.0 defaults with the reciprocals
	/// of the given durations.
	/// </summary>
	[SerializeField] protected float __consumeFactor = 1.0f;
	[SerializeField] protected float __statusIncreaseFactor = 1.0f;
	[SerializeField] protected float __statusDecreaseFactor = 1.0f;
	//------------------------------------------------------------------------------------
	public AnimalNeedsFactors(AnimalNeedsTimes _times)
	{
		// A duration becomes a rate: a consume time of 4 gives 0.25, so longer times give smaller
		// factors; a time of 0 yields float infinity rather than an exception.
		__consumeFactor	= 1.0f / _times.consumeTime;
		__statusIncreaseFactor	= 1.0f / _times.statusIncreaseTime;
		__statusDecreaseFactor	= 1.0f / _times.statusDecreaseTime;
	}
	//------------------------------------------------------------------------------------
	public float consumeFactor		{ get { return __consumeFactor;			} }
	public float statusIncreaseFactor	{ get { return __statusIncreaseFactor;	} }
	public float statusDecreaseFactor	{ get { return __statusDecreaseFactor;	} }
	//------------------------------------------------------------------------------------
	public void SetGlobals(AnimalNeedsFactors _global)
	{
		// Scales this set in place, so calling it twice applies the global factors twice; 0.25
		// times a global 2 gives 0.5.
		__consumeFactor			*= _global.consumeFactor;
		__statusIncreaseFactor	*= _global.__statusIncreaseFactor;
		__statusDecreaseFactor	*= _global.__statusDecreaseFactor;
	}
}

[System.Serializable]
public class AnimalNeedsTimes
{
	/// <summary>
	/// Durations for one need, set in the inspector and read only through the properties below by
	/// the AnimalNeedsFactors constructor.
	/// </summary>
	[SerializeField] protected float __consumeTime = 1.0f;
	[SerializeField] protected float __statusIncreaseTime = 1.0f;
	[SerializeField] protected float __statusDecreaseTime = 1.0f;
	//------------------------------------------------------------------------------------
	public float consumeTime		{ get { return __consumeTime;			} }
	public float statusIncreaseTime { get { return __statusIncreaseTime;	} }
	public float statusDecreaseTime { get { return __statusDecreaseTime;	} }
}

[System.Serializable]
public class Balancing : MonoBehaviour 
{
	[SerializeField] protected float __timeFirstAnimal = 3.0f;
	[SerializeField] protected float __timespanAnimalSpawnBase = 3.0f;
	[SerializeField] protected float __animalSpawFactor = 12.0f;
	/// <summary>
	/// Ascending threshold tables scanned by the Get...StatusLevel methods; the last entry of some
	/// also serves as the maximum returned by maxCare, maxComfort and maxFoodQuality, so an empty
	/// table makes those getters throw.
	/// </summary>
	[SerializeField] protected int[] statusByCareCount;
	[SerializeField] protected int[] statusByComfortLevel;
	[SerializeField] protected float[] statusByFoodQuality;
	[SerializeField] protected float[] statusByCondition;
	[SerializeField] protected AnimalNeedsTimes animalFoodTimes;
	[SerializeField] protected AnimalNeedsTimes animalWaterTimes;
	[SerializeField] protected AnimalNeedsTimes animalCleanTimes;
	[SerializeField] protected float __minAverageStateForPostcard = 0.8f;
	[SerializeField] protected float __postcardChanceForFirstAnimal = 1.0f;
	[SerializeField] protected float __postcardChanceFactor = 0.9f;

	[SerializeField] protected int __numHelperFoodActions = 20;
	[SerializeField] protected int __diamondsHelperFood = 5;
	[SerializeField] protected int __numHelperWaterActions = 20;
	[SerializeField] protected int __diamondsHelperWater = 5;
	[SerializeField] protected int __numHelperCleanActions = 20;
	[SerializeField] protected int __diamondsHelperClean = 5;
	[SerializeField] protected int __diamondsHelperAnimal = 5;
	
	/// <summary>
	/// Set in Awake and dereferenced by every static getter and lookup; with several Balancing
	/// objects the last to wake wins.
	/// </summary>
	protected static Balancing instance;
	//-----------------------------------------------------------------
	public static float timeFirstAnimal			{ get { return instance.__timeFirstAnimal;			} }
	public static float timespanAnimalSpawnBase	{ get { return instance.__timespanAnimalSpawnBase;	} }
	public static float animalSpawFactor		{ get { return instance.__animalSpawFactor;			} }
	/// <summary>
	/// maxCare and maxCareI return the same last care threshold, once as float and once as int.
	/// </summary>
	public static float maxCare					{ get { return instance.statusByCareCount[instance.statusByCareCount.Length - 1]; }}
	public static int maxCareI				    { get { return instance.statusByCareCount[instance.statusByCareCount.Length - 1]; } }
	public static float maxComfort				{ get { return instance.statusByComfortLevel[instance.statusByComfortLevel.Length - 1]; }}
	public static float maxFoodQuality			{ get { return instance.statusByFoodQuality[instance.statusByFoodQuality.Length - 1]; }}
	public static float minAverageStateForPostcard	{ get { return instance.__minAverageStateForPostcard;	}}
	public static float postcardChanceForFirstAnimal{ get { return instance.__postcardChanceForFirstAnimal;	}}
	public static float postcardChanceFactor	{ get { return instance.__postcardChanceFactor;	}}
	/// <summary>
	/// Built in Awake from the serialized times, so they stay null until then.
	/// </summary>
	public static AnimalNeedsFactors animalFoodFactors	{ get; protected set; }
	public static AnimalNeedsFactors animalWaterFactors	{ get; protected set; }
	public static AnimalNeedsFactors animalCleanFactors	{ get; protected set; }

	public static int numHelperFoodActions { get { return instance.__numHelperFoodActions; } }
	public static int diamondsHelperFood { get { return instance.__diamondsHelperFood; } }
	public static int numHelperWaterActions { get { return instance.__numHelperWaterActions; } }
	public static int diamondsHelperWater { get { return instance.__diamondsHelperWater; } }
	public static int numHelperCleanActions { get { return instance.__numHelperCleanActions; } }
	public static int diamondsHelperClean { get { return instance.__diamondsHelperClean; } }
	public static int diamondsHelperAnimal { get { return instance.__diamondsHelperAnimal; } }
	//------------------------------------------------------------------------------------
	public void Awake()
	{
		instance = this;
		// Each Awake builds new factor sets; scaling applied to earlier sets through SetGlobals is
		// not carried over.
		animalFoodFactors = new AnimalNeedsFactors(animalFoodTimes);
		animalWaterFactors = new AnimalNeedsFactors(animalWaterTimes);
		animalCleanFactors = new AnimalNeedsFactors(animalCleanTimes);
	}
	//------------------------------------------------------------------------------------
	public static int GetCareStatusLevel(int _count)
	{
		// Returns the index of the first threshold above the count. With thresholds {2, 5, 9}: a
		// count of 1 gives 0, 5 gives 2 (5 is not below 5), and 9 or more gives 3, one past the
		// last index. An empty table gives 0.
		for(int i=0; i<instance.statusByCareCount.Length; i++)
		{
			if( _count < instance.statusByCareCount[i])	return i;
		}

		return instance.statusByCareCount.Length;
	}
	//------------------------------------------------------------------------------------
	public static int GetFoodQualityStatusLevel(float _quality)
	{
		// Same scan on float food-quality thresholds; a value equal to a threshold belongs to the
		// next level.
		for(int i=0; i<instance.statusByFoodQuality.Length; i++)
		{
			if( _quality < instance.statusByFoodQuality[i])	return i;
		}

		return instance.statusByFoodQuality.Length;
	}
	//------------------------------------------------------------------------------------
	public static int GetConditionStatusLevel(float _condition)
	{
		// Same scan over the condition table; values at or above the last threshold return the
		// table length.
		for(int i=0; i<instance.statusByCondition.Length; i++)
		{
			if( _condition < instance.statusByCondition[i])	return i;
		}
		
		return instance.statusByCondition.Length;
	}
	//------------------------------------------------------------------------------------
	public static int GetComfortStatusLevelByFurnitureLevel(int _level)
	{
		// Same scan, comparing a furniture level with the comfort thresholds.
		for(int i=0; i<instance.statusByComfortLevel.Length; i++)
		{
			if( _level < instance.statusByComfortLevel[i])	return i;
		}
		
		return instance.statusByComfortLevel.Length;
	}
}
