/*
 * Sets up the camp scene and runs the camp's entry sequence. Awake marks the scene in Memory, may
 * show an interstitial ad, and stores three panels in static fields. The static ShowFieldList and
 * CloseFieldList use those panels, so they only work after Awake has run. Start refreshes the user
 * status, menus and bag limits, then runs a chain: story talk, then tutorial step, then daily
 * reward, then review prompt. Each link is passed to SceneControl as a method name on this
 * gameObject, which is called when the previous step finishes.
 */
using UnityEngine;
using OwlCodeExtensions;

public class script_scene_Camp : MonoBehaviour 
{
	public script_obj_Menu_Camp	m_obj_Menu_Camp;
	
	public static GameObject m_panel_npc;
	public static GameObject m_panel_menu;
	public static GameObject m_panel_dorong;
	
	private IGAWDAManager m_igaw;
	private ChartboostManager m_chartboost;

	private void Awake()
	{
		// Game State
		Memory.Instance.NowScene = 1;
		
		// 광고 매니저
		m_igaw = FindObjectOfType<IGAWDAManager>();
		m_chartboost = FindObjectOfType<ChartboostManager>();
		
		ShowADMob();
		
		// GameObject.Find returns null when no object has that name, so .gameObject throws if any
		// of these panels is missing from the scene.
		m_panel_npc = GameObject.Find("Panel_CampNpc").gameObject;
		m_panel_menu = GameObject.Find("Panel_CampMenu").gameObject;
		m_panel_dorong = GameObject.Find("Panel_Dorong").gameObject;
	}
	
	private void Start()
	{
		// Init
		MainSystem.Calc_UserStatus();
		script_obj_Menu_Top.ViewMenuTop_Info();
		
		// Camp Menu
		m_obj_Menu_Camp.ViewCampMenu_Info();

		// UserBag, UserEquip Bag
		Memory.Instance.User_Bag_Max = MainSystem.Load_SettingDB( "setting_bag_size_lv" + MainSystem.Load_UserBag_Lv()).ToInt();
		Memory.Instance.User_BagEquip_Max = MainSystem.Load_SettingDB( "setting_bag_equip_size_lv" + MainSystem.Load_UserBagEquip_Lv() ).ToInt();
		
		script_obj_Menu_Top.OnOff_AddCoast_Buttons(true);
		
		Check_ShowStory();
	}
	
	// Story 보여주기.
	private void Check_ShowStory()
	{
		// Show_story holds text of the form "key=value". Only the part after the first '=' is used
		// as the talk key, and text without '=' makes splitSkill[1] throw.
		if( !string.IsNullOrEmpty(Memory.Instance.Show_story) )
		{
			string[] splitShowStory = Memory.Instance.Show_story.Split('=');
			SceneControl.ShowNpcTalk(splitShowStory[1], gameObject, "CheckTutorialEquip" ); // "Script" / Next적용
			// Cleared after use so the story plays only once per value.
			Memory.Instance.Show_story = string.Empty;
		}
		else
		{
			CheckTutorialEquip();
		}
	}
	
	// 일일보로 체크
	private void CheckDailyReward()
	{
		script_obj_Menu_Top.CheckDailyReward(gameObject, "ResultDailyReward");
	}

	private void ResultDailyReward()
	{
		// 별점 메세지
		if( ServerTime.PlayTime >= 300 && Load.LoadBool("TUTORIAL_tuto_6") && Load.LoadBool("ReviewState") == false )
		{
			SceneControl.ShowReview();
		}
	}
	
