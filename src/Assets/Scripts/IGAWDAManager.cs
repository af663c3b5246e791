/*
 * Sets up banner, interstitial and popup ads from the display-ad plugin and exposes static calls
 * to show them. Start turns on the plugin's debug logging and calls makeDAView. That method
 * creates each ad object once, keeps it in a static field shared by all instances, and wires its
 * callbacks, which only log. The spot keys are read from this component's public fields at
 * creation time, so the first instance to run Start fixes them. The static show methods do nothing
 * until that setup has run.
 */
using UnityEngine;
using IgawDisplayAd;
using IgawDisplayAd.Banner;
using IgawDisplayAd.Interstitial;
using System;
using IgawDisplayAd.PopupAd;
using IgawDisplayAd.NativeAd;
using IgawDisplayAd.Common;

public class IGAWDAManager : MonoBehaviour {

    /// <summary>
    /// Static, so the ad objects are shared by every instance; a non-null value is what marks an ad
    /// as already set up.
    /// </summary>
    private static Banner bannerAd;
    private static Interstitial interstitialAd;
    private static PopupAd popupAd;
    private static NativeAd nativeAd;

    public string BANNER_SPOTKEY;
    public string INTERSTITIAL_SPOTKEY;
    public string POPUP_SPOTKEY;
    public string ENDING_SPOTKEY;
    public string NATIVE_SPOTKEY;


    // Use this for initialization
    void Start () {

        // 반드시, OverlayActivity가 있어야 합니다. 그렇지 않다면 광고보기가 제대로 되지 않을 수 있습니다.
        // 또한, AndroidManifest.xml에 exported 속성이 true로 적용되어 있어야 합니다.

        // show debug log
        IgawDisplayAdPlugin.init(true, true); // debug 로그 활성화

        makeDAView();
    }

	private void makeDAView()
    {

        // Banner Callback Setting.
        if (bannerAd == null)
        {
            // The banner is only created here; it starts and stops through BannerDA.
            bannerAd = new Banner(BANNER_SPOTKEY, Banner.GRAVITY_BOTTOM);
            bannerAd.OnBannerAdReceiveSuccess += OnBannerAdReceiveSuccess;
            bannerAd.OnBannerAdReceiveFailed += OnBannerAdReceiveFailed;
        }

        // Interstitial Setting.
        if (interstitialAd == null)
        {
            interstitialAd = new Interstitial(INTERSTITIAL_SPOTKEY);
            interstitialAd.OnInterstitialReceiveSuccess += OnInterstitialReceiveSuccess;
            interstitialAd.OnInterstitialReceiveFailed += OnInterstitialReceiveFailed;
            interstitialAd.OnInterstitialClosed += OnInterstitialClosed;
        }

        // PopupAd Setting.
        if (popupAd == null)
        {
            popupAd = new PopupAd(POPUP_SPOTKEY);
            popupAd.OnPopupAdReceiveSuccess += OnPopupAdReceiveSuccess;
            popupAd.OnPopupAdReceiveFailed += OnPopupAdReceiveFailed;
            popupAd.OnPopupAdClosed += OnPopupAdClosed;
        }

        // These plugin-wide hooks are assigned rather than added and sit outside the null checks,
        // so each makeDAView call points them at the latest instance.
        IgawDisplayAdPlugin.OnBtnClickListener = mOnBtnClickListener;
        IgawDisplayAdPlugin.OnEndingAdFailedToShow = mOnEndingAdFailedToShow;
        IgawDisplayAdPlugin.OnEndingAdShowed = mOnEndingAdShowed;
	}

    public static void BannerDA(bool a_show)
    {
        // Before makeDAView has run, bannerAd is null and the request is dropped, not queued.
        if (bannerAd != null)
        {
            if (a_show == true)
            {
                bannerAd.startBannerAd();
            }
            else
            {
                bannerAd.stopBannerAd();
            }
        }
    }

    /// <summary>
    /// Uses the same null guard as BannerDA, so a call before setup shows nothing.
    /// </summary>
    public static void PopupDA()
    {
        if (popupAd != null)      // Popup 출력.
        {
            popupAd.showPopupAd();
        }
    }

    public static void InterstitialDA()
    {
        if (interstitialAd != null)      // 전면 출력.
        {
            interstitialAd.showInterstitialAd();
        }
    }



    /**********************************************
       Banner
    **********************************************/
    public void OnBannerAdReceiveSuccess(object sender, System.EventArgs args)
    {
        Debug.Log("OnBannerAdReceiveSuccess event received.");
    }

    public void OnBannerAdReceiveFailed(object sender, ErrorResult errorResult)
    {
        // The failure handlers log the plugin's error code and message; no retry is made here.
        Debug.Log("OnBannerAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : "
            + errorResult.errorMessage);
    }


    /**********************************************
               Interstitial
            **********************************************/
    public void OnInterstitialReceiveSuccess(object sender, System.EventArgs args)
    {
        Debug.Log("OnInterstitialReceiveSuccess event received.");
    }

    public void OnInterstitialReceiveFailed(object sender, ErrorResult errorResult)
    {
        Debug.Log("OnInterstitialReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : "
            + errorResult.errorMessage);
    }

    public void OnInterstitialClosed(object sender, System.EventArgs args)
    {
        // Closing an interstitial or popup only logs; nothing is reset or reloaded here.
        Debug.Log("OnInterstitialClosed event received.");
    }


    /**********************************************
   Popup
    **********************************************/
    public void OnPopupAdReceiveSuccess(object sender, System.EventArgs args)
    {
        Debug.Log("OnPopupAdReceiveSuccess event received.");
    }

    public void OnPopupAdReceiveFailed(object sender, ErrorResult errorResult)
    {
        Debug.Log("OnPopupAdReceiveFailed event received. > errorCode : " + errorResult.errorCode + ", erroMessage : "
            + errorResult.errorMessage);
    }

    public void OnPopupAdClosed(object sender, System.EventArgs args)
    {
        Debug.Log("OnPopupAdClosed event received.");
    }

    /**********************************************
   Ending, Native
    **********************************************/

    public void mOnBtnClickListener(bool finish)
    {
        // The finish flag from the plugin's button callback is only logged, and no quit or scene
        // change follows here.
        Debug.Log("mOnBtnClickListener event received : " + finish);
    }

    public void mOnEndingAdShowed()
    {
        Debug.Log("mOnEndingAdShowed");
    }

    public void mOnEndingAdFailedToShow()
    {
        Debug.Log("mOnEndingAdFailedToShow");
    }





}
