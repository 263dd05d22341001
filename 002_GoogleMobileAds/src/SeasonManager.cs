/*
 * Singleton that owns all SeasonData entries and decides the running season about once per second.
 * Init reads two localized timer formats and builds seasonsInOrder, indexed by Season, filling
 * gaps with disabled placeholders. It then starts a coroutine that calls UpdateSeasons, which
 * broadcasts the season, elapsed time, time left and formatted time left through OnSeasonUpdate.
 * The static accessors go through instance, so Awake must have run before any of them.
 */
using System;
using System.Collections;
using UnityEngine;

public class SeasonManager : MonoBehaviour
{
	[SerializeField]
	protected SeasonData[]			seasons;

	[SerializeField]
	protected SeasonDependentID[]	seasonDependentIds;


	private static SeasonManager	instance;
	private SeasonData[]			seasonsInOrder = null;
	private int						year = 0;
	private string					timeLeftString = null;
	private Coroutine				updateFunc = null;

	private string					formatWithDays = null;
	private string					formatWithoutDays = null;


	/// <summary>
	/// Starts as an empty delegate, so it can be invoked with no subscribers and no null check.
	/// </summary>
	public static Action<Season, TimeSpan, TimeSpan, string> OnSeasonUpdate = delegate(Season a, TimeSpan b, TimeSpan x, string y) {};
	public SeasonData				currentSeason					{ get; protected set; }
	public TimeSpan					timeLeft						{ get; protected set; }
	public TimeSpan					timeElapsed						{ get; protected set; }



	private void					Awake							()
	{
		instance = this;
		Init();
	}

	private void					Update							()
	{

	}

	private void					OnDestroy						()
	{
		if(updateFunc != null)
			StopCoroutine(updateFunc);
	}



	public void						Init							()
	{
		formatWithDays = LocaManager.GetString("TIMER_FORMAT_WITH_DAYS");
		formatWithoutDays = LocaManager.GetString("TIMER_FORMAT_WITHOUT_DAYS");

		// Indexed by the Season value, which assumes Season's values run from 0 (none) to COUNT.
		seasonsInOrder = new SeasonData[(int)Season.COUNT];

		year = DateTime.Now.Year;

		// If two entries share a type, the later one takes the slot.
		foreach(SeasonData data in seasons)
			seasonsInOrder[(int)data.type] = data;

		for(int i=0; i<(int)Season.COUNT; ++i)
		{
			// A placeholder is disabled, so its UpdateDate never reports it active.
			if(seasonsInOrder[i] == null)
				seasonsInOrder[i] = new SeasonData();

			seasonsInOrder[i].Init();
		}

		// StartCoroutine runs up to the first yield at once, so the first UpdateSeasons happens
		// inside Init and currentSeason is set from then on.
		updateFunc = StartCoroutine(UpdateSeasonsFunc());
	}

	public static Season			GetActiveSeason					()
	{
		return (instance.currentSeason != null) ? instance.currentSeason.type : Season.none;
	}

	/// <summary>
	/// Gives the value from the last update tick; seasons outside the seasons array are never
	/// updated.
	/// </summary>
	public static TimeSpan			GetTimeLeft						(Season _season)
	{
		return instance.seasonsInOrder[(int)_season].timeLeft;
	}

	public static TimeSpan			GetTimeLeft						(string _id, DateTime _time)
	{
		foreach(SeasonDependentID data in instance.seasonDependentIds)
		{
			if(data.Equals(_id))
			{
				// A known id returns the current season's time left when allowed in it, or
				// MinValue when not; an id that is not found returns MaxValue.
				return data.IsActive(instance.currentSeason.type) ? instance.currentSeason.timeLeft : TimeSpan.MinValue;
			}
		}

		return TimeSpan.MaxValue;
	}



	private IEnumerator				UpdateSeasonsFunc				()
	{
		while(true)
		{
			UpdateSeasons();
			// Re-evaluates roughly once per second for as long as this object lives; OnDestroy
			// stops it.
			yield return new WaitForSeconds(0.999f);
		}
	}

	public static void				UpdateSeasons					()
	{
		// currentSeason starts each pass at the none slot and is never null afterwards. On
		// overlap, the last matching entry in seasons wins.
		DateTime		time = DateTime.Now;

		// reset current season
		instance.currentSeason = instance.seasonsInOrder[(int)Season.none];

		// iterate season data and update dates
		foreach(SeasonData data in instance.seasons)
		{
			if(data.UpdateDate(time))
				instance.currentSeason = data;
		}

		// With no running season, listeners receive an empty string instead of a formatted time.
		if(instance.currentSeason.type != Season.none)
			instance.timeLeftString = TimeSpanToString(instance.currentSeason.timeLeft);
		else
			instance.timeLeftString = string.Empty;

		OnSeasonUpdate(instance.currentSeason.type, instance.currentSeason.timeElapsed, instance.currentSeason.timeLeft, instance.timeLeftString);
	}

	public static string			TimeSpanToString				(TimeSpan _span)
	{
		// Uses component values, not totals: 30 hours gives Days 1 and Hours 6 and uses the day
		// format, while spans under a day pass only hours, minutes and seconds.
		return (_span.Days > 0) ? string.Format(instance.formatWithDays, _span.Days, _span.Hours, _span.Minutes, _span.Seconds) : string.Format(instance.formatWithoutDays, _span.Hours, _span.Minutes, _span.Seconds);
	}
}
