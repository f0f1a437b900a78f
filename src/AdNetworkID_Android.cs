/*
 * Holds fixed store, feedback and version strings and starts loading three ad networks, but only
 * on Android or iPhone players; on any other platform LoadAdNetworks does nothing.
 */
using UnityEngine;

// Store and feedback ids (placeholders) and the ad networks' start-up.
public static class AdNetworkID_Android
{
	public static string PACKAGE_NAME = "com.example.gunner";
	public static string MORE_APPS_URL = "market://search?q=pub:Example";
	public static string EMAIL_SUBJECT = "Gunner feedback";
	public static string EMAIL_VERSION = "1.0";
	public static string FEEDBACK_ID = "feedback@example.com";

	public static void LoadAdNetworks()
	{
		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
			HZInterstitialAd.fetch();
			StartApp.StartAppWrapper.loadAd();
			Chartboost.CBBinding.cacheInterstitial(string.Empty);
		}
	}
}
