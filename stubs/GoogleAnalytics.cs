// Stand-in for the Google Analytics plug-in: nothing is sent; it prints that tracking started.
using UnityEngine;

public static class GoogleAnalytics {
	public static void StartTracking() => Host.Log("analytics: tracking started");
}
