/*
 * Describes one season that can be switched on, and works out its start and end for the current
 * year in Init. UpdateDate then checks a time against that range and fills timeElapsed and
 * timeLeft, or sets both to TimeSpan.MinValue as an "inactive" marker. Easter Sunday is computed
 * with the Gregorian computus and cached in static fields shared by every instance.
 */
using UnityEngine;
using System;

[Serializable]
public class SeasonData
{
	[SerializeField]
	protected string			editorID;

	[SerializeField]
	protected Season			seasonType = Season.none;

	[SerializeField]
	protected bool				enabled = false;

	[SerializeField]
	protected SeasonDateType	dateType;

	[SerializeField]
	protected int				day = 0;

	[SerializeField]
	protected int				month = 0;

	[SerializeField]
	protected int				offset = 0;

	[SerializeField]
	protected int				duration = 0;

	/// <summary>
	/// The static cache is keyed by year and is recomputed only when a different year is asked for.
	/// </summary>
	protected static DateTime	easterDate = DateTime.MinValue;

	protected static int		easterYear = 0;

	protected DateTime			start;

	protected DateTime			end;


	public Season				type							{ get { return seasonType; } }
	public TimeSpan				timeLeft						{ get; protected set; }
	public TimeSpan				timeElapsed						{ get; protected set; }


	public void					Init							()
	{
		// A disabled season keeps default start and end, and UpdateDate rejects it through enabled
		// anyway.
		if(!enabled)
			return;

		switch(dateType)
		{
			case SeasonDateType.fixDate:
				// Fixed dates use the current year, unless last year's event still runs (one that
				// starts in late December carries over into January).
				start = new DateTime(DateTime.Now.Year, month, day);
				// For example, an event starting on day 24 of month 12 and lasting 14 days,
				// checked on day 3 of month 1: last year's start plus 14 days is day 7 of month 1,
				// so start moves back a year.
				if(DateTime.Now <= start.AddYears(-1) + new TimeSpan(duration, 0, 0, 0, 0))
					start = start.AddYears(-1);
				end = start + new TimeSpan(duration, 0, 0, 0, 0);
				break;

			case SeasonDateType.relativToEaster:
				// Only this year's Easter is used, and offset may move the start before or after
				// that Sunday; there is no carry-over from the previous year.
				start = GetEasterSunday(DateTime.Now.Year) + new TimeSpan(offset, 0, 0, 0, 0);
				end = start + new TimeSpan(duration, 0, 0, 0, 0);
				break;

			// Any other date type leaves the season active at every time.
			default:
				start = DateTime.MinValue;
				end = DateTime.MaxValue;
				break;
		}
	}

	public bool					UpdateDate						(DateTime _time)
	{
		// Both bounds are inclusive.
		if(enabled && _time >= start && _time <= end)
		{
			timeElapsed = _time - start;
			timeLeft = end - _time;
		}
		else
		{
			// MinValue marks the season as inactive, and the return value is read from that
			// marker.
			timeElapsed = TimeSpan.MinValue;
			timeLeft = TimeSpan.MinValue;
		}

		return timeLeft != TimeSpan.MinValue;
	}



	private static DateTime		GetEasterSunday					(int _year)
	{
		// easter date is cached
		if(easterDate != DateTime.MinValue && easterYear == _year)
			return easterDate;

		// calculate easter date (sunday) in the gregorian calendar
		int		golden = _year % 19;
		// golden is the year's place in the 19-year lunar cycle, and century drives the Gregorian
		// corrections.
		int		century = _year / 100;
		int		epact = (century - century / 4 - (8 * century + 13) / 25 + 19 * golden + 15) % 30;
		int		fullMoon = epact - epact / 28 * (1 - epact / 28 * (29 / (epact + 1)) * ((21 - golden) / 11));
		int		sundayOffset = fullMoon - (_year + _year / 4 + fullMoon + 2 - century + century / 4) % 7;
		// sundayOffset counts days from 28 March; for 2024 it gives 3, so month = 3 + 43/44 = 3
		// and day = 3 + 28 = 31, which is 31 March.
		int		month = 3 + (sundayOffset + 40) / 44;
		int		day = sundayOffset + 28 - 31 * (month / 4);

		// The cache is overwritten for this year, so asking alternately for two years recomputes
		// each time.
		easterYear = _year;
		easterDate = new DateTime(_year, month, day);

		return easterDate;
	}
}
