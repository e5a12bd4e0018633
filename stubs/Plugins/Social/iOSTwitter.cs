// Stand-in for the iOSTwitter plugin, acting as a phone with the Twitter service but no account set up:
// the account check ends at once with none found and prints the alert the phone would show.
using System;

public static class iOSTwitter
{
	public static bool IsAvailable() { return true; }

	public static void RequestCheckRegisteredAccount()
	{
		Console.Error.WriteLine("[Twitter] No Twitter Accounts: add one in Settings");
	}

	public static bool IsCheckingRegisteredAccount() { return false; }

	public static int GetAccountCount() { return 0; }

	public static void PostMessage(string message, string url, string imagePath)
	{
		Console.Error.WriteLine("[Twitter] " + message + " " + url + " " + imagePath);
	}
}
