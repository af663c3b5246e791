/*
 * Runs the camp menu: it shows the player's stats and routes button names to SceneControl screens
 * or the games-service UI. Each click also starts an asynchronous version check unless Dev_PassSV
 * is set. A status of 0 then offers a return to "Scene_Update" or exit. Until the tutorial_4 flag
 * is saved, Start only clears the pending field-list request and returns.
 */
using UnityEngine;

public class script_obj_Menu_Camp : MonoBehaviour {

	public script_player_avata_UI m_obj_UserAvata;

	public UILabel m_lbl_UserClass;
	public UILabel m_lbl_UserTitle;
	public UILabel m_lbl_UserLv;
	public UILabel m_lbl_UserName;
	public UILabel m_lbl_UserExp;

	public UILabel m_lbl_UserHp;
	public UILabel m_lbl_UserAtk;
	public UILabel m_lbl_UserDef;
	public UILabel m_lbl_UserOption;

	public UISprite m_obj_ExpBar;

	private bool m_open_rank;

	void Start()
	{
		// Returning here also skips the font resize of the two buttons below.
		if (Load.LoadBool ("TUTORIAL_tuto_4") == false) 
		{
			Memory.Instance.Show_Field_List = false;
			return;
		}
		else
		{
			// A pending request to open the field list is handled once and then cleared.
			if (Memory.Instance.Show_Field_List == true)
			{
				OnClick_CampMenu ("Btn_Field");
				Memory.Instance.Show_Field_List = false;
			}
		}

		SceneControl.LabelFont_Resize (transform.FindChild ("Btn_Equip").GetComponentInChildren<UILabel> (), 17);
		SceneControl.LabelFont_Resize (transform.FindChild ("Btn_Inven").GetComponentInChildren<UILabel> (), 17);
	}

	public void ViewCampMenu_Info()
	{
		m_lbl_UserClass.text = string.Format ("[{0}]", MainSystem.Load_StringFromTextDB (string.Format ("txt_item_class_{0}", Memory.Instance.User_Class)));
		m_lbl_UserTitle.text = string.Format ("{0}", MainSystem.Load_StringFromTextDB (string.Format ("txt_player_class_{0}", Memory.Instance.User_Class)));
		m_lbl_UserLv.text = Memory.Instance.User_Lv.ToString ();
		// At or above the maximum level the bar is full. Otherwise it shows the ratio, so 150 of
		// 300 experience gives 0.5.
		if (Memory.Instance.User_Lv >= Memory.Instance.User_MaxLv)
		{
			m_lbl_UserExp.text = "MAX";
			m_obj_ExpBar.fillAmount = 1f;
		}
		else
		{
			m_lbl_UserExp.text = string.Format ("{0}/{1}", Memory.Instance.User_Exp, Memory.Instance.User_ExpNext);
			m_obj_ExpBar.fillAmount = (float)Memory.Instance.User_Exp / (float)Memory.Instance.User_ExpNext;
		}
		m_obj_UserAvata.ShowAvataImage ();

		m_lbl_UserName.text = Memory.Instance.User_Name;
		// The bracketed hex codes are label color markup: the base value in one color, then the
		// equipment bonus in another.
		m_lbl_UserHp.text = string.Format("[ff7777]{0}[ffffff]",Memory.Instance.User_Hp);
		m_lbl_UserAtk.text = string.Format("[ff7777]{0}[ffffff]+[778fff]{1}", Memory.Instance.User_Atk, Memory.Instance.User_Atk_Equip);
		m_lbl_UserDef.text = string.Format("[ff7777]{0}[ffffff]+[778fff]{1}", Memory.Instance.User_Def, Memory.Instance.User_Def_Equip);
		m_lbl_UserOption.text = MainSystem.Get_AllOptionFromEquips ();

	}

	private void Open_Leaderboard_Btn()
	{
	}

