/*
 * Lists the letters of one category and shows which ones the player owns. ShowLatterList loads
 * every "db_gita" row of type "latter" and hides the list panel. OnChange_Categori filters those
 * rows by their "get" value, fills the reused grid slots, and shows the owned count against the
 * total. The first category change fades the NPC panel out and then swaps in the list.
 * OnClick_Latter opens the talk named by the letter's skill field.
 */
using UnityEngine;
using System.Collections.Generic;

public class script_obj_LatterList : MonoBehaviour {
	public GameObject m_NPC_Panel;
	public GameObject m_Panel;
	public UIScrollView m_obj_ScrollView;
	public UIGrid m_list_grid;
	public UILabel m_lbl_latter_count;

	/// <summary>
	/// Filtered rows for the current category, keyed 0 and up in the order they appear in getDB.
	/// </summary>
	Dictionary<int, Dictionary<string, string>> m_gen_List;
	UIPanel m_npc_uipanel;
	/// <summary>
	/// Set after the first category change, so the NPC fade runs once per window.
	/// </summary>
	bool m_open_list;

	Dictionary<int, Dictionary<string, string>> getDB = new Dictionary<int, Dictionary<string, string>>();
	string m_set_cate = "latter";

	public void ShowLatterList () {
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1, 1, 1);

		script_system_Sound.PlaySE_ID (3);

		m_npc_uipanel = m_NPC_Panel.GetComponent<UIPanel> ();
		
		getDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData ("db_gita", "type", "latter");
		m_Panel.SetActive(false);
	}
	/// <summary>
	/// "latter" maps to get value "1" and "tutorial" to "2". Any other name keeps "1".
	/// </summary>
	public void OnChange_Categori (string a_name) {
		script_system_Sound.PlaySE_ID (0);
		m_set_cate = a_name;
		var cate = "1";
		if (m_set_cate == "latter") {
			cate = "1";
		} else if (m_set_cate == "tutorial") {
			cate = "2";
		}
		m_gen_List = new Dictionary<int, Dictionary<string, string>>();
		int count = 0;
		int get_count = 0;
		// Reads getDB by keys 0 to Count-1 and compacts the matches. For example, if rows 0, 3 and
		// 5 match, they become entries 0, 1 and 2.
		for (int n = 0; n < getDB.Count; n++) {
			if (getDB[n]["get"].Equals(cate)) {
				m_gen_List.Add (count, getDB [n]);
				if (MainSystem.Load_InvenItem_Count ("latter", getDB [n] ["id"]) > 0) {
					get_count++;
				}
				count++;
			}
		}

		// Grid children are reused. Those beyond the filtered count are hidden, so the list can
		// show at most as many letters as the grid has children.
		for (int z = 0; z < m_list_grid.transform.childCount; z++) {
			GameObject list = m_list_grid.transform.GetChild (z).gameObject;
			if (z <  m_gen_List.Count) {
				list.SetActive (true);
				Update_List (list, z);
			} else {
				list.SetActive (false);
			}
		}
		
		m_list_grid.repositionNow = true;
		m_obj_ScrollView.ResetPosition();

		m_lbl_latter_count.text = string.Format (MainSystem.Load_StringFromTextDB ("txt_latter_count"), get_count, m_gen_List.Count);

		if (!m_open_list) {
			// Fades the NPC panel's alpha from 1 to 0 over 0.3 s. The list appears only when the
			// fade completes.
			iTween.ValueTo (gameObject, iTween.Hash ("from",1f,"to",0f,"time",0.3f,"easeType","easeOutQuad","onupdatetarget",gameObject,"onupdate","OnUpdate_Alpha","oncompletetarget",gameObject,"oncomplete","OnComplete_CloseNPC"));
			m_open_list = true;
		}
	}

	void OnUpdate_Alpha (float arg_Result) {
		m_npc_uipanel.alpha = arg_Result;
	}

	void OnComplete_CloseNPC () {
		m_Panel.SetActive (true);
		m_NPC_Panel.SetActive (false);
	}

	void Update_List (GameObject list_slot, int real_index) {
		// The slot is renamed to the letter id.
		list_slot.name = m_gen_List [real_index] ["id"];
		GameObject obj_Slot = list_slot.transform.FindChild ("Slot").gameObject;

		// With Dev_Cheat set, every letter shows as unlocked whether or not it is owned.
		if (Memory.Instance.Dev_Cheat) {
			list_slot.transform.FindChild ("Name").GetComponent<UILabel> ().text = m_gen_List [real_index] ["name"];
			obj_Slot.GetComponent<UISprite> ().spriteName = "ui2_slot_post_0";
			obj_Slot.GetComponent<UIButton> ().enabled = true;
		} else {
			if (MainSystem.Load_InvenItem_Count ("latter", m_gen_List [real_index] ["id"]) > 0) {
				list_slot.transform.FindChild ("Name").GetComponent<UILabel> ().text = m_gen_List [real_index] ["name"];
				obj_Slot.GetComponent<UISprite> ().spriteName = "ui2_slot_post_0";
				obj_Slot.GetComponent<UIButton> ().enabled = true;
			} else {
				list_slot.transform.FindChild ("Name").GetComponent<UILabel> ().text = MainSystem.Load_StringFromTextDB ("txt_latter_locked");
				obj_Slot.GetComponent<UISprite> ().spriteName = "ui2_slot_post_1";
				obj_Slot.GetComponent<UIButton> ().enabled = false;
			}
		}
	}
	public void CloseWindow () {
		script_system_Sound.PlaySE_ID (0);
		Destroy (gameObject);
	}

	/// <summary>
	/// The skill field has the form "x=value". The part after '=' is passed as the talk id. Without
	/// Dev_Cheat, unowned letters are ignored.
	/// </summary>
	public void OnClick_Latter(string a_id) {
		if (Memory.Instance.Dev_Cheat) {
			string[] arg = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData ("db_gita", "id", a_id) [0] ["skill"].Split ('=');
			script_system_Sound.PlaySE_ID (0);
			SceneControl.ShowNpcTalk (arg [1]);
		} else {
			if (MainSystem.Load_InvenItem_Count ("latter", a_id) <= 0) {
				return;
			}
			string[] arg = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData ("db_gita", "id", a_id) [0] ["skill"].Split ('=');
			script_system_Sound.PlaySE_ID (0);
			SceneControl.ShowNpcTalk (arg [1]);
		}
	}
}
