/*
 * Builds a popup showing one item's details and lets the player sell it or, for "system" items,
 * use it. ShowWindow fills it for a stacked inventory item (category plus data row), and
 * ShowEquipItemWindow fills it for a single equipment piece looked up by key. A slider and two
 * arrows choose a count, which OnChange_SellCount turns into m_set_sell_count and
 * m_set_sell_price. OnClick_ItemSell and OnClick_ItemUse read those two fields, update Memory and
 * the inventory, save, refresh other open screens, and then call CloseWindow. CloseWindow shrinks
 * the panel before OnComplete_Destory clears window slot 0 and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;

public class script_obj_ItemInfo : MonoBehaviour {
	public GameObject m_obj_Panel;
	public UILabel m_lbl_name;
	public UILabel m_lbl_class;
	public UILabel m_lbl_have_count;
	public UILabel m_lbl_text;
	public UILabel m_lbl_sell_count;
	public UILabel m_lbl_sell_price;
	public UISlider m_obj_sell_slider;
	public UISprite m_obj_sprite_bg;
	public UISprite m_obj_sprite_item;
	public UISprite m_obj_sprite_mate;
	public UIGrid m_obj_staus;
	public UILabel m_lbl_atk;
	public UILabel m_lbl_def;
	public UILabel m_lbl_option1;
	public UILabel m_lbl_option2;
	public GameObject m_btn_Sell;
	public GameObject m_btn_Use;

	/// <summary>
	/// Stays null for stacked items. The sell and use handlers test it to pick equipment deletion
	/// over the item-count path.
	/// </summary>
	private string m_equip_item_key;
	private string m_item_categori;
	private Dictionary<string, string> m_item_DB = new Dictionary<string, string>();
	private int m_item_have_count;
	/// <summary>
	/// Unit sell price, which is the listed price divided by five and floored, with a minimum of 1.
	/// </summary>
	private int m_item_price;
	private int m_set_sell_count;
	private int m_set_sell_price;
	/// <summary>
	/// Slider distance for one unit: 1 / m_item_have_count.
	/// </summary>
	private float m_slider_space;


	public void ShowWindow (string a_first_categori, Dictionary<string, string> a_item_data) {
		// Marks window slot 0 as open. Update checks this flag before Escape can close the popup.
		Memory.Instance.OpenWindow [0] = true;
		if (!Memory.Instance.IAP_Banner) AdMobAndroid.hideBanner (false);
		m_btn_Sell.SetActive (false);
		m_btn_Use.SetActive (false);
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1, 1, 1);

		m_item_categori = a_first_categori;
		m_item_DB = a_item_data;

		m_item_have_count = MainSystem.Load_InvenItem_Count (m_item_categori, m_item_DB ["id"]);
		// Example: a price of "12" gives 12/5 = 2.4, floored to 2. A price of "3" gives 0.6,
		// floored to 0, which the next line raises to 1.
		m_item_price = Mathf.FloorToInt(m_item_DB ["price"].ToSingle () / 5);
		if (m_item_price < 1) m_item_price = 1;

		m_lbl_name.text = string.Format ("[{0}] {1}", MainSystem.Load_StringFromTextDB (string.Format ("txt_item_class_{0}", a_item_data ["class"])), a_item_data ["name"]);
		m_lbl_class.text = MainSystem.Load_StringFromTextDB (string.Format ("txt_item_{0}", a_item_data ["type"]));
		m_lbl_have_count.text = string.Format ("x{0}", m_item_have_count);

		m_lbl_sell_price.text = string.Format (MainSystem.Load_StringFromTextDB ("txt_item_info_sell_price"), m_set_sell_price);

		// With 4 owned, each step is 0.25 and the slider gets 5 stops (0, 0.25, 0.5, 0.75, 1), so
		// every stop maps to a whole count from 0 to 4.
		m_slider_space = 1f / m_item_have_count;
		m_obj_sell_slider.numberOfSteps = m_item_have_count + 1;
		m_obj_sell_slider.value = 0f;

		m_obj_staus.gameObject.SetActive (false);
		m_obj_sprite_bg.gameObject.SetActive (false);
		m_obj_sprite_item.gameObject.SetActive (false);

		// "gita" and "system" items name their own icon. Other types use a "<type>_1" sprite.
		if (m_item_DB ["type"].Equals ("gita") || m_item_DB ["type"].Equals ("system")) {
			m_obj_sprite_mate.spriteName = m_item_DB ["icon"];
		} else {
			m_obj_sprite_mate.spriteName = string.Format ("{0}_1", m_item_DB ["type"]);
		}
		// The data text marks line breaks with the literal "/n".
		m_lbl_text.text = m_item_DB ["text"].Replace ("/n", System.Environment.NewLine);
		// Moves the slider one step right from zero, so the window opens with a count of one unit
		// selected.
		OnChange_SellCount_Arrow ("Sprite_arrow_R");

		if (m_item_DB ["type"].Equals ("system")) {
			m_btn_Use.SetActive (true);
		} else {
			m_btn_Sell.SetActive (true);
		}
		// A zero price, or an unset "TUTORIAL_tuto_5" flag, hides the slider and the sell button.
		if (m_item_DB ["price"].Equals ("0") || !Load.LoadBool ("TUTORIAL_tuto_5")) {
			m_obj_sell_slider.gameObject.SetActive (false);
			m_btn_Sell.SetActive (false);
		}

		iTween.ScaleTo (m_obj_Panel, iTween.Hash ("x",1,"y",1,"time",0.3f,"easeType","easeOutQuad"));
	}

	public void ShowEquipItemWindow (string a_equip_item_key) {
		Memory.Instance.OpenWindow [0] = true;
		m_btn_Use.SetActive (false);
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1, 1, 1);

		m_equip_item_key = a_equip_item_key;
		m_item_DB = MainSystem.Load_EquipItemDB (m_equip_item_key);

		// An equipment piece is a single object, so the count is fixed at 1 and the slider has
		// just two stops.
		m_item_have_count = 1;
		m_item_price = Mathf.FloorToInt (m_item_DB ["price"].ToSingle () / 5);
		if (m_item_price < 1) m_item_price = 1;

		m_lbl_name.text = string.Format ("[{0}] {1}", MainSystem.Load_StringFromTextDB (string.Format ("txt_item_class_{0}", m_item_DB ["class"])), m_item_DB ["name"]);
		m_lbl_class.text = MainSystem.Load_StringFromTextDB (string.Format ("txt_item_{0}", m_item_DB ["type"]));
		m_lbl_have_count.text = string.Format ("x{0}", m_item_have_count);

		m_lbl_sell_price.text = string.Format (MainSystem.Load_StringFromTextDB ("txt_item_info_sell_price"), m_set_sell_price);

		m_slider_space = 1f / m_item_have_count;
		m_obj_sell_slider.numberOfSteps = m_item_have_count + 1;
		m_obj_sell_slider.value = 0f;

		m_obj_staus.gameObject.SetActive (true);
		m_obj_sprite_bg.gameObject.SetActive (true);
		// Hides the description block and the material sprite, and shows the stat grid and item
		// sprite in their place.
		m_lbl_text.transform.parent.gameObject.SetActive (false);
		m_obj_sprite_mate.gameObject.SetActive (false);

		m_obj_sprite_item.spriteName = MainSystem.Load_ImageEquipSprite (m_equip_item_key);
		MainSystem.ShowEquipItemOptions (m_lbl_atk, m_lbl_def, m_lbl_option1, m_lbl_option2, m_item_DB);
		// The stat labels were just filled, so the grid is repositioned to lay them out.
		m_obj_staus.Reposition ();

		OnChange_SellCount_Arrow ("Sprite_arrow_R");
	}

	public void CloseWindow () {
		script_system_Sound.PlaySE_ID (0);
		AdMobAndroid.hideBanner (true);
		// The panel is destroyed only after the 0.1 s shrink finishes, via the oncomplete
		// callback.
		iTween.ScaleTo (m_obj_Panel, iTween.Hash ("x",0,"y",0,"time",0.1f,"easeType","easeOutQuad", "oncomplete", "OnComplete_Destory", "oncompletetarget", gameObject));
	}

	void Update () {
		// Escape closes the popup only when no server call is running and slot 0 is the only one
		// open among slots 0 to 2.
		if(Input.GetKeyDown (KeyCode.Escape) && (!Memory.Instance.SVConnecting && Memory.Instance.OpenWindow [0] && !Memory.Instance.OpenWindow [1] && !Memory.Instance.OpenWindow [2])) {
			CloseWindow();
		}
	}

	void OnComplete_Destory () {
		Memory.Instance.OpenWindow [0] = false;
		Destroy (gameObject);
	}

	// ------------------------------ Button Action :: START ------------------------------ \\
	public void OnChange_SellCount (float a_value) {
		// Example: a slider value of 0.75 with 4 owned gives 3. At a unit price of 2, that makes
		// m_set_sell_price 6.
		m_set_sell_count = Mathf.RoundToInt (a_value * m_item_have_count);
		m_set_sell_price = m_set_sell_count * m_item_price;

		m_lbl_sell_count.text = m_set_sell_count.ToString ();
		m_lbl_sell_price.text = string.Format (MainSystem.Load_StringFromTextDB ("txt_item_info_sell_price"), m_set_sell_price);
	}
	/// <summary>
	/// Arrow names other than the two cases leave the value unchanged but still play the sound. The
	/// result is clamped to the range 0 to 1.
	/// </summary>
	public void OnChange_SellCount_Arrow (string a_name) {
		script_system_Sound.PlaySE_ID (0);
		float value = m_obj_sell_slider.value;
		switch (a_name) {
		case "Sprite_arrow_L" :
			value -= m_slider_space;
			if (value <= 0f) value = 0f;
			break;
		case "Sprite_arrow_R" :
			value += m_slider_space;
			if (value >= 1f) value = 1f;
			break;
		}
		m_obj_sell_slider.value = value;
	}
	public void OnClick_ItemSell () {
		// A count of zero shows an alert and changes nothing.
		if (m_set_sell_count <= 0) {
			SceneControl.ShowAlert ("txt_item_info_sell_alert1", "txt_system_ok");
			return;
		}
		// Stacked items go through Get_Item with the chosen count. Equipment is removed by its
		// key.
		if (m_equip_item_key == null) {
			MainSystem.Get_Item (m_item_categori, m_item_DB ["id"], m_set_sell_count, false, true, false);
		} else {
			MainSystem.Del_EquipItem (m_equip_item_key);
		}
		// Money is added before both saves, so the local data and the inventory are written
		// together.
		Memory.Instance.User_Money += m_set_sell_price;
		MainSystem.Save_UserDataToLocal ();
		MainSystem.Save_UserInvenToLocal ();
		script_obj_Menu_Top.ViewMenuTop_Info ();
		Update_otherScreen ();
		script_system_Sound.PlaySE_ID (2);
		SceneControl.ShowMsg (string.Format (MainSystem.Load_StringFromTextDB ("txt_item_info_sell_alert2"), m_set_sell_count, m_set_sell_price), MainSystem.Load_StringFromTextDB ("txt_system_ok"));
		CloseWindow ();
	}
	public void OnClick_ItemUse () {
		if (m_set_sell_count <= 0) {
			SceneControl.ShowAlert ("txt_item_info_use_alert1", "txt_system_ok");
			return;
		}
		if (m_equip_item_key != null) {
			MainSystem.Del_EquipItem (m_equip_item_key);
		}
		// The skill field has the form "name=amount", with "-" meaning no skill. Only "exp" has an
		// effect here. Any other skill still falls through to saving and closing.
		if (m_item_DB ["skill"] != "-") {
			string[] arg = m_item_DB ["skill"].Split ('=');
			// Reuses m_set_sell_price as the total gain. For example, "exp=50" with a count of 3
			// gives 150.
			m_set_sell_price = m_set_sell_count * arg[1].ToInt();
			switch (arg[0]) {

			case "exp" :
				if (Memory.Instance.User_Lv < Memory.Instance.User_MaxLv) {
					Memory.Instance.User_Exp += m_set_sell_price;
					// Each pass raises the level by one and carries over the surplus experience.
					// On reaching the maximum level, the remainder becomes 0, which ends the loop.
					while (Memory.Instance.User_Exp >= Memory.Instance.User_ExpNext) {
						Memory.Instance.User_Lv++;
						Memory.Instance.User_Exp = Memory.Instance.User_Lv < Memory.Instance.User_MaxLv ? Memory.Instance.User_Exp - Memory.Instance.User_ExpNext : 0;
						MainSystem.Calc_UserStatus ();
						IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(string.Format("Level_Up_{0}", Memory.Instance.User_Lv));
						SceneControl.FxLevelUp (false);
					}

					// The items are only consumed when the experience was applied. At maximum
					// level, the alert branch leaves the inventory untouched.
					MainSystem.Get_Item (m_item_categori, m_item_DB ["id"], m_set_sell_count, false, true, false);

					SceneControl.ShowMsg (string.Format(MainSystem.Load_StringFromTextDB("txt_item_info_use_exp"), m_set_sell_count, m_set_sell_price), MainSystem.Load_StringFromTextDB("txt_system_ok" ));
					GameObject.Find ("Panel_MainCamp").GetComponent<script_obj_Menu_Camp> ().ViewCampMenu_Info ();
				} else {
					SceneControl.ShowAlert("txt_system_max_lv", "txt_system_ok" );
				}
				break;
			}
		}
		MainSystem.Save_UserDataToLocal ();
		MainSystem.Save_UserInvenToLocal ();
		script_obj_Menu_Top.ViewMenuTop_Info ();
		Update_otherScreen ();
		script_system_Sound.PlaySE_ID (2);
		CloseWindow ();
	}

	/// <summary>
	/// Finds the equipment and inventory panels by their clone names and redraws each one with its
	/// current filter, so counts shown elsewhere match after a sale or use.
	/// </summary>
	void Update_otherScreen () {
		if (GameObject.Find ("Panel_Equipment(Clone)")) {
			script_obj_Equipment obj_otherEquip = GameObject.Find ("Panel_Equipment(Clone)").GetComponent<script_obj_Equipment> ();
			obj_otherEquip.Update_InvenList (obj_otherEquip.m_set_inventype, obj_otherEquip.m_set_invencategori);
		}
		if (GameObject.Find ("Panel_Inven(Clone)")) {
			script_obj_Inven obj_otherInven = GameObject.Find ("Panel_Inven(Clone)").GetComponent<script_obj_Inven> ();
			obj_otherInven.Update_Inven_List (obj_otherInven.m_set_categori_menu);
		}
	}
	// ------------------------------ Button Action :: END------------------------------ \\
}
