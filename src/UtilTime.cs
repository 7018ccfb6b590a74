/*
 * Keeps a server-synchronized clock and formats times and durations. SetServerTime stores the gap
 * between server and device Unix seconds, and GetCurrentTimestamp adds it back, so every
 * no-argument overload reads server-adjusted time. Local and server DateTimes add the stored
 * timezone seconds to the epoch, and those offsets stay zero until their setters run. Reset clears
 * all shared state, and IsDiffDay compares the current server date with the one recorded at sync.
 */
using UnityEngine;
using System;

public class UtilTime
{
	public enum DayTime
	{
		MORNING,
		EVENING,
		NIGHT
	}

	public enum TimeFormat
	{
		MINUTESECONDS,
		HOURMINUTESECONDS,    
		HOURMINUTE,
		DATE_MONTH_YEAR,
		DATE_MONTH_YEAR2,
		DAY_DATE_MONTH_YEAR,
		FULL_DAY_DATE_MONTH_YEAR,
		DAY_DATE_MONTH_YEAR2,
		HOUR,
		FULL,
		ALL_WITHOUT_YEAR,
		DAY_ALL_WITHOUT_YEAR,
		DAY,
		TIMESTAMP_FULL,
		TIMESTAMP_DATE,
		TIMELEFT,
		TIMELEFT_SECONDS,
		TIMELEFT_DAY,
		TIMELEFT_HOURMINUTE,
		TIMELEFT_LIMITMIN
	}

	private const int WIB_OFFSET = -420;
	public const int ONE_DAY_SECS = 86400;

