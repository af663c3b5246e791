/*
 * Runs the title screen. Start prepares the Google Play manager, reveals NPCs, fills the version
 * label and picks which buttons to show. It also starts the server time request and may fetch a
 * notice image. Update swaps the login button for the start button once a player id exists in
 * Memory.Instance. Start, guest play and backup restore each run as chains of callbacks that
 * iTween, the confirm window or FirebaseManager invoke by method-name strings, so renaming any of
 * those methods breaks the chain without a compile error. Restore runs confirm, one-second delay,
 * backup check, data fetch, cloud delete, alert, and then the update scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_scene_Title : MonoBehaviour 
{
	public GameObject m_init_GamePlayService;
	public UILabel m_lbl_Version;
	public GameObject m_btn_GoogleLogin;
	public GameObject m_btn_GameStart;
	public GameObject m_btn_GuestMode;
	public UIGrid m_grid_btn;
	public GameObject m_btn_Notice;
	
	public GameObject m_btn_LoadData;
	
	public GameObject m_image_Notice;
	public UITexture m_image_tex;
	public GameObject m_image_link;
	public UILabel m_image_link_text;
	
	//nps 대화 스테이지에 따른 스켸줄링
	public GameObject m_npc_banx;
	public GameObject m_npc_zen;
	public GameObject m_npc_jang;
	public GameObject m_npc_fung;
	public GameObject m_npc_barim;
	public GameObject m_npc_mang;
	public GameObject m_npc_bird;
	public GameObject m_npc_yankee;
	
	
	/// <summary>
	/// Looked up only in the Start branch that leaves the backup button visible; the restore chain
	/// below calls into it with no lookup of its own.
	/// </summary>
	FirebaseManager m_firebase;
	
	/// <summary>
	/// True when an earlier session saved the guest confirmation marker; it hides the backup button
	/// and lets guest play skip its confirm dialog.
	/// </summary>
	bool m_guest_confirm = false;
	/// <summary>
	/// True while the notice image scales in; both notice click handlers ignore clicks until
	/// OnComplete_NoticeImage clears it.
	/// </summary>
	bool OpenImageNotice = false;
	
	void Start () 
	{
		// Instantiate names the copy with a "(Clone)" suffix, so on later loads of this scene the
		// lookup finds it and only sign-in is rechecked.
		if(!GameObject.Find("GooglePlayManager(Clone)"))
		{
			Instantiate(m_init_GamePlayService);
		}	// if(!GameObject.Find("GooglePlayManager(Clone)"))
		else
			CheckGooglePlaySign();
		
		CheckNPC();
		
		script_system_Sound.PlayBGM_Main(0);
		
		// Two-line label: the client version from Memory, then the content version from the
		// settings DB.
		string s_version_str = string.Format("Client ver {0}", Memory.Instance.AppVersion);
		s_version_str += System.Environment.NewLine;
		s_version_str += string.Format("Contents {0}", MainSystem.Load_SettingDB("setting_game_version"));
		m_lbl_Version.text = s_version_str;

		
		///////////////////////////
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.requestPopupResource();
		// Push service is enabled unless "PushSettingDisable" was saved as true.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.enableService(!Load.LoadBool("PushSettingDisable"));
		
		//check guest login
		string loadStr = Load.LoadString(new SimpleAES().Encrypt("CONFIRMED_GUESTMODE"));
		// The key is encrypted the same way StartGame_GuestMode encrypts it when saving, so the
		// lookup matches; any non-empty stored value counts as confirmed.
		if(loadStr == "" || loadStr == null)
		{
			m_guest_confirm = false;
		}	// if(loadStr == "" || loadStr == null)
		else
		{
			m_guest_confirm = true;
		}	// else - if(loadStr == "" || loadStr == null)
		
		// The backup button stays visible only when backup is enabled in settings, guest mode was
		// never confirmed, and no user name is stored locally; every other branch hides it.
		if(MainSystem.Load_SettingDB("setting_data_backup_use") == "0"){
			m_btn_LoadData.SetActive(false);	
		}else{
			if(m_guest_confirm)
			{
				m_btn_LoadData.SetActive(false);			
			}	// if(m_guest_confirm)
			else
			{
				// An empty decrypted name means there is no local profile, which is the only case
				// where restoring from a backup is offered.
				Memory.Instance.User_Name = new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("User_Name")));
				if(string.IsNullOrEmpty(Memory.Instance.User_Name))			
				{
					m_firebase = GameObject.FindObjectOfType<FirebaseManager>();
				}	// if(string.IsNullOrEmpty(Memory.Instance.User_Name))
				else
				{
					m_btn_LoadData.SetActive(false);
				}	// else - if(string.IsNullOrEmpty(Memory.Instance.User_Name))		
			}	// else - if(m_guest_confirm)
		}
	
		if(MainSystem.Load_SettingDB("setting_notice_btn") == "off"){
			m_btn_Notice.SetActive(false);
		}
		///////////////////////////
			
		m_grid_btn.repositionNow = true;
		
		// This runs after CheckGooglePlaySign, so both buttons end Start hidden; Update later
		// shows Start Game once User_PID is filled.
		m_btn_GoogleLogin.SetActive(false);
		m_btn_GameStart.SetActive(false);
		
		GameObject.FindObjectOfType<ServerTime>().ConnectServerTime();
		
		//공지사항 팝업 관련 초기화
		ShowNoticeImages();
		
		
	
		if(!Memory.Instance.IAP_Banner){
			AdMobAndroid.hideBanner(false);
		}
		
		// inmobi 사전 로드
		InmobiManager.LoadInmobiInterstitialAds();
		
		// Non-Korean devices switch to the "_eng" variant of the title sprite (for example "logo"
		// becomes "logo_eng"), and MakePixelPerfect resizes it to the new sprite.
		if(Memory.Instance.Device_Language != "Kor"){
			UISprite t_sprite = GameObject.Find ("UI Root").transform.FindChild("Title_GameTitle").GetComponent<UISprite>();
			t_sprite.spriteName = string.Format("{0}_eng", t_sprite.spriteName);
			t_sprite.MakePixelPerfect();			
		}
	
	}
	
	/// <summary>
	/// Each letter item 701–708 in the "latter" inventory category reveals one NPC; NPCs whose
	/// letter count is zero keep the state set in the scene.
	/// </summary>
	void CheckNPC(){
		if(MainSystem.Load_InvenItem_Count("latter","701") > 0){
			m_npc_zen.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","702") > 0){
			m_npc_banx.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","703") > 0){
			m_npc_jang.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","704") > 0){
			m_npc_barim.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","705") > 0){
			m_npc_mang.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","706") > 0){
			m_npc_yankee.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","707") > 0){
			m_npc_fung.SetActive(true);
		}
		if(MainSystem.Load_InvenItem_Count("latter","708") > 0){
			m_npc_bird.SetActive(true);
		}
	}
	
	/// <summary>
	/// Type "0" shows a LiveOps popup by key. Type "1" downloads an image, where server "S",
	/// language "Kor" and file "n.png" give "S/AssetBundles_KOR/Android/n.png". Any other type, or
	/// a setting other than "on", shows nothing.
	/// </summary>
	void ShowNoticeImages()
	{
		// 정책 관련 팝업 추가
			if(MainSystem.Load_SettingDB("setting_notice_image_use") == "on"){
			//igaworks 공지를 체크
			if(MainSystem.Load_SettingDB("setting_notice_image_type") == "0"){
				IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp(MainSystem.Load_SettingDB("setting_notice_image_igaw_key"));
			}
			else if(MainSystem.Load_SettingDB("setting_notice_image_type") == "1"){
				string t_os_str = "Android";
				string t_str = string.Format("{0}/AssetBundles_{1}/{2}/{3}",
					Memory.Instance.Server_Resource, Memory.Instance.Device_Language.ToUpper(),t_os_str, MainSystem.Load_SettingDB("setting_notice_image_url"));

				HttpManager.m_WebDownloader.Load(t_str, OnCompleteImageDownload, OnFailImageDownload);
			}	// else - if(MainSystem.Load_SettingDB("setting_notice_image_type") == "0")
		}	// if(MainSystem.Load_SettingDB("setting_notice_image_use") == "on")
	}	// void ShowNoticeImages()
	
	/// <summary>
	/// Plays a sound, shows the downloaded texture and scales it to full size over 0.3 s;
	/// OpenImageNotice blocks clicks until the animation completes.
	/// </summary>
	void OnCompleteImageDownload(Texture2D a_tex)
	{
		script_system_Sound.PlaySE_ID(3);
		
		OpenImageNotice = true;
		
		m_image_tex.mainTexture = a_tex;
		m_image_Notice.SetActive(true);
		
		// A link setting of "-" means no link, so the link object is hidden; the link text is
		// still assigned below.
		if(MainSystem.Load_SettingDB("setting_notice_image_link") == "-")
		{
			m_image_link.SetActive(false);
		}	// if(MainSystem.Load_SettingDB("setting_notice_image_link") == "-")
			
		m_image_link_text.text = MainSystem.Load_SettingDB("setting_notice_image_linktext");
		
		iTween.ScaleTo(m_image_tex.gameObject, 
			iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType","easeOutQuad",
			"oncompletetarget", gameObject,
			"oncomplete", "OnComplete_NoticeImage"));	
	}	// void OnCompleteImageDownload(Texture2D a_tex)
	
	/// <summary>
	/// Also serves as the close action for the notice, so failure and dismissal both just hide the
	/// panel.
	/// </summary>
	void OnFailImageDownload(string a_str)
	{
		m_image_Notice.SetActive(false);
	}	// void OnFailImageDownload(string a_str)
	
	void OnComplete_NoticeImage()
	{
		OpenImageNotice = false;
	}	// void OnComplete_NoticeImage()
	
	public void OnClick_ImageNotice()
	{
		if(OpenImageNotice)
		{
			return;
		}	// if(OpenImageNotice)

		script_system_Sound.PlaySE_ID(0);
		
		// Reuses the failure handler only to hide the notice panel; the string argument is
		// ignored.
		OnFailImageDownload("close_notice");
	}	// public void OnClick_ImageNotice()
	
	//-------------------------------------------------------------
	// OnClick_NoticeLink
	//-------------------------------------------------------------
	public void OnClick_NoticeLink()
	{
		if(OpenImageNotice)
		{
			return;
		}	// if(OpenImageNotice)
		
		script_system_Sound.PlaySE_ID(0);
		Application.OpenURL(MainSystem.Load_SettingDB("setting_notice_image_link"));	
	}
	
	//구글 로그인 상태 확인
	public void CheckGooglePlaySign(){
		// Shows the login button. If the player is already signed in, it records analytics events
		// and stores the player id and the UID derived from it, which Update then detects.
		m_btn_GoogleLogin.SetActive(true);
		m_btn_GameStart.SetActive(false);
		
		bool signedIn = PlayGameServices.isSignedIn();
		if(signedIn==true){
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("CompleteGoogleLogin");
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("CompleteGoogleLogin");
		
			Memory.Instance.User_PID = PlayGameServices.getLocalPlayerInfo().playerId;
			Memory.Instance.User_UID = MainSystem.GetUID(Memory.Instance.User_PID);
		}
	}
	
	
	
	
	// Update is called once per frame
	void Update () 
	{
		// Guests skip the swap; their PID is "GUEST" and their start path goes through
		// StartGame_GuestMode instead.
		if (Memory.Instance.GUEST_Player == true)
			return;
		
		// A non-empty PID means sign-in finished, either from CheckGooglePlaySign or from
		// authentication started by OnClick_GoogleLogin; the buttons are swapped every frame after
		// that.
		if (Memory.Instance.User_PID != null && Memory.Instance.User_PID != "")
		{
			m_btn_GoogleLogin.SetActive(false);
			m_btn_GameStart.SetActive(true);
		}
	}
	
	//구글 로그인 버튼을 눌렀을 때 실행
	public void OnClick_GoogleLogin(){
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.GPGS_Alert_Show = true;
		
		PlayGameServices.authenticate(); 
	}
	
	public void OnClick_ShowBanx(){
		script_system_Sound.PlaySE_ID(0);
		
		// Opens the NPC talk window for the "title" key with no callback target.
		SceneControl.ShowNpcTalk("title", null, null);
	}

	public void OnClick_NoticeList(){
		script_system_Sound.PlaySE_ID(0);

		// Same scheme as the notice image: "0" opens a LiveOps popup by key, "1" opens a URL, and
		// other values do nothing.
		if(MainSystem.Load_SettingDB("setting_notice_type") == "0"){
			IgaworksUnityAOS.IgaworksUnityPluginAOS.LiveOps.showPopUp(MainSystem.Load_SettingDB("setting_notice_igaw_key"));
		}
		else if(MainSystem.Load_SettingDB("setting_notice_type") == "1"){
			Application.OpenURL(MainSystem.Load_SettingDB("setting_notice_url"));	
		}
	}
	
	
	//버튼 눌렀을 경우 게임 스타트
	public void OnClick_GameStart()
	{
		
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.GUEST_Player = false;
		
		// Disabling the collider stops repeated taps from starting the shrink animation and scene
		// load a second time.
		m_btn_GameStart.transform.FindChild("Sprite").GetComponent<BoxCollider2D>().enabled = false;
		
		iTween.ScaleTo(m_btn_GameStart, 
			iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easeType","easeOutQuad",
			"oncompletetarget", gameObject,
			"oncomplete", "OnComplete_GameStart"));
		
	}	//void OnClick_GameStart()
		
	/// <summary>
	/// A player with no stored name goes to registration with BGM 3, otherwise to the camp with BGM
	/// 2; guest play calls this directly, without the shrink animation.
	/// </summary>
	void OnComplete_GameStart()
	{
		if (string.IsNullOrEmpty(Memory.Instance.User_Name))
		{
			script_system_Sound.PlayBGM_Main(3);
			SceneManager.LoadSceneAsync("Scene_Regist");
		}	// if (string.IsNullOrEmpty(Memory.Instance.User_Name))
		else
		{
			script_system_Sound.PlayBGM_Main(2);
			SceneManager.LoadSceneAsync("Scene_Camp");
		}	// else - if (string.IsNullOrEmpty(Memory.Instance.User_Name))
	}	// void OnComplete_GameStart()
	
	public void OnClick_LoadBackupData()
	{
		script_system_Sound.PlaySE_ID(0);
		
		// Restore needs a signed-in player id; without one only an alert is shown and the button
		// stays visible.
		if(string.IsNullOrEmpty(Memory.Instance.User_PID))
		{
			SceneControl.ShowAlert("txt_option_load_alert", "txt_system_ok", null, null);
		
			return;
		}	// if(string.IsNullOrEmpty(Memory.Instance.User_PID))
		
			// Hidden while the confirm dialog is open; the dialog calls CompleteLoadCloudData or
			// Cancel_LoadBackup on this object by name.
			m_btn_LoadData.SetActive(false);
		SceneControl.ShowConfirm("txt_option_load_warning", "txt_system_ok", 
			"txt_system_cancel", gameObject, "CompleteLoadCloudData", "Cancel_LoadBackup");
		
	}	// public void OnClick_LoadBackupData()
	
	void Cancel_LoadBackup()
	{
		m_btn_LoadData.SetActive(true);
	}	// void Cancel_LoadBackup()
		
	/// <summary>
	/// Shows the connecting indicator, then tweens a dummy value from 0 to 1 over one second purely
	/// as a delay before the backup check; Delay_Backup is the required empty update receiver.
	/// </summary>
	void CompleteLoadCloudData()
	{
		SceneControl.ShowConnect();		

		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, 
			"onupdatetarget", gameObject,
			"onupdate", "Delay_Backup",
			"oncompletetarget", gameObject,
			"oncomplete", "CheckBakupFirebase"));
	}	// void CompleteLoadCloudData()
	
	void CheckBakupFirebase()
	{
		// FirebaseManager calls back LoadBackupFirebase or Failed_FirebaseConnect by name; the
		// button is shown again as soon as the check starts, not after it finishes.
		m_firebase.CheckBackupState(gameObject, "LoadBackupFirebase", "Failed_FirebaseConnect");
		m_btn_LoadData.SetActive(true);
	}	// void CheckBakupFirebase()
	
	void LoadBackupFirebase()
	{
		m_firebase.GetUserData(gameObject, "Complete_LoadBackupData", "Failed_FirebaseConnect");
	}	// void LoadBackupFirebase()
	
	void Delay_Backup(int a_value)
	{		
	}	// void Delay_Backup(int a_value)
	
	/// <summary>
	/// The cloud copy is deleted only when UserDataLoad is false after the fetch; otherwise nothing
	/// further happens in this chain.
	/// </summary>
	void Complete_LoadBackupData()
	{
		// 저장한 백업 파일을 완전히 읽어왔을 때
		if(!Memory.Instance.UserDataLoad)
		{
			m_firebase.DelUserData(gameObject, "Complete_DelUserData", "Failed_FirebaseConnect");
		}	// if(!Memory.Instance.UserDataLoad)
	}	// void Complete_LoadBackupData()
	
	void Complete_DelUserData()
	{
		// Marks the backup as used, shows a completion alert whose OK button leads to
		// Complete_GoUpdate, and closes the connecting indicator.
		MainSystem.Save_BackupState(false);
		
		SceneControl.ShowAlert("txt_option_load_complete", "txt_system_ok", gameObject, 
			"Complete_GoUpdate");
		SceneControl.CloseConnect();
	}	// void Complete_DelUserData()
	
	void Complete_GoUpdate()
	{
		// Hides the banner before switching to the update scene.
		AdMobAndroid.hideBanner(true);
		SceneManager.LoadSceneAsync("Scene_Update");
	}	// void Complete_GoUpdate()
		
	//서버 연결에 실패했을 때
	void Failed_FirebaseConnect()
	{
		// Every Firebase failure in the restore chain ends here: an alert with no callback, and
		// the connecting indicator closed.
		SceneControl.ShowAlert("txt_option_load_failed", "txt_system_ok", null, null);
		SceneControl.CloseConnect();
	}	// void Failed_FirebaseConnect()
	
//=================================================================================
// guest modeplay
//=================================================================================
	
	
	public void OnClick_GuestModePlay()
	{
		// The button is hidden to stop repeat taps; Cancel_GuestMode brings it back if the player
		// declines.
		m_btn_GuestMode.SetActive(false);
		
		if(m_guest_confirm == false)
		{
			SceneControl.ShowConfirm("txt_title_confirm_guest", "txt_system_ok", "txt_system_cancel", gameObject,
				"StartGame_GuestMode", "Cancel_GuestMode");
		}	// if(m_guest_confirm == false)
		else
		{
			StartGame_GuestMode();
		}	// else - if(m_guest_confirm == false)
	}	// public void OnClick_GuestModePlay()
		
	void Cancel_GuestMode()
	{
		m_btn_GuestMode.SetActive(true);
	}	// void Cancel_GuestMode()

	void StartGame_GuestMode()
	{
		// Removes the Google Play manager so guest play runs without it; on the next title load
		// Start will create a new one.
		if(GameObject.Find("GooglePlayManager(Clone)"))
		{
			GameObject.DestroyImmediate(GameObject.Find("GooglePlayManager(Clone)"));
		}	// if(GameObject.Find("GooglePlayManager(Clone)"))
		
		// Saves the encrypted marker that Start checks on later runs; only its presence matters,
		// not the "True" value.
		Save.SaveString(new SimpleAES().Encrypt("CONFIRMED_GUESTMODE"), new SimpleAES().Encrypt("True"));
		
		Memory.Instance.GUEST_Player = true;
		
		// Guests share the fixed PID "GUEST", so each guest gets the same UID from GetUID.
		Memory.Instance.User_PID = "GUEST";
		Memory.Instance.User_UID = MainSystem.GetUID(Memory.Instance.User_PID);
		
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("CompleteGuestLogin");
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("CompleteGuestLogin");
		
		OnComplete_GameStart();
	}	// void StartGame_GuestMode()
}