	public void OnClick_CampMenu(string a_menu_name)
	{
		// Ver Check
		if (Memory.Instance.Dev_PassSV == false) 
		{
			// The setting's game version is checked against the folder stored by the logo scene.
			// The switch below runs anyway, so the requested screen opens before any result
			// arrives.
			string clientVersion = MainSystem.Load_SettingDB ("setting_game_version");
			GetComponent<VersionChecker> ().IsAvailableConVersion (string.Format ("{0}/AssetBundles_{1}/Android/{2}/", Memory.Instance.Server_Resource, Memory.Instance.Device_Language.ToUpper (), Memory.Instance.SET_PATH), clientVersion, Complete_CheckVersion);
		}

		// The cases must match the exact button names passed in, including "Btn_Field" from Start.
		switch (a_menu_name) 
		{
		case "Btn_Menu":	SceneControl.ShowMenuPanel ();	break;
		case "Btn_Mail":	SceneControl.ShowMail ();	break;
		case "Btn_Inven":	SceneControl.ShowInven (); break;
		case "Btn_Equip": 	SceneControl.ShowEquipment (); break;
		case "Btn_Cook": 	SceneControl.ShowCook (); break;
		case "Btn_Field":
			SceneControl.ShowFieldList();	
			break;
		case "Btn_Rank":	
			script_system_Sound.PlaySE_ID (0);
			// Flips m_open_rank on each press.
			if (m_open_rank == true) {
				m_open_rank = false;
			} else {
				m_open_rank = true;
			}
			Open_Leaderboard_Btn ();
			break;
		case "Btn_Achieve":
			script_system_Sound.PlaySE_ID (0);

			// A guest gets an alert instead, and the return skips the games-service call.
			if (Memory.Instance.User_PID == "GUEST") 
			{
				SceneControl.ShowAlert ("txt_system_gpgs_alert", "txt_system_ok");
				return;
			}

			PlayGameServices.showAchievements ();
			break;
		case "Btn_Collections":		
			SceneControl.ShowDogam ();	break;
		case "Btn_Option":		
			SceneControl.ShowOption();	break;
		case "Btn_Rank_LB_1":
			script_system_Sound.PlaySE_ID (0);

			if (Memory.Instance.User_PID == "GUEST") 
			{
				SceneControl.ShowAlert ("txt_system_gpgs_alert", "txt_system_ok");
				return;
			}

			PlayGameServices.showLeaderboard (Memory.Instance.LeaderBoardID_HighPoint);
			break;
		case "Btn_Record":
			script_system_Sound.PlaySE_ID (0);
			SceneControl.ShowRecord ();
			break;
		case "Btn_History":
			script_system_Sound.PlaySE_ID (0);
			SceneControl.ShowHistory ();
			break;
		case "Btn_StoryList":
			script_system_Sound.PlaySE_ID (0);
			SceneControl.ShowLatterList ();
			break;
		case "Btn_Dogam":
			script_system_Sound.PlaySE_ID (0);
			SceneControl.ShowDogam ();
			break;
		case "Btn_Coupon":
			script_system_Sound.PlaySE_ID (0);
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Coupon.showCouponDialog (true);
			break;
		}
	}

	/// <summary>
	/// Only status 0 opens a dialog; every other result is ignored.
	/// </summary>
	private void Complete_CheckVersion(int versionStat, string versionStr)
	{
		if (versionStat == 0) 
		{
			SceneControl.ShowConfirm ("txt_system_new_contents", "txt_system_move_toppage", "txt_system_app_exit", this.gameObject, "OnClick_MoveTitle", "Exit_Game");
		} 
		else 
		{
			return;
		}
	}

	/// <summary>
	/// Called by name from the confirm dialog; it reloads "Scene_Update", which repeats the version
	/// check and download.
	/// </summary>
	private void OnClick_MoveTitle()
	{
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Update");
	}

	private void Exit_Game()
	{
		Application.Quit ();
	}
}