	/// <summary>
	/// The Unix epoch in UTC; every timestamp here is whole seconds since it.
	/// </summary>
	private static readonly System.DateTime baseEpoch = new System.DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);	
	private static int SrvDiffTime;
	private static int SrvTimezoneSeconds;
	private static int LclTimezoneSeconds;
	private static string StrTimezone;
	/// <summary>
	/// Holds the server date captured at the last SetServerTime. MinValue means no sync yet, which
	/// IsDiffDay reports as no day change.
	/// </summary>
	private static DateTime LastDate;
	
	public static void Reset()
	{
		SrvDiffTime = 0;
		SrvTimezoneSeconds = 0;
		LclTimezoneSeconds = 0;
		StrTimezone = string.Empty;
		LastDate = DateTime.MinValue;
	}

	public static int GetDeviceTimestamp()
	{
	    // The int cast drops fractional seconds.
	    return (int) ConvertDateTimeToSeconds(System.DateTime.UtcNow);
	}

	private static string GetStringFormat(TimeFormat format)
	{
		// Formats without a pattern here, such as MINUTESECONDS and the TIMELEFT ones, return an
		// empty string, which DateTime.ToString treats as the general format.
		switch(format)
		{
		case TimeFormat.HOURMINUTE:				return "HH:mm";
		case TimeFormat.DATE_MONTH_YEAR:		return "dd MMM yyyy";
		case TimeFormat.DATE_MONTH_YEAR2:		return "d MMMM yyyy";
		case TimeFormat.DAY_DATE_MONTH_YEAR:	return "ddd, dd-MMM-yyyy";
		case TimeFormat.FULL_DAY_DATE_MONTH_YEAR:return "dddd, MMMM dd, yyyy";
		case TimeFormat.HOUR:					return "HH";
		case TimeFormat.FULL:					return "dd MMM yyyy, HH:mm";
		case TimeFormat.ALL_WITHOUT_YEAR:		return "dd MMM, HH:mm";
		case TimeFormat.DAY_ALL_WITHOUT_YEAR:	return "ddd, dd MMM, HH:mm";
		case TimeFormat.TIMESTAMP_DATE: 		return "dd-MMM-yyyy";
		case TimeFormat.TIMESTAMP_FULL:			return "ddd, dd-MMM-yyyy HH:mm";
		case TimeFormat.DAY_DATE_MONTH_YEAR2:	return "ddd, dd MMM yyyy";
		default:								return string.Empty;
		}
	}

	public static void SetSrvTimezoneSeconds(int gSeconds)
	{
		SrvTimezoneSeconds = gSeconds;
	}

	public static void SetLclTimezoneSeconds(int gSeconds)
	{
		LclTimezoneSeconds = gSeconds;
	}

	public static void SetStrTimezone(string strTimezone)
	{
		StrTimezone = strTimezone;
	}
	
	public static string GetStrTimezone()
	{
		return StrTimezone;
	}
		
	public static string GetFormattedTimeLeft(int timeSecond, UtilTime.TimeFormat format)
	{
		int second, minute, hour, day;
		string result = string.Empty;
		
		// Minute and hour are totals, not remainders: 3725 s gives second 5, minute 62, hour 1 and
		// day 0. The cases that show hours reduce minute modulo 60.
		second = timeSecond % 60;
		minute = timeSecond / 60;
		hour = timeSecond / 3600;
		day = hour / 24;
		
		switch(format)
		{
		case UtilTime.TimeFormat.DAY: 
			result = day.ToString();
		break;
		case UtilTime.TimeFormat.MINUTESECONDS:
			// Shows total minutes, so 3725 s becomes "62:05".
			result = string.Format("{0:00}:{1:00}", minute, second);
		break;
		case UtilTime.TimeFormat.HOURMINUTESECONDS:
			minute %= 60;
			
			if(hour > 0)
			{
				result = string.Format("{0:00}:{1:00}:{2:00}", hour, minute, second);
			}
			else
			{
				result = string.Format("{0:00}:{1:00}", minute, second);
			}
		break;
		case UtilTime.TimeFormat.HOURMINUTE:
			minute %= 60;
			result = string.Format("{0:00}:{1:00}", hour, minute);
		break;	
		case UtilTime.TimeFormat.TIMELEFT:
			// Picks the largest nonzero unit and adds one: 90 s has minute 1 and shows 2 minutes.
			if(day > 0)
			{	
				result = string.Format(Localization.Get("0000 Time - Short Day"), day + 1); //round up
			}
			else if(hour > 0)
			{			
				result = string.Format(Localization.Get("0000 Time - Short Hour"), hour + 1); //round up
			}
			else if(minute > 0)
			{			
				result = string.Format(Localization.Get("0000 Time - Short Minute"), minute + 1); //round up
			}
			else
			{			
				result = string.Format(Localization.Get("0000 Time - Short Second"), second + 1); //round up
			}
		break;	
		case UtilTime.TimeFormat.TIMELEFT_LIMITMIN:
			// Works like TIMELEFT, but anything under an hour shows minutes, so 30 s gives minute
			// 0 and shows 1 minute.
			if(day > 0)
			{	
				result = string.Format(Localization.Get("0000 Time - Short Day"), day + 1); //round up
			}
			else if(hour > 0)
			{			
				result = string.Format(Localization.Get("0000 Time - Short Hour"), hour + 1); //round up
			}
			else
			{			
				result = string.Format(Localization.Get("0000 Time - Short Minute"), minute + 1); //round up
			}
		break;
		case UtilTime.TimeFormat.TIMELEFT_DAY:
			// Always shows days plus one, so 0 s shows 1 day.
			result = string.Format(Localization.Get("0000 Time - Long Day"), day + 1); //round up
		break;
		case UtilTime.TimeFormat.TIMELEFT_SECONDS:
			result = string.Format(Localization.Get("0000 Time - Short Second"), timeSecond);
		break;
		// These date formats return an empty string from this method.
		case UtilTime.TimeFormat.DATE_MONTH_YEAR:
		case UtilTime.TimeFormat.DATE_MONTH_YEAR2:
		case UtilTime.TimeFormat.HOUR:
		case UtilTime.TimeFormat.FULL:
		case UtilTime.TimeFormat.ALL_WITHOUT_YEAR:
		case UtilTime.TimeFormat.DAY_ALL_WITHOUT_YEAR:	
			break;
		case UtilTime.TimeFormat.TIMELEFT_HOURMINUTE:
			minute %= 60;
			// Under an hour it shows minutes and seconds instead, with no adding of one; 3725 s
			// shows hour 1 and minute 2.
			if(hour >= 1)
			{
				result = string.Format("{0} {1}", string.Format(Localization.Get("0000 Time - Short Hour"), hour), string.Format(Localization.Get("0000 Time - Short Minute"), minute));
			}
			else
			{
				result = string.Format("{0} {1}", string.Format(Localization.Get("0000 Time - Short Minute"), minute), string.Format(Localization.Get("0000 Time - Short Second"), second));
			}
			break;
		default:
			// The remaining formats, such as TIMESTAMP_FULL or FULL_DAY_DATE_MONTH_YEAR, yield
			// "00:00".
			result = "00:00";
			break;
		}
		return result;
	}

	public static string GetFormattedLocalTime(int timestamp, string timeFormat)
	{
	    // Month and day names come from the current culture.
	    return GetLocalDateTime(timestamp).ToString(timeFormat);
	}

	public static string GetFormattedLocalTime(TimeFormat format)
	{
		return GetFormattedLocalTime(GetCurrentTimestamp(), format);
	}

	public static string GetFormattedLocalTime(string format)
	{
		return GetFormattedLocalTime(GetCurrentTimestamp(), format);
	}

	public static string GetFormattedLocalTime(int timestamp, TimeFormat format)
	{
		return GetFormattedLocalTime(timestamp, GetStringFormat(format));
	}
	
	public static DayTime GetDayTime()
	{
		return GetDayTime(GetCurrentTimestamp());
	}
	
	public static DayTime GetDayTime(int timestamp)
	{
		// Reads the timezone-shifted hour: 6 to 14 is morning, 15 to 18 is evening, and 19 to 5 is
		// night.
		int hour = GetLocalDateTime(timestamp).Hour;
		
		if (hour >= 6 && hour < 15)
		{
			return UtilTime.DayTime.MORNING;
		}
		else if (hour >= 15 && hour < 19)
		{
			return UtilTime.DayTime.EVENING;
		}
		else
		{
			return UtilTime.DayTime.NIGHT;
		}
		
	}
	
	public static DateTime GetLocalDateTime(int timestamp)
	{
		// The result keeps Utc kind but holds wall-clock time shifted by LclTimezoneSeconds.
		return baseEpoch.AddSeconds(timestamp + LclTimezoneSeconds);
	}
	
	public static DateTime GetLocalDateTime()
	{
		return GetLocalDateTime(GetCurrentTimestamp());
	}

	public static DateTime GetServerDateTime(int timestamp)
	{
		return baseEpoch.AddSeconds(timestamp + SrvTimezoneSeconds);
	}

	public static DateTime GetServerDateTime()
	{
		return GetServerDateTime(GetCurrentTimestamp());
	}
	
	/// <summary>
	/// Gets the timestamp of date base date of server's timezone  
	/// </summary>
	public static int GetTimestampBaseDate()
	{
		// Takes midnight of the server's day and turns it back into a UTC timestamp by removing
		// the server offset. With an offset of 25200 and a server time of 03:00, this gives 17:00
		// UTC of the previous day.
		DateTime serverTime = GetServerDateTime().Date;
		return (int)ConvertDateTimeToSeconds(serverTime) - SrvTimezoneSeconds;
	}
	
	/// <summary>
	/// Convert from dateTime to Timestamp
	/// </summary>
	public static double ConvertDateTimeToSeconds(DateTime time)
	{
		// Fractional seconds are kept here; callers truncate them with an int cast.
		return (time - baseEpoch).TotalSeconds;
	}

	public static void SetServerTime(int serverTime)
	{
		// The offset is positive when the server is ahead. LastDate is recorded after the offset
		// is set, so it is the server's current date.
		SrvDiffTime = serverTime - GetDeviceTimestamp();
		LastDate = GetServerDateTime().Date;
	}

	public static int GetCurrentTimestamp()
	{
		return GetDeviceTimestamp() + SrvDiffTime;
	}

	public static bool IsDiffDay()
	{
		if(LastDate == DateTime.MinValue) return false;
		// Subtracting 300 s makes the day count as changed only five minutes after server
		// midnight; at 00:03 server time the previous date is still read.
		DateTime serverTime = GetServerDateTime(GetCurrentTimestamp() - 300).Date;
		return serverTime != LastDate;
	}
}
