// Stand-in for the interstitial-only ad wrappers (AppLovin, RevMobManager, InmobiManager): ads are only logged.
using UnityEngine;

public static class AppLovin
{
	/// <summary>
	/// AppLovin shows an interstitial here; this stub only logs.
	/// </summary>
	public static void ShowInterstitial()
	{
		Debug.Log("AppLovin: interstitial");
	}
}

public static class RevMobManager
{
	public static void RevMobShowAds()
	{
		Debug.Log("RevMob: interstitial");
	}
}

public static class InmobiManager
{
	public static void LoadInmobiInterstitialAds()
	{
		Debug.Log("InMobi: interstitial loaded");
	}
}
