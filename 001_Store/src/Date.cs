using System;
using UnityEngine;
using Store;

///	<summary>Holds and returns the current date (never changes during a frame)</summary>
public class Date : MonoBehaviour
{
	//Override date in editor
	public		int					editorHours,
									editorMinutes,
									editorDay,
									editorMonth,
									editorYear;

	public		bool				overrideInEditor = true;

	static private DateTime			time = DateTime.MinValue;
	static private Date				instance;


	void Awake()
	{
		instance = this;
	}


	/// <summary>
	/// The first call in a frame fixes the time and turns on LateUpdate, which clears it. This way
	/// every caller in the same frame gets the same value.
	/// </summary>
	static public DateTime GetDate()
	{
		if(time == DateTime.MinValue)
		{
			// Editor override fields must form a valid date. Zero day or month throws.
			if(Application.isEditor && instance.overrideInEditor)
				time = new DateTime(instance.editorYear, instance.editorMonth, instance.editorDay, instance.editorHours, instance.editorMinutes, 0);
			else
				time = System.DateTime.Now;
		}

		instance.enabled = true;
		return time;
	}

	void LateUpdate()
	{
		//Invalidate stored time for next frame
		time = DateTime.MinValue;
		enabled = false;
	}
}
