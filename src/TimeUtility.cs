/*
 * Both methods read the local clock in UTC; NowUnixTime truncates seconds since the Unix epoch to
 * whole numbers.
 */
using System;

public static class TimeUtility
{
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	public static long NowUnixTime()
	{
		DateTime now = DateTime.Now;

		now = now.ToUniversalTime();

		return (long)(now - UnixEpoch).TotalSeconds;
	}

	public static DateTime NowUTC()
	{
		return DateTime.Now.ToUniversalTime ();
	}

}
