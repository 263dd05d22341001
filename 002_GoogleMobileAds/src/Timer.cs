/*
 * Game clock that forwards each frame's delta time to onUpdate subscribers while speed is above
 * zero, and pauses between the video start and stop events of IronSourceWrapper.
 */
using UnityEngine;

public class Timer : MonoBehaviour
{
	[SerializeField] protected float __timeFirstAnimal = 3f;
	[SerializeField] protected float __timespanAnimalSpawn = 30f;
	
	/// <summary>
	/// Starts as an empty action, so Update can invoke it without a null check.
	/// </summary>
	public static System.Action <float> onUpdate = a => {};
	
	public static bool timeStopped
	{
		get{return speed <= 0f;}
		set
		{
			speed = value ? 0f : 1f; 
		}
	}

	public static float speed
	{
		get; protected set;
	}
	
	public float timeFirstAnimal{
		get{return __timeFirstAnimal;}
	}
	
	public float timespanAnimalSpawn
	{
		get{return __timespanAnimalSpawn;}
	}

	void OnEnable()
	{
		IronSourceWrapper.onStartVideo += OnVideoStarts;
		IronSourceWrapper.onStopVideo += OnVideoStops;
	}

	void OnDisable()
	{
		IronSourceWrapper.onStartVideo -= OnVideoStarts;
		IronSourceWrapper.onStopVideo -= OnVideoStops;
	}
	
	public void Awake()
	{
		// Time starts stopped until timeStopped is set to false, as OnVideoStops does.
		speed = 0f;
	}
	
	public void OnVideoStarts()
	{
		timeStopped = true;
	}
	
	public void OnVideoStops()
	{
		timeStopped = false;
	}

	void Update ()
	{
		if (!timeStopped)
		{
			onUpdate(Time.deltaTime);
		}
	}
}
