// Stand-in for Prime31's AdMob Android plug-in: banners and interstitials are only logged (and the banner's state kept).
using UnityEngine;

public enum AdMobAndroidAd
{
	smartBanner
}

public enum AdMobAdPlacement
{
	BottomCenter
}

public static class AdMobAndroid
{
	public static bool BannerCreated;
	public static bool BannerHidden;

	public static void init(string publisherId)
	{
		Debug.Log("AdMobAndroid.init");
	}

	public static void createBanner(AdMobAndroidAd type, AdMobAdPlacement placement)
	{
		BannerCreated = true;
		BannerHidden = false;
		Debug.Log("AdMobAndroid.createBanner: " + type + " " + placement);
	}

	public static void hideBanner(bool shouldHide)
	{
		BannerHidden = shouldHide;
		Debug.Log("AdMobAndroid.hideBanner: " + shouldHide);
	}

	public static void requestInterstital(string adUnitId)
	{
		Debug.Log("AdMobAndroid.requestInterstital: " + adUnitId);
	}
}
