/*
 * Runs a reward-video window with a cooldown. ShowWindow reads the last ad time and the cooldown
 * length from settings, and sets m_start_cooltime. Update then shows either the button text or an
 * hh:mm:ss countdown, clearing the flag once the cooldown has passed. OnClick_AD refuses during
 * the cooldown; otherwise it starts a video from a randomly chosen network. Complete_VideoAD
 * restarts the cooldown and, unless the ad was skipped, grants the configured reward, saves and
 * closes. OpenWindow[0] is set while the window is open and cleared on close.
 */
using UnityEngine;
using System;
using OwlCodeExtensions;
using Prime31;

public class script_obj_Dorong : MonoBehaviour {
	public GameObject m_obj_Panel;
	public UILabel m_lbl_cooltime;
	private double m_load_ad_time ;
	private double m_AdCooltime ;
	private bool m_start_cooltime ;
	public GameObject m_ads_Panel;
	private ChartboostManager m_chartboost ;
	
	#region System_Function
	//창 보여주기_애니메이션 (공통)
	public void ShowWindow () {
		Memory.Instance.OpenWindow[0]=true;
		if(!Memory.Instance.IAP_Banner){AdMobAndroid.hideBanner(false);}
		m_chartboost = FindObjectOfType<ChartboostManager>();
		ShowBlock(false);
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);
		
		m_load_ad_time = MainSystem.Load_CoolTime("AD_TIME_DORONG");
		m_AdCooltime = MainSystem.Load_SettingDB("setting_unityad_cooltime_dorong").ToDouble();
		// The comparison is strict, so at exactly last time plus cooldown the cooldown still
		// counts as running.
		if(ServerTime.TimeStamp > m_load_ad_time + m_AdCooltime){
			m_start_cooltime = false;
		}else{
			m_start_cooltime = true;
		}

		script_system_Sound.PlaySE_ID(3);
		iTween.MoveTo(m_obj_Panel,iTween.Hash("y",0,"time",0.3f,"islocal",true,"easetype","easeInOutQuad"));					
	}
	
	//창 숨기기
	public void CloseWindow(){
		script_system_Sound.PlaySE_ID(0);
		AdMobAndroid.hideBanner(true);
		Memory.Instance.OpenWindow[0]=false;
		Destroy(this.gameObject);
	}

	void Update(){
		// Escape closes only this window: no server call may be in progress, flag 0 must be set
		// and flags 1 and 2 must be clear.
		if (Input.GetKeyDown (KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[0]	&&
		    !Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2] ) {
			CloseWindow ();
		}

		if (!m_start_cooltime) {
			m_lbl_cooltime.text = MainSystem.Load_StringFromTextDB("txt_dorong_btn");
		}else{
			if(ServerTime.TimeStamp > m_load_ad_time + m_AdCooltime){
				m_start_cooltime = false;
			}else{
				double timeDif = (m_load_ad_time + m_AdCooltime) - ServerTime.TimeStamp ;
				// The double is cast to float before dividing. Example: timeDif 3725 gives
				// 3725/3600 → 1, 3725/60 % 60 → 2 and 3725 % 60 → 5, shown as "01:02:05".
				m_lbl_cooltime.text = string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.FloorToInt((float)timeDif/60/60),Mathf.FloorToInt((float)timeDif/60%60),Mathf.FloorToInt((float)timeDif%60) );
			}
		}
	}



	//광고 가져오기
	public void ShowBlock(bool a_show){
		m_ads_Panel.SetActive(a_show);
	}
	public void OnClick_AD(){
		if(m_start_cooltime){
			SceneControl.ShowAlert(
				"txt_dorong_alert",
				"txt_system_ok"
			);
			return;
		}else{
			// The int overload of Random.Range excludes its upper bound, so the index lies in
			// 0..Count-1 of VideoAds.
			int numAds = UnityEngine.Random.Range(0, Memory.Instance.VideoAds.Count);
			string curAds = Memory.Instance.VideoAds[numAds] ;
			if(curAds == "chartboost"){
				// Only the chartboost path shows the ads block panel; ShowWindow hid it.
				ShowBlock(true);
				m_chartboost.ShowRewardAds();
			}else if(curAds == "adcolony"){
				if(AdColonyManager.GetInstance.ShowAdColony(0) == false) {
					SceneControl.ShowAlert(
						"txt_dorong_alert",
						"txt_system_ok"
					);
					return;
				}
			}else if(curAds == "unityads"){
				if(UnityAdsHelper.isReady("rewardedVideoZone")){
					UnityAdsHelper.ShowAd("rewardedVideoZone", true);
				}else{
					SceneControl.ShowAlert(
						"txt_dorong_alert",
						"txt_system_ok"
					);
					return;
				}
			}
		}
		// This is reached only when no alert returned early, so music pauses just for an ad that
		// was started or a name matching none of the branches; Complete_VideoAD resumes it.
		script_system_Sound.Pause_Main_BGM();
	}


	public void Complete_VideoAD(bool a_skip){
		// The cooldown restarts and is saved even when the ad was skipped.
		m_load_ad_time = ServerTime.TimeStamp ;
		MainSystem.Save_CoolTime("AD_TIME_DORONG",m_load_ad_time );

		if(!a_skip){
			script_system_Sound.PlaySE_ID(2);
			string setReward = MainSystem.Load_SettingDB("setting_unityad_reward_type_dorong") ;
			int setValue = MainSystem.Load_SettingDB("setting_unityad_reward_value_dorong").ToInt();

			// A reward type other than ap, coin or star grants nothing, but the alert key is still
			// built from that type.
			switch(setReward){
			case "ap":
				Memory.Instance.User_AP_Bonus+=setValue;
				break ;
			case "coin":
				Memory.Instance.User_Money+=setValue;
				break ;
			case"star":
				Memory.Instance.User_Star+=setValue;			
				break ;
			}
			SceneControl.ShowAlert(
				string.Format("txt_system_get_{0}",setReward),
				"txt_system_ok"
			);
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy("UnityAds_Dorong");
			PlayGameServices.incrementAchievement("YOUR_ACHIEVEMENT_ID_DORONG", 1);
			MainSystem.Save_UserDataToLocal();
			// CloseWindow destroys this object, and the top menu is refreshed afterwards through a
			// static call.
			CloseWindow();	
			script_obj_Menu_Top.ViewMenuTop_Info();
		}

		script_system_Sound.Resume_Main_BGM();
	}
	#endregion
	


}
