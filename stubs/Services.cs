// Stand-ins for the ad network and the sign-in and leaderboard service that the game reaches through these two
// static classes: each prints one line of what it was asked.
using System;
using System.Collections.Generic;

public static class AUAd
{
	public static void CacheBanner() => Console.WriteLine("ad: cache banner");
	public static void ShowBanner() => Console.WriteLine("ad: show banner");
	public static void HideBanner() => Console.WriteLine("ad: hide banner");
	public static void ShowInterstitial() => Console.WriteLine("ad: show interstitial");
}

/// <summary>Keeps the best reported time of each level, to show it.</summary>
public static class AULeaderboard
{
	static readonly Dictionary<int, float> best = new Dictionary<int, float>();

	public static void SignIn() => Console.WriteLine("leaderboard: sign in");

	public static void ReportTime(int level, float seconds)
	{
		Console.WriteLine($"leaderboard: level {level} time {seconds:f2}");
		best[level] = Math.Max(seconds, best.GetValueOrDefault(level));
	}

	public static void Show(int level) => Console.WriteLine($"leaderboard: show level {level}, best {best.GetValueOrDefault(level):f2}");
}
