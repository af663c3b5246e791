/*
 * Runs the startup scene that checks the client version, downloads asset bundles and prepares the
 * game before the title scene. Unless Memory.Instance.Dev_PassSV skips the check, Start asks
 * VersionChecker for the patch folder and then for the version status. Each dialog offers store,
 * reconnect or exit. On success, Update polls AssetBundleLoader for progress and then imports the
 * database bundle into the data manager. Update moves on only when the database step and the
 * three-second warning timer have both finished. Load_Title then copies settings and local saves
 * into Memory and waits for the in-app item check before loading the title scene.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using OwlCodeExtensions;

public class script_scene_Logo : MonoBehaviour 
{
	public UILabel m_lbl_Warning;
	public UILabel m_lbl_download;

	private bool m_check_logo;
	private float m_scene_time;

	/// <summary>
	/// Assigned in Download_Assetbundles; Update only reads it once m_start_assetbundle_down is
	/// set, which happens after the assignment.
	/// </summary>
	private AssetBundleLoader AB_loader;

	/// <summary>
	/// The start flag makes Update poll download progress; the second flag is set once the loaded
	/// count reaches the total, which moves Update to its else branch.
	/// </summary>
	private bool m_start_assetbundle_down;
	private bool m_compete_assetbundle_down;

	/// <summary>
	/// Update waits for both of these before calling Load_Title; they are set by SetDatabase and by
	/// the timed OnComplete_LogoEnd, in either order.
	/// </summary>
	private bool m_check_update_complete;
	private bool m_check_warning_show_end;

	/// <summary>
	/// Keeps Update from calling Load_Title more than once.
	/// </summary>
	private bool logo_process_end;

	/// <summary>
	/// Built by CheckPathCheck and reused for the version URL and the update list, so it must be
	/// set before either.
	/// </summary>
	private string set_server_url;

	/// <summary>
	/// Filled by Get_VersionSystem_Text; every dialog string passes through Get_Version_Text_ById,
	/// which reads this document.
	/// </summary>
	private XmlDocument xmldoc_Version;

	/// <summary>
	/// Resets the current scene index and the games-service alert flag, and initializes the ad
	/// plugin before Start runs.
	/// </summary>
	private void Awake()
	{
		Memory.Instance.NowScene = 0;

		Memory.Instance.GPGS_Alert_Show = false;
		AdMobAndroid.init ("ca-app-pub-XXXXXXXXXXXXXXXX/XXXXXXXXXX");
	}

	private void Start ()
	{
		// The bypass path goes straight to Load_Title through ShowLogo, without loading the
		// version XML or showing the warning text.
		if (Memory.Instance.Dev_PassSV) 
		{
			Debug.Log ("Pass version check");
			ShowLogo ();
		} 
		else 
		{
			// The path request starts first, then the XML is loaded, because Get_Update_Text needs
			// the XML to read the warning text.
			CheckPathCheck ();
			Get_VersionSystem_Text ();
			Get_Update_Text ();
		}
			
	}

	/// <summary>
	/// Called by name from the connection-error alert, and it loads "Scene_Update".
	/// </summary>
	private void Restart_Scene()
	{
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync ("Scene_Update");
	}

	private void CheckPathCheck()
	{
		// For example, a resource server "R" with language "Eng" gives
		// "R/AssetBundles_ENG/Android/".
		set_server_url = string.Format("{0}/AssetBundles_{1}/Android/", Memory.Instance.Server_Resource, Memory.Instance.Device_Language.ToUpper());
		GetComponent<VersionChecker> ().IsCheckPath (set_server_url, Complete_CheckPath, Error_Connect);
	}

	private void Complete_CheckPath(string a_folder)
	{
		// The returned folder is stored for the bundle download and for the camp menu's later
		// version checks.
		Memory.Instance.SET_PATH = a_folder;

		// check Version
		string client_version = Memory.Instance.Check_Client_Version;
		string client_folder = Memory.Instance.Check_Client_Version_Folder;
		// Continuing the example, folder "p" and client folder "v" give
		// "R/AssetBundles_ENG/Android/p/v/".
		string url = string.Format ("{0}{1}/{2}/", set_server_url, Memory.Instance.SET_PATH, client_folder);
		GetComponent<VersionChecker> ().IsAvailableVersion (url, client_version, Complete_CheckVersion);
	}

	/// <summary>
	/// Status 1 continues to the download. Status 0 offers the store or exit. Statuses 2 and 3
	/// offer a reconnect or exit. Any other value shows the connection error. The callbacks are
	/// passed as method-name strings, so renaming them breaks the dialog buttons.
	/// </summary>
	private void Complete_CheckVersion(int versionStat)
	{
		if (versionStat == 1) 
		{
			ShowLogo ();
		}
		else if (versionStat == 0)
		{
			SceneControl.ShowConfirm_String(Get_Version_Text_ById("txt_system_update"), Get_Version_Text_ById("txt_system_move_store"), Get_Version_Text_ById("txt_system_app_exit"), this.gameObject, "OnClick_MoveUpdate", "Exit_Game");
		}
		else if(versionStat == 2)
		{
			SceneControl.ShowConfirm_String(Get_Version_Text_ById("txt_system_sever_down"), Get_Version_Text_ById("txt_system_reconnect"), Get_Version_Text_ById("txt_system_app_exit"), this.gameObject, "OnClick_ReConnect", "Exit_Game");
		}
		else if(versionStat == 3)
		{
			SceneControl.ShowConfirm_String(Get_Version_Text_ById("txt_system_sever_down"), Get_Version_Text_ById("txt_system_reconnect"), Get_Version_Text_ById("txt_system_app_exit"), this.gameObject, "OnClick_ReConnect", "Exit_Game");
		}
		else
		{
			Error_Connect ();
		}
	}

	/// <summary>
	/// A reconnect repeats the whole chain, starting again from the path lookup.
	/// </summary>
	private void OnClick_ReConnect()
	{
		CheckPathCheck ();
	}

	private void OnClick_MoveUpdate()
	{
		Application.OpenURL (MainSystem.Load_SettingDB ("setting_url_store_aos"));

	}

	private void Exit_Game()
	{
		Application.Quit ();
		Debug.Log ("Appl,ication Quit");
	}

	private void ShowLogo()
	{
		// This branch also matters when the check is skipped: the bypass path loads the title data
		// without downloading anything.
		if(Memory.Instance.Dev_PassSV) Load_Title ();
		else Download_Assetbundles ();
	}

	private void Download_Assetbundles()
	{
		AB_loader = GetComponent<AssetBundleLoader>();
		// The update list is read from "update.cfg" under the server URL plus the stored patch
		// folder.
		AB_loader.SetUpdateListFile (set_server_url, Memory.Instance.SET_PATH, "update.cfg");
		AB_loader.LoadAssetBundles (Download_Assetbundles);
		// Set after the load starts so that Update begins polling progress from the next frame.
		m_start_assetbundle_down = true;
	}

	/// <summary>
	/// Invoked by name three seconds after Get_Update_Text shows the warning label.
	/// </summary>
	private void OnComplete_LogoEnd()
	{
		m_check_warning_show_end = true;
	}

	void Update()
	{
		if( m_start_assetbundle_down && m_compete_assetbundle_down == false )
		{
			if( AB_loader.GetCurrentLoadingFile_Name() != null )
			{
				// The progress fraction is scaled and rounded up, so 0.421 is shown as "43 %".
				m_lbl_download.text = string.Format("{0} %",Mathf.CeilToInt(AB_loader.GetCurrentLoadingFile_Progress()*100));
			}

			if( AB_loader.GetLoadedFileNumber() == AB_loader.GetTotalFileNumberToLoad() )
			{
				// Setting the flag right after the call makes Complete_Update run once, even
				// though this check repeats every frame.
				if(m_compete_assetbundle_down == false)
				{
					Complete_Update();
					m_compete_assetbundle_down = true;
				}
			}
		}
		else
		{
			if(m_check_update_complete && m_check_warning_show_end)
			{
				if(logo_process_end == false)
				{
					// 게임 데이터를 셋팅하고
					// 타이틀로 이동한다.
					Load_Title();

					logo_process_end = true;
				}
			}
		}
	}

	private void Complete_Update()
	{
		// DB List를 받아오고
		GetComponent<AssetBundleLoader>().GetSingleAssetBundle( "database.unity3d", SetDatabase );
	}

	/// <summary>
	/// When DB_Update is off, the bundle is released without importing anything, and the manager
	/// keeps its current data. Otherwise "db_list" is imported first, because its db_name column
	/// lists every other table to import from the same bundle. Unload(false) frees the bundle but
	/// keeps the objects already loaded from it.
	/// </summary>
	private void SetDatabase(AssetBundle getDBList)
	{
		OwlDataAssetComponent.OwlDataAssetManager _ODAM = OwlDataAssetComponent.OwlDataAssetManager.Instance;

		if(Memory.Instance.DB_Update == false)
		{
			getDBList.Unload( false );
			m_lbl_download.text = "Complete!";
			m_check_update_complete = true;
			return;
		}
		// DB List를 불러와서
		_ODAM.UpdateDB( getDBList, "db_list");

		// DB List에 있는 데이터들을 불러오고
		List<string> db_name_list = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetStringDataAll("db_list", "db_name");
		foreach(var v in db_name_list )
		{
			_ODAM.UpdateDB( getDBList, v );
		}

		getDBList.Unload( false );

		m_lbl_download.text = "Complete!";
		m_check_update_complete = true;
	}

	/// <summary>
	/// Resets the four window flags and rebuilds the ad network lists in a fixed order, adding a
	/// network only when its setting is exactly "1".
	/// </summary>
	private void Load_Title()
	{
		Memory.Instance.OpenWindow[0] = false;
		Memory.Instance.OpenWindow[1] = false;
		Memory.Instance.OpenWindow[2] = false;
		Memory.Instance.OpenWindow[3] = false;

		Memory.Instance.VideoAds = new List<string>();
		if (MainSystem.Load_SettingDB ("setting_video_unityads") == "1")
		{
			Memory.Instance.VideoAds.Add ("unityads");
		}
		if (MainSystem.Load_SettingDB ("setting_video_adcolony") == "1") 
		{
			Memory.Instance.VideoAds.Add ("adcolony");
		}
		if (MainSystem.Load_SettingDB ("setting_video_chartboost") == "1")
		{
			Memory.Instance.VideoAds.Add ("chartboost");
		}

		Memory.Instance.InterstitailAds = new List<string>();
		if (MainSystem.Load_SettingDB ("setting_interstitial_admob") == "1")
		{
			Memory.Instance.InterstitailAds.Add ("admob");
		}
		if (MainSystem.Load_SettingDB ("setting_interstitial_applovin") == "1")
		{
			Memory.Instance.InterstitailAds.Add ("applovin");
		}
		if (MainSystem.Load_SettingDB ("setting_interstitial_chartboost") == "1")
		{
			Memory.Instance.InterstitailAds.Add ("chartboost");
		}
		if (MainSystem.Load_SettingDB ("setting_interstitial_revmob") == "1")
		{
			Memory.Instance.InterstitailAds.Add ("revmob");
		}
		if (MainSystem.Load_SettingDB ("setting_interstitial_igaw") == "1")
		{
			Memory.Instance.InterstitailAds.Add ("igaw");
		}
			
		// Reads the next_exp column of db_level, so the database must already be imported before
		// this runs.
		Memory.Instance.Level = OwlDataAssetComponent.OwlDataAssetManager.Instance.GetIntDataAll ("db_level", "next_exp");

		// The service URL is compared with the test-mode server address that script_scene_Syderex
		// sets, to choose the test or the live leaderboard ID.
		if (Memory.Instance.Server_URL == "http://203.0.113.10:15000") {
			Memory.Instance.LeaderBoardID_HighPoint = MainSystem.Load_SettingDB ("setting_leaderboard_test");
		} else {
			Memory.Instance.LeaderBoardID_HighPoint = MainSystem.Load_SettingDB ("setting_leaderboard_service");
		}

		Memory.Instance.User_AP_ChargeTime = MainSystem.Load_SettingDB ("setting_ap_charge_time").ToDouble();

		Memory.Instance.User_MaxLv = MainSystem.Load_SettingDB ("setting_user_max_lv").ToInt();

		// Clears both user IDs, so no earlier login carries into the title scene.
		Memory.Instance.User_PID = null;
		Memory.Instance.User_UID = null;

		script_system_Sound.StopBGM_Main ();
		script_system_Sound.StopBGM_Sub ();

		// Loads the local saves for the user, inventory, equipment, field boxes, records, shop,
		// collections and history before the maximum AP is computed.
		MainSystem.Load_UserDataFromLocal ();
		MainSystem.Load_UserInvenFromLocal ();
		MainSystem.Load_UserInvenEquipFromLocal ();

		MainSystem.Load_FieldBox ();

		MainSystem.LoadRecord ();
		MainSystem.Load_CreateShopList ();
		MainSystem.Load_DogamFromLocal ("mate");
		MainSystem.Load_DogamFromLocal ("gita");
		MainSystem.Load_DogamFromLocal ("monster");
		MainSystem.Load_History ();

		MainSystem.SetMaxAP ();

		// The lookup key is itself encrypted before the read. A stored value is decrypted and
		// parsed as a bool. An empty result leaves IAP_Banner unchanged.
		string IAP_DELETE_ADS_Key = Load.LoadString(new SimpleAES().Encrypt("IAP_DELETE_ADS"));
		if( string.IsNullOrEmpty(IAP_DELETE_ADS_Key) == false )
		{
			Memory.Instance.IAP_Banner = new SimpleAES().Decrypt(IAP_DELETE_ADS_Key).ToBoolean();
		}

		Memory.Instance.VolumeSE = Load.LoadFloat("VolumeSE");
		// A loaded value of 0 is replaced with 1 and written back; the BGM volume below follows
		// the same rule.
		if(Memory.Instance.VolumeSE == 0)
		{
			Memory.Instance.VolumeSE = 1.0f;
			Save.SaveFloat("VolumeSE", Memory.Instance.VolumeSE);
		}
		Memory.Instance.VolumeBGM = Load.LoadFloat("VolumeBGM");
		if(Memory.Instance.VolumeBGM == 0)
		{
			Memory.Instance.VolumeBGM = 1.0f;
			Save.SaveFloat("VolumeBGM", Memory.Instance.VolumeBGM);
		}
			
		Memory.Instance.HideTouchFX = Load.LoadBool("TouchFxHide");

		// The banner is created and then hidden only when ad removal has not been bought.
		if (Memory.Instance.IAP_Banner == false) { 
			// 광고 배너를 만듬.
			AdMobAndroid.createBanner( AdMobAndroidAd.smartBanner, AdMobAdPlacement.BottomCenter );
			AdMobAndroid.hideBanner( true );
		}

		// This is the last step, because the scene change happens only when the in-app item check
		// calls CompleteGameInit.
		Check_InAppItem ();
	}

	private void Check_InAppItem()
	{
		// This needs an IAPManager in the loaded scene.
		GameObject.FindObjectOfType<IAPManager>().CheckInAppItem ( CompleteGameInit );
	}

	public void CompleteGameInit()
	{
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Title");
	}

	private void Error_Connect()
	{
		// The OK button calls Restart_Scene by name.
		SceneControl.ShowAlert_String (Get_Version_Text_ById("txt_conneting_error"), Get_Version_Text_ById("txt_system_ok"), this.gameObject, "Restart_Scene");
	}

	private void Get_VersionSystem_Text()
	{
		// xml 파일 포맷 형식이 이상해서 xmlDocument로 따로 읽어들인다.
		TextAsset t_xml_ver = Resources.Load (Memory.Instance.Device_Language + "_version_Text") as TextAsset;
		if (string.IsNullOrEmpty (t_xml_ver.text)) {
			Debug.Log ("Failed get version text");
		}
		xmldoc_Version = new XmlDocument ();
		xmldoc_Version.LoadXml (t_xml_ver.text);
	}

	private void Get_Update_Text()
	{
		string temp = Get_Version_Text_ById ("txt_logo_warning");
		// Literal "/n" sequences in the text become real line breaks.
		temp = temp.Replace ("/n", System.Environment.NewLine);

		m_lbl_Warning.text = temp;
		m_lbl_Warning.gameObject.SetActive (true);
		Invoke ("OnComplete_LogoEnd", 3f);
	}

	private string Get_Version_Text_ById(string text_id)
	{
		// The XPath "//id" matches the first element with that tag name anywhere in the document,
		// and the value of its first attribute is returned.
		string text_value = xmldoc_Version.SelectSingleNode (string.Format ("//{0}", text_id)).Attributes.Item (0).Value;
		Debug.Log ("Get_Version_Text : id(" + text_id + ") : " + text_value);
		return text_value;
	}
}
