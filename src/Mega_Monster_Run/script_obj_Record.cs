/*
 * Shows the player's record window and lets the player change the name for a price. Start attaches
 * the window under the UI root, reads the rename price type and amount from the settings table,
 * and fills every label through Update_Info, each from a text DB format string and a stored
 * counter. Renaming runs in steps: OnChanged_PlayerName keeps the typed text, OnClick_ChangeName
 * checks it and opens a confirm dialog showing the price, and the dialog calls Confirm_ChangeName
 * or Cancel_ChangeName by name on this object. A confirmed rename charges the price, saves, and
 * refreshes the top bar, the camp panel and this window.
 */
using UnityEngine;
using OwlCodeExtensions;

public class script_obj_Record : MonoBehaviour {
	public UILabel m_lbl_player_name;
	public UILabel m_lbl_login_time;
	public UILabel m_lbl_login_count;
	public UILabel m_lbl_best_cook;
	public UILabel m_lbl_best_dmg;
	public UILabel m_lbl_cook_count;
	public UILabel m_lbl_cook_grade1;
	public UILabel m_lbl_cook_grade2;
	public UILabel m_lbl_cook_grade3;
	public UILabel m_lbl_cook_grade4;
	public UILabel m_lbl_cook_grade5;
	public UILabel m_lbl_create_main;
	public UILabel m_lbl_create_sub;
	public UILabel m_lbl_create_head;
	public UILabel m_lbl_create_body;
	public UILabel m_lbl_kill_monster;
	public UILabel m_lbl_kill_boss;
	public UILabel m_lbl_kill_player;
	public UILabel m_lbl_get_item;
	public UILabel m_lbl_view_ads;
	
	public UISprite m_obj_price_icon;
	public UILabel m_lbl_price;
	
	/// <summary>
	/// Price type from settings; Confirm_ChangeName charges stars for "star", money for "coin", and
	/// nothing for any other value.
	/// </summary>
	private string price_type;
	private int price_value;
	/// <summary>
	/// Last text typed into the name input; it stays null until the input changes, and
	/// OnClick_ChangeName rejects that.
	/// </summary>
	private string set_name;
	
	private script_obj_Menu_Camp m_camp_panel;
	
	void Start () {
		// Reparented under the object named "UI Root" and reset to its centre at unit scale, so
		// the window appears there wherever it was created.
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);
		
		script_system_Sound.PlaySE_ID(3);
		
		m_camp_panel = FindObjectOfType<script_obj_Menu_Camp>();
		
		price_type = MainSystem.Load_SettingDB("setting_change_name_type");
		price_value = MainSystem.Load_SettingDB("setting_change_name_price").ToInt();
		Update_Info();
		
