/*
 * Local-time clock helpers, with TimeEndOfDay giving the whole seconds left until 23:59:59.999
 * today.
 */
using System;

public class DateTimeHelper
{
	public static int TimeEndOfDay()
	{
		DateTime nowDateTime = GetTimeNow();
		DateTime endDateTime = new DateTime(nowDateTime.Year, nowDateTime.Month, nowDateTime.Day, 23, 59, 59, 999);
		// At 23:00:00 the span is 3599.999 s, which is truncated to 3599.
		return (int)(endDateTime - nowDateTime).TotalSeconds;
	}
	public static DateTime GetTimeNow()
	{
		return DateTime.Now;
	}
	public static DateTime GetTimeNow(long ticks)
	{
		return new DateTime(ticks);
	}
}
