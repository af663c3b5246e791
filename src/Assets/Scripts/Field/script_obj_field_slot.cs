/*
 * Fills the map info panel from one "db_field" row and launches the field. ShowFieldInfo stores
 * the row and builds a three-line reward text covering boss, box 1 and map unlock. OnClick_GoField
 * checks AP and asks for confirmation when the bag is nearly full; Confirm_GoField then spends AP,
 * restores HP, records the map id and loads "Scene_Field".
 */
using UnityEngine;
using OwlCodeExtensions;
using System.Collections.Generic;

public class script_obj_field_slot : MonoBehaviour {
	#region Value - game object

	public UILabel m_lbl_map_name;
	public UILabel m_lbl_mobs;
	public UILabel m_lbl_reward;
	public UILabel m_lbl_use_ap;
	public GameObject m_btn_GoField;
	#endregion
	
	#region Value - internal

	/// <summary>
	/// Row from the last ShowFieldInfo call; Confirm_GoField reads its "id".
	/// </summary>
	private Dictionary<string, string> m_GetField_DB = new Dictionary<string, string>();
	#endregion
	
	#region User define Function

	public void ShowFieldInfo(Dictionary<string, string> a_field_data) {
		m_GetField_DB = a_field_data;
		
		m_lbl_map_name.text = a_field_data["name"];
		m_lbl_mobs.text = a_field_data["text"];
		
		string reward_str = null;
		
		if(a_field_data["boss"] != "-") {
			reward_str += MainSystem.Load_StringFromTextDB("txt_field_clear_reward_3");
		}
		
		reward_str += System.Environment.NewLine;
		if(a_field_data["box1"] != "-") {
			if(MainSystem.Check_FieldBox(a_field_data["id"], 1) == false) {
				reward_str += MainSystem.Load_StringFromTextDB("txt_field_clear_reward_2");
			}
			else {
				reward_str += MainSystem.Load_StringFromTextDB("txt_field_clear_reward_2_get");
			}
		}
		
		reward_str += System.Environment.NewLine;
		int ll_count = 0;
		// Counts unlock targets not yet owned, where "-" means no target; if either is still
		// missing the unclaimed text is shown, otherwise the claimed one.
		if( a_field_data["map_open_1"] != "-" && MainSystem.Load_InvenItem_Count("field", a_field_data["map_open_1"]) <= 0) {
			ll_count++;
		}
		if( a_field_data["map_open_2"] != "-" && MainSystem.Load_InvenItem_Count("field", a_field_data["map_open_2"]) <= 0) {
			ll_count++;
		}
		
		if(ll_count > 0) {
			reward_str += MainSystem.Load_StringFromTextDB("txt_field_clear_reward_1");
		}
		else {
			reward_str += MainSystem.Load_StringFromTextDB("txt_field_clear_reward_1_get");
		}
		
		reward_str += System.Environment.NewLine;
		if(string.IsNullOrEmpty(reward_str)) {
			m_lbl_reward.text = MainSystem.Load_StringFromTextDB("txt_field_clear_reward_0");
		}
		else {
			// Removes the last character, which comes from the newline appended above.
			m_lbl_reward.text = reward_str.Substring(0, reward_str.Length - 1);
		}
		
		m_lbl_use_ap.text = a_field_data["use_ap"];
	}
	
	public void OnClick_GoField() {
		script_system_Sound.PlaySE_ID(0); //se - ui touch
		
		// The AP cost is read back from the label, so ShowFieldInfo must have run first; bonus AP
		// counts toward the cost.
		if(Memory.Instance.User_AP + Memory.Instance.User_AP_Bonus < m_lbl_use_ap.text.ToInt()) {
			SceneControl.ShowAlert("txt_system_alert_ap", "txt_system_ok", null, null);
			return;
		}
		
		// Hidden to block repeat taps; Cancel_GoField shows it again.
		m_btn_GoField.SetActive(false);
		
		int ll_bag_space = Memory.Instance.User_Bag_Max - MainSystem.Get_InvenSlotCount();
		// With 3 or fewer free slots, for example 27 of 30 used, the player must confirm before
		// entering.
		if(ll_bag_space <= 3) {
			SceneControl.ShowConfirm("txt_field_bag_space_alert", "txt_system_ok", "txt_system_cancel", 
				gameObject, "Confirm_GoField", "Cancel_GoField");
		}
		else {
			Confirm_GoField();
		}
	}//OnClick_GoField
	
	void Cancel_GoField() {
		m_btn_GoField.SetActive(true);
	}
	
	void Confirm_GoField() {
		PlayGameServices.unlockAchievement ("YOUR_ACHIEVEMENT_ID_NEW_JOURNEY", true);
		
		script_obj_Menu_Top.Change_AP(m_lbl_use_ap.text.ToInt(), false);
		Memory.Instance.User_Hp = Memory.Instance.User_Mhp;
		Memory.Instance.User_Now_Map = m_GetField_DB["id"];
		Memory.Instance.OpenWindow[0] = false;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Field");
	}
	#endregion
}