		SceneControl.LabelFont_Resize(transform.FindChild("Win_Name").GetComponentInChildren<UILabel>(), 23);
	}
	
	void Update_Info() {
		m_obj_price_icon.spriteName = MainSystem.Load_IconSprite (price_type, null, "1");
		m_lbl_price.text = price_value.ToString();
		m_lbl_player_name.text = Memory.Instance.User_Name;
		
		// The stored first login date must hold at least three '/'-separated parts, which fill
		// placeholders 0 to 2 in order.
		string[] login_date = Memory.Instance.Record_First_Login.Split('/');
		m_lbl_login_time.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_first_time"),
		                                      login_date[0], login_date[1], login_date[2]);
		
		m_lbl_login_count.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_login_count"),
		                                       Memory.Instance.Record_Login_Count);
		
		// Same two high scores as the top bar, HighScore(1) first and HighScore(0) second.
		m_lbl_best_cook.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_best_cook"),
		                                     MainSystem.Load_HighScore(1), MainSystem.Load_HighScore(0));
		
		// The monster goes into the first placeholder and the damage value into the second.
		m_lbl_best_dmg.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_best_dmg"),
		                                    Memory.Instance.Record_Best_DMG_Monster, Memory.Instance.Record_Best_DMG);
		
		m_lbl_cook_count.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_cook_count"),
		                                      Memory.Instance.Record_Cook_Count);
		
		m_lbl_cook_grade1.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_grade1_count"),
		                                       Memory.Instance.Record_Cook_grade_1);
		
		m_lbl_cook_grade2.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_grade2_count"),
		                                       Memory.Instance.Record_Cook_grade_2);
		
		m_lbl_cook_grade3.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_grade3_count"),
		                                       Memory.Instance.Record_Cook_grade_3);
		
		m_lbl_cook_grade4.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_grade4_count"),
		                                       Memory.Instance.Record_Cook_grade_4);
		
		m_lbl_cook_grade5.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_grade5_count"),
		                                       Memory.Instance.Record_Cook_grade_5);
		
		m_lbl_create_main.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_create_main"),
		                                       Memory.Instance.Record_Create_main);
		
		m_lbl_create_sub.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_create_sub"),
		                                      Memory.Instance.Record_Create_sub);
		
		m_lbl_create_head.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_create_head"),
		                                       Memory.Instance.Record_Create_head);
		
		m_lbl_create_body.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_create_body"),
		                                       Memory.Instance.Record_Create_body);
		
		m_lbl_kill_monster.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_kill_monster"),
		                                        Memory.Instance.Record_Battle_Kill_monster);
		
		m_lbl_kill_boss.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_kill_boss"),
		                                     Memory.Instance.Record_Battle_Kill_boss);
		
		m_lbl_kill_player.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_kill_player"),
		                                       Memory.Instance.Record_Battle_Kill_player);
		
		m_lbl_get_item.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_get_item"),
		                                    Memory.Instance.Record_Field_Get_Item);
		
		m_lbl_view_ads.text = string.Format(MainSystem.Load_StringFromTextDB("txt_record_video_ads"),
		                                   Memory.Instance.Record_VideoAds_View);

	}
	
	public void OnChanged_PlayerName (string a_str) {
		set_name = a_str;
	}
	
	/// <summary>
	/// Plays the close sound, then destroys the whole window object.
	/// </summary>
	public void CloseWindow() {
		script_system_Sound.PlaySE_ID(0);
		Destroy(this.gameObject);
	}
	
	public void OnClick_ChangeName() {
		
		// An empty or never-typed name shows an alert and stops before any dialog or charge.
		if (string.IsNullOrEmpty(set_name)) {
			SceneControl.ShowAlert("txt_regist_alert1", "txt_system_ok");
			return;
		}
		// Typing the current name again gets its own alert and is not charged.
		if (Memory.Instance.User_Name == set_name)	{
			SceneControl.ShowAlert("txt_change_name_alert", "txt_system_ok");
			return;
		}
		
		string msg = string.Format(MainSystem.Load_StringFromTextDB("txt_change_name_confirm"), set_name);
		// The dialog gets the two callbacks as method names on this object and the price only to
		// display it; the charge itself happens in Confirm_ChangeName.
		SceneControl.ShowConfirmCoastString(msg, "txt_system_ok", "txt_system_cancel", this.gameObject, "Confirm_ChangeName", "Cancel_ChangeName", price_type, price_value.ToString());
	}
	
	/// <summary>
	/// Puts the stored name back on the name label, undoing what was typed.
	/// </summary>
	void Cancel_ChangeName() {
		m_lbl_player_name.text = Memory.Instance.User_Name;
	}
	
	void Confirm_ChangeName() {
		Memory.Instance.User_Name = set_name;
		
		if (price_type == "star") {
			Memory.Instance.User_Star -= price_value;
		} else if (price_type == "coin") {
			Memory.Instance.User_Money -= price_value;
		}
		
		script_system_Sound.PlaySE_ID(4);
		
		SceneControl.ShowCongratulation ("txt_change_name_ok", "txt_system_ok");
		
		// Adds one step to a Play Games achievement.
		PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_CHANGE_NAME", 1);
		
		// Saved before the refreshes, so every display shows the stored values.
		MainSystem.Save_UserDataToLocal();
		script_obj_Menu_Top.ViewMenuTop_Info();
		// The camp panel is found by the object name "Panel_MainCamp" and redrawn so it shows the
		// new name and balance.
		GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();
		
		// Redraws this window with the new name.
		Update_Info();
	}
}
