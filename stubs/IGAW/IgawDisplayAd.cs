// Stand-in for the IGAWorks Display Ad plug-in (banner, interstitial, popup ads): ads are only logged.
using System;
using UnityEngine;

namespace IgawDisplayAd
{
	public static class IgawDisplayAdPlugin
	{
		public static Action<bool> OnBtnClickListener;
		public static Action OnEndingAdFailedToShow;
		public static Action OnEndingAdShowed;

		public static void init(bool debugLog, bool showLog)
		{
			Debug.Log("IgawDisplayAdPlugin.init");
		}
	}
}

namespace IgawDisplayAd.Common
{
	public class ErrorResult
	{
		public int errorCode;
		public string errorMessage;
	}
}

namespace IgawDisplayAd.Banner
{
	using IgawDisplayAd.Common;

	public class Banner
	{
		public const int GRAVITY_BOTTOM = 80;
		public event EventHandler OnBannerAdReceiveSuccess;
		public event EventHandler<ErrorResult> OnBannerAdReceiveFailed;
		string spotKey;

		public Banner(string spotKey, int gravity)
		{
			this.spotKey = spotKey;
		}

		public void startBannerAd()
		{
			Debug.Log("IGAW banner start: " + spotKey);
			if (OnBannerAdReceiveSuccess != null)
				OnBannerAdReceiveSuccess(this, EventArgs.Empty);
		}

		public void stopBannerAd()
		{
			Debug.Log("IGAW banner stop: " + spotKey);
		}
	}
}

namespace IgawDisplayAd.Interstitial
{
	using IgawDisplayAd.Common;

	public class Interstitial
	{
		public event EventHandler OnInterstitialReceiveSuccess;
		public event EventHandler<ErrorResult> OnInterstitialReceiveFailed;
		public event EventHandler OnInterstitialClosed;
		string spotKey;

		public Interstitial(string spotKey)
		{
			this.spotKey = spotKey;
		}

		/// <summary>
		/// As with the banner and the popup, success fires at once here and the failure events
		/// never fire. In the real plug-in these events follow an ad request that can fail, and the
		/// close event waits for the player.
		/// </summary>
		public void showInterstitialAd()
		{
			Debug.Log("IGAW interstitial shown: " + spotKey);
			if (OnInterstitialReceiveSuccess != null)
				OnInterstitialReceiveSuccess(this, EventArgs.Empty);
			if (OnInterstitialClosed != null)
				OnInterstitialClosed(this, EventArgs.Empty);
		}
	}
}

namespace IgawDisplayAd.PopupAd
{
	using IgawDisplayAd.Common;

	public class PopupAd
	{
		public event EventHandler OnPopupAdReceiveSuccess;
		public event EventHandler<ErrorResult> OnPopupAdReceiveFailed;
		public event EventHandler OnPopupAdClosed;
		string spotKey;

		public PopupAd(string spotKey)
		{
			this.spotKey = spotKey;
		}

		public void showPopupAd()
		{
			Debug.Log("IGAW popup ad shown: " + spotKey);
			if (OnPopupAdReceiveSuccess != null)
				OnPopupAdReceiveSuccess(this, EventArgs.Empty);
			if (OnPopupAdClosed != null)
				OnPopupAdClosed(this, EventArgs.Empty);
		}
	}
}

namespace IgawDisplayAd.NativeAd
{
	public class NativeAd
	{
	}
}
