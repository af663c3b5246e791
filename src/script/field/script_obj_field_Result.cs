/*
 * Displays the field result popup and handles an optional rewarded video. ShowWindow fills the
 * labels, reparents the popup under UI Root, chooses the title and sound from a_type, and offers
 * the ad button only once the field ad cooldown has passed. OnClick_AD picks a random network from
 * Memory.Instance.VideoAds and starts it. Complete_VideoAD stores the cooldown time and grants the
 * configured reward unless the video was skipped. Both close methods refill HP, save, shrink the
 * panel and then load Scene_Camp.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using UnityEngine.Advertisements;
using OwlCodeExtensions;

public class script_obj_field_Result : MonoBehaviour 
{
	public UILabel m_lbl_map_name;
	public GameObject m_obj_Panel;
	public UILabel m_lbl_Title;
	public UILabel m_lbl_Text;

	public UILabel m_lbl_money;

	public GameObject m_btn_AD;

	public GameObject m_ads_Panel;
	
	/// <summary>
	/// Looked up in ShowWindow and used by OnClick_AD, so ShowWindow must run first.
	/// </summary>
	ChartboostManager m_chartboost = null;





	public void ShowWindow(int a_type, string a_map_name, string a_get_money, string a_str_result)
	{
		m_chartboost = ChartboostManager.FindObjectOfType<ChartboostManager>();

		ShowBlock(false);

		m_lbl_map_name.text = a_map_name;
		m_lbl_money.text = string.Format(MainSystem.Load_StringFromTextDB("txt_field_result_coin"), a_get_money);
		
		
		
		// unityads
		double load_ad_time = MainSystem.Load_CoolTime("AD_TIME_FIELD");
		// The button appears only when server time is strictly past the last view plus the
		// cooldown. For example, a last view at 1000 with a cooldown of 600 shows it from 1601 on.
		double next_ad_time = load_ad_time + MainSystem.Load_SettingDB("setting_unityad_cooltime").ToDouble();
		if( ServerTime.TimeStamp > next_ad_time )
		{
			m_btn_AD.SetActive(true);
			m_btn_AD.transform.FindChild("Label").GetComponent<UILabel>().text = string.Format( MainSystem.Load_StringFromTextDB("txt_field_result_ad"), MainSystem.Load_SettingDB("setting_unityad_reward_value_field") );
			m_btn_AD.transform.FindChild("Sprite_Icon").GetComponent<UISprite>().spriteName = string.Format( "ui_icon_{0}", MainSystem.Load_SettingDB("setting_unityad_reward_type_field") );
		}
		else
		{
			m_btn_AD.SetActive(false);
		}
		


        // Reparenting under UI Root, then zeroing the position and setting unit scale, places the
        // popup at the root's origin.
        this.transform.parent = GameObject.Find("UI Root").transform;
        this.transform.localPosition = new Vector2(0, 0);
		this.transform.localScale = new Vector3(1, 1, 1);



		// Type 0 is fail, 1 is complete (which also unlocks an achievement) and 2 is run; any
		// other value leaves the title unchanged.
		switch(a_type)
		{
		case 0:
			m_lbl_Title.text = MainSystem.Load_StringFromTextDB("txt_field_title_fail");
			script_system_Sound.PlaySE_ID(5);
			break;
		case 1:
			m_lbl_Title.text = MainSystem.Load_StringFromTextDB("txt_field_title_complete");
			script_system_Sound.PlaySE_ID(4);
			PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_FIELD_COMPLETE", true);
			break;
		case 2:
			m_lbl_Title.text = MainSystem.Load_StringFromTextDB("txt_field_title_run");
			script_system_Sound.PlaySE_ID(5);
			break;
		}
		
		
		
		
		m_lbl_Text.text = a_str_result;
		

		
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType", "easeOutQuad") );
	}
	
	public void ShowBlock(bool a_show)
	{
		m_ads_Panel.SetActive(a_show);
	}
	
	public void CloseWindow()
	{
		// 전투 전 탐사지역에 이동하기 위함.
		Memory.Instance.Show_Field_List = true;
		// HP is refilled on leaving, whatever the result was.
		Memory.Instance.User_Hp = Memory.Instance.User_Mhp;
		
		MainSystem.Save_UserDataToLocal();
		

		script_system_Sound.PlaySE_ID(0);
		
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easeType", "easeOutQuad", "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_Destory") );
	}
	
	
	
	public void CloseWindow_GoCamp()
	{
		// This differs from CloseWindow only in setting Show_Field_List to false, so the camp
		// opens without the field list flag.
		Memory.Instance.Show_Field_List = false;
		Memory.Instance.User_Hp = Memory.Instance.User_Mhp;
		
		MainSystem.Save_UserDataToLocal();
		
		
		script_system_Sound.PlaySE_ID(0);
		
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easeType", "easeOutQuad", "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_Destory") );
	}
	
	private void OnComplete_Destory()
	{
		// The sub BGM is stopped and the main BGM resumed before the scene changes.
		script_system_Sound.StopBGM_Sub();
		script_system_Sound.PlayBGM_ResumeMain();

		Destroy(this.gameObject);
		SceneManager.LoadSceneAsync( "Scene_Camp" );
	}

	public void OnClick_AD()
	{
		// Hidden at once to block repeat taps; the failure paths below show it again.
		m_btn_AD.SetActive(false);


		// The int overload of Random.Range excludes the max, so any index from 0 to Count-1 can be
		// chosen.
		int lottery = UnityEngine.Random.Range(0, Memory.Instance.VideoAds.Count);
		string name = Memory.Instance.VideoAds[lottery];

		if( name == "chartboost" )
		{
			// 플래시 광고 보여주기
			ShowBlock(true);
			// The block panel covers the UI while this network's ad is showing.
			m_chartboost.ShowRewardAds();
		}
		else if( name == "adcolony" )
		{
			bool is_ready = AdColonyManager.GetInstance.ShowAdColony(0);

			if( is_ready == false )
			{
				SceneControl.ShowAlert("txt_field_unityads_alert", "txt_system_ok");
				m_btn_AD.SetActive(true);
				return;
			}
		}
		else if( name == "unityads" )
		{
			bool _isViewAd = UnityAdsHelper.ShowAd("defaultZone", true);
			Debug.Log("Show AD "+_isViewAd);

			if( _isViewAd == false )
			{
				SceneControl.ShowMsg("AD Failed", MainSystem.Load_StringFromTextDB("txt_system_ok"));
				m_btn_AD.SetActive(true);
				return;
			}
		}

		// Reached when an ad started, or when the name matched none of the three networks. The
		// main BGM stays paused until Complete_VideoAD resumes it.
		script_system_Sound.Pause_Main_BGM();
	}

	public void Complete_VideoAD(bool a_skip)
	{
		// The cooldown is recorded even for skipped videos, so a skip still restarts the wait
		// before ShowWindow offers the button again.
		MainSystem.Save_CoolTime("AD_TIME_FIELD", ServerTime.TimeStamp);




		if( a_skip == false )
		{
			string reward_type = MainSystem.Load_SettingDB("setting_unityad_reward_type_field");
			int reward_value = MainSystem.Load_SettingDB("setting_unityad_reward_value_field").ToInt();
			// An unknown reward type adds nothing, but the alert keyed by that type is still
			// shown.
			switch( reward_type )
			{
			case "ap":
				Memory.Instance.User_AP_Bonus += reward_value;
				break;
			case "coin":
				Memory.Instance.User_Money += reward_value;
				break;
			case "star":
				Memory.Instance.User_Star += reward_value;
				break;
			}
			
			
			SceneControl.ShowAlert(string.Format("txt_system_get_{0}", reward_type), "txt_system_ok");







			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy("UnityAds_Field");

			PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_WATCH_AD", 1);


			
			
			MainSystem.Save_UserDataToLocal();

			
			
			// Refreshes the top menu so the new balance is displayed.
			script_obj_Menu_Top.ViewMenuTop_Info();
		}
		// 원래 노래로 복귀
		script_system_Sound.Resume_Main_BGM();
	}

	
	
}
