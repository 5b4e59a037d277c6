// Stand-in for the Heyzap ad SDK: no ads are served; it prints what it is asked to start, show, hide or destroy.
using UnityEngine;

public static class HeyzapAds {
	public const int FLAG_NO_OPTIONS = 0;
	public static void start(string publisherId, int flags) => Host.Log("ads: started");
}

public static class HZBannerAd {
	public const string POSITION_BOTTOM = "bottom";
	public delegate void AdDisplayListener(string adState, string adTag);
	static AdDisplayListener listener;

	public static void setDisplayListener(AdDisplayListener displayListener) { listener = displayListener; }

	public static void show(string position) {
		Host.Log("ads: banner shown at the " + position);
		listener?.Invoke("show", "default");
	}

	public static void hide() => Host.Log("ads: banner hidden");
	public static void destroy() => Host.Log("ads: banner destroyed");
}

public static class HZInterstitialAd {
	public static void show(string tag) => Host.Log("ads: interstitial shown");
}
