// Stand-in for the Unity Ads helper script (UnityAdsHelper): always ready; rewarded videos count as watched.
public static class UnityAdsHelper
{
	/// <summary>
	/// Always true in this stub; Unity Ads reports false until an ad is loaded.
	/// </summary>
	public static bool isReady(string zoneId)
	{
		return true;
	}

	public static bool ShowAd(string zoneId, bool pauseGameDuringAd)
	{
		return AdVideo.Play("Unity Ads " + zoneId, false);
	}
}
