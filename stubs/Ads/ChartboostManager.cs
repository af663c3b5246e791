// Stand-in for the project's Chartboost wrapper (ChartboostManager): rewarded videos count as watched, interstitials are only logged.
using UnityEngine;

public class ChartboostManager : MonoBehaviour
{
	// Closes the loading block the window showed, then tells it the video was watched.
	public void ShowRewardAds()
	{
		AdVideo.Play("Chartboost", true);
	}

	public void ShowInterstitialAds()
	{
		Debug.Log("Chartboost: interstitial");
	}
}