	public void CheckTutorialEquip()
	{
		// Each branch requires the previous tutorial flag to be set and the next to be unset, so
		// the first matching step is the one the user is on. When no step matches, the chain goes
		// on to the daily reward.
		if( Load.LoadBool("TUTORIAL_tuto_1") == false )
		{
			// 처음 시작하는 유저에게 튜토리얼
			SceneControl.ShowNpcTalk("tuto_1", gameObject, "ShowTutotialEquip"); // Next적용
		}
		else if( Load.LoadBool("TUTORIAL_tuto_2") && Load.LoadBool("TUTORIAL_tuto_3") == false )
		{
			// 모둥불 완료
			SceneControl.ShowTuto(3, gameObject, "Complete_Tutotial_Field");
		}
		else if( Load.LoadBool("TUTORIAL_tuto_3") && Load.LoadBool("TUTORIAL_tuto_4") == false )
		{
			// 요리도구
			SceneControl.ShowNpcTalk("tuto_3", gameObject, "ShowTutotialCook");
		}
		else if( Load.LoadBool("TUTORIAL_tuto_5") && Load.LoadBool("TUTORIAL_tuto_6") == false )
		{
			// 시스템 다되면 요리도 해보고 쉬세요.
			SceneControl.ShowNpcTalk("tuto_7", gameObject, "CheckDailyReward"); // Next적용
			// 만약 여기까지 들어왔다면 ( 3을 눌렀건 다누르던 ) 다음 단계로 넘어가도록 처리
			Save.SaveBool("TUTORIAL_tuto_6", true);
		}
		else
		{
			// 일일보상 체크
			CheckDailyReward();
		}
	}
	
	// 장비 튜토리얼 하기
	private void ShowTutotialEquip()
	{
		SceneControl.ShowTuto(0, gameObject, "Complete_Tutotial_Equip"); // Next적용
	}
	
	private void Complete_Tutotial_Equip()
	{
		SceneControl.ShowEquipment();
	}
	
	private void Complete_Tutotial_Field()
	{
		SceneControl.ShowFieldList();
	}
	
	private void ShowTutotialCook()
	{
		SceneControl.ShowTuto(6, gameObject, "ShowTutorialCookPanel"); // Next적용
	}
	
	private void ShowTutorialCookPanel()
	{
		Save.SaveBool("TUTORIAL_tuto_4", true);
		SceneControl.ShowCook();		
	}

	// 위치 정리
	public static void ShowFieldList()
	{
		// Scaling to zero hides the two panels without deactivating them; CloseFieldList restores
		// a scale of 1.
		m_panel_npc.transform.localScale = new Vector2(0.0f, 0.0f);
		m_panel_menu.transform.localScale = new Vector2(0.0f, 0.0f);
		m_panel_dorong.SetActive(false);
	}
	
	public static void CloseFieldList()
	{
		m_panel_npc.transform.localScale = new Vector2(1.0f, 1.0f);
		m_panel_menu.transform.localScale = new Vector2(1.0f, 1.0f);
		m_panel_dorong.SetActive(true);
	}

	// 광고 매니저 지원
	private void ShowADMob()
	{
		AdMobAndroid.hideBanner(true); // 기본적으로 감춘다
		
		// Counts camp entries. For example, with setting_interstitial_count 3, entries 1–3 show
		// nothing, entry 4 passes the check and the counter resets to 0.
		Memory.Instance.AD_COUNT++;
		
		if( Memory.Instance.AD_COUNT > MainSystem.Load_SettingDB( "setting_interstitial_count" ).ToInt() )
		{
			// With IAP_Banner set no ad is shown, but the counter below is still reset.
			if( Memory.Instance.IAP_Banner == false )
			{
				if( Memory.Instance.InterstitailAds.Count > 0 )
				{
					// Random.Range with int arguments excludes the upper bound, so any index from
					// 0 to Count-1 can be picked.
					int ad_NO = Random.Range(0, Memory.Instance.InterstitailAds.Count);
					string ad_name = Memory.Instance.InterstitailAds[ad_NO];
					
					Debug.Log(string.Format("Show Interstitial : {0}", ad_name));
					
					// A name that matches none of these branches shows no ad.
					if( ad_name == "admob" )
					{
						// Admob
						AdMobAndroid.requestInterstital("ca-app-pub-0000000000000000/0000000000");
					}
					else if( ad_name == "applovin" )
					{
						// AppLovin
						AppLovin.ShowInterstitial();
					}
					else if( ad_name == "chartboost" )
					{
						// Chartboost
						m_chartboost.ShowInterstitialAds();
					}
					else if( ad_name == "revmob" )
					{
						RevMobManager.RevMobShowAds();
					}
					else if( ad_name == "igaw" )
					{
						// IGAW
						IGAWDAManager.PopupDA();
					}
				}
			}
			
			Memory.Instance.AD_COUNT = 0;
		}
	}
}
