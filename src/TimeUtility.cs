using System;

public static class TimeUtility
{
	/// <summary>
	/// Kind is unspecified, so the subtraction compares raw ticks against UTC time.
	/// </summary>
	private static readonly DateTime UnixEpoch = new DateTime(1970, 1, 1, 0, 0, 0, 0);

	public static long NowUnixTime()
	{
		DateTime method_local_var_0 = DateTime.Now;

		method_local_var_0 = method_local_var_0.ToUniversalTime();

		// Whole seconds since 1970 UTC, truncated.
		return (long)(method_local_var_0 - UnixEpoch).TotalSeconds;
	}

	public static DateTime NowUTC()
	{
		return DateTime.Now.ToUniversalTime ();
	}

}
