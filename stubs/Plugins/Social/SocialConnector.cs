// Stand-in for the SocialConnector plugin: the OS share sheet, here printed.
using System;

public static class SocialConnector
{
	public static void Share(string text, string url = null, string textureUrl = null)
	{
		Console.Error.WriteLine("[Share] " + text + " " + url + " " + textureUrl);
	}
}
