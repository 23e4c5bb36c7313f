// Stand-in for the second ad network's plug-in: starting it and showing an interstitial only say
// so on the console.
using System;

public static class HeyzapAds
{
	public const int FLAG_NO_OPTIONS = 0;

	public static void start (string publisherId, int options)
	{
		Console.WriteLine ("[heyzap] started");
	}
}

public static class HZInterstitialAd
{
	public static void show (string tag)
	{
		Console.WriteLine ("[heyzap] interstitial shown (" + tag + ")");
	}
}
