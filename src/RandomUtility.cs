/*
 * Shares one System.Random; GetRandom(n) returns 0 to n-1, and end is exclusive too.
 */
using System;

public static class RandomUtility
{
	private static Random random = new Random();

	public static int GetRandom(int n)
	{
		return random.Next(n);
	}

	public static int GetRandom(int begin, int end)
	{
		return random.Next(begin, end);
	}
}
