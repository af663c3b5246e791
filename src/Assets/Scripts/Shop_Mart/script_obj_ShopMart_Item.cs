/*
 * Builds the shop's item list for one category and hands a chosen row to the item info panel.
 * ShowWindow attaches the panel under "UI Root", hides the info panel and sets the NPC sprite.
 * OnChange_Categori stores the category, fades the NPC panel out the first time a category is
 * picked, and calls Update_List. Update_List reads the shop rows for m_set_cate and fills one
 * existing grid child per row. The info panel calls Update_List again after a purchase, so the
 * list is rebuilt against the current inventory and class.
 */
using UnityEngine;
using System.Collections.Generic;

using OwlDataAssetComponent;
using OwlCodeExtensions;

public class script_obj_ShopMart_Item : MonoBehaviour {

	public GameObject			m_NPC_Panel;
	/// <summary>
	/// Cached in ShowWindow; OnUpdate_Alpha writes to it, so ShowWindow must run before any
	/// category change.
	/// </summary>
	private UIPanel				m_npc_uipanel;
	public GameObject			m_Panel;
	public UIGrid				m_grid;
	public UIScrollView			m_ScrollView;
	public UIScrollBar			m_ScrollBar;
	public SpringPanel			m_SpringPanel;
	public UIGrid				m_obj_grid_sub_categori;
	public GameObject			m_categori_toggle_mate;
	public GameObject			m_categori_toggle_gita;
	public script_obj_ShopMart_ItemInfo	m_Panel_info;

	public UISprite				m_npc_sprite;
	public UISprite				m_npc_sprite_shadow;

	/// <summary>
	/// Set once the NPC fade-out has started, so later category changes only refresh the list.
	/// </summary>
	private bool				m_open_list = false;
	private string				m_set_cate = "mate";

	//==================================================
	private System.Collections.Generic.Dictionary<int , System.Collections.Generic.Dictionary<string , string>>	m_gen_List = new System.Collections.Generic.Dictionary<int , System.Collections.Generic.Dictionary<string , string>>();
	private System.Collections.Generic.Dictionary<string , string>					m_select_db = new System.Collections.Generic.Dictionary<string , string>();

	public void ShowWindow () {

		script_system_Sound.PlaySE_ID(3);

		transform.parent = GameObject.Find("UI Root").transform;
		this.transform.localPosition = new Vector2(0 , 0);
		this.transform.localScale = new Vector3(1 , 1 , 1);

		// The info panel starts at zero scale and zero alpha; its own ShowWindow sets scale 1 and
		// fades it in.
		m_Panel_info.gameObject.transform.localScale = new Vector3(0 , 0 , 1);
		m_Panel_info.GetComponent<UIPanel>().alpha = 0.0f;

		m_npc_uipanel = m_NPC_Panel.GetComponent<UIPanel>();
		m_npc_sprite.spriteName = MainSystem.Load_SettingDB("setting_camp_npc3");
		m_npc_sprite_shadow.spriteName = m_npc_sprite.spriteName;

		//设置字体大小
		SceneControl.LabelFont_Resize(m_obj_grid_sub_categori.GetChild(0).GetComponentInChildren<UILabel>() , 20);
		SceneControl.LabelFont_Resize(m_obj_grid_sub_categori.GetChild(1).GetComponentInChildren<UILabel>() , 20);
	}

	public void OnChange_Categori (string a_name) {

		script_system_Sound.PlaySE_ID(0);

		m_set_cate = a_name;

		//关上NPC图片
		if(m_open_list == false) {

			// Tweens a value from 1 to 0 over 0.3 seconds, feeding each step to OnUpdate_Alpha as
			// the NPC panel's alpha.
			iTween.ValueTo(this.gameObject , iTween.Hash("from" , 1.0f , "to" , 0.0f , "time" , 0.3f , "easeType" , "easeOutQuad" , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_Alpha" , "oncompletetarget" , this.gameObject , "oncomplete" , "OnComplete_CloseNPC"));
			m_open_list = true;
		}

		//显示商品列表
		Update_List();
	}

	//Alpha值改变
	private void OnUpdate_Alpha (float arg_Result) {
		m_npc_uipanel.alpha = arg_Result;
	}

	public void Update_List () {

		m_Panel.SetActive(true);

		//读取DB
		m_gen_List = OwlDataAssetManager.Instance.FindData("db_shop_item" , "cate" , m_set_cate);

		int l_max = 0;
		if(m_gen_List != null) {
			l_max = m_gen_List.Count;
		}

		// Grid children are reused, not created, so a category with more rows than children shows
		// only the first childCount rows.
		for(int i = 0 ; i < m_grid.transform.childCount ; i ++) {

			GameObject l_obj_bg = m_grid.transform.GetChild(i).gameObject;

			if(i < l_max) {

				l_obj_bg.SetActive(true);

				GameObject l_obj_content = l_obj_bg.transform.FindChild("Content").gameObject;

				//没有商品
				if(m_gen_List[i]["item_id"] == "-") {
					// The slot name becomes the row id, or "-" for an empty row, which is the
					// value OnClick_ItemInfo ignores.
					l_obj_bg.name = "-";
					l_obj_content.SetActive(false);
				}
				else {
					l_obj_bg.name = m_gen_List[i]["id"];

					l_obj_content.SetActive(true);

					//读取道具DB
					Dictionary<string , string>	l_item_DB = MainSystem.Load_ItemDB(m_gen_List[i]["cate"] , m_gen_List[i]["item_id"]);
					int	l_item_count = MainSystem.Load_InvenItem_Count(m_gen_List[i]["cate"] , m_gen_List[i]["item_id"]);

					//指定物件
					UISprite	objSlotFrame = l_obj_content.transform.FindChild("Slot").GetComponent<UISprite>();
					UILabel		objItemClass = l_obj_content.transform.FindChild("Class").GetComponent<UILabel>();
					UILabel		objItemName = l_obj_content.transform.FindChild("Name").GetComponent<UILabel>();
					UISprite	objItemIcon = l_obj_content.transform.FindChild("Icon").GetComponent<UISprite>();
					UISprite	objState = l_obj_content.transform.FindChild("State").GetComponent<UISprite>();
					GameObject	objLock = l_obj_content.transform.FindChild("Lock").gameObject;
					UISprite	objSprite = l_obj_content.transform.FindChild("btn_sprite").GetComponent<UISprite>();

					objLock.SetActive(false);
					objSlotFrame.spriteName = "ui2_slot_post_0";
					objSprite.spriteName = "ui2_btn_type_2_0";


					//Set Item Text
					objItemClass.text = string.Format("[{0}]" , MainSystem.Load_StringFromTextDB("txt_item_class_"+l_item_DB["class"]));
					// The text DB entry is a format string filled with the item name as {0} and
					// the row's item_count as {1}.
					objItemName.text = string.Format(MainSystem.Load_StringFromTextDB("txt_shop_item_name") , l_item_DB["name"] , m_gen_List[i]["item_count"]);
					objItemIcon.spriteName = l_item_DB["icon"];


					// A state of "-" hides the badge; any other value picks the sprite "ui2_icon_"
					// plus that value.
					if(m_gen_List[i]["state"] == "-") {
						objState.gameObject.SetActive(false);
					}
					else {
						objState.gameObject.SetActive(true);
						objState.spriteName = string.Format("ui2_icon_{0}" , m_gen_List[i]["state"]);
					}

					//Set Price Text
					l_obj_content.transform.FindChild("Price_value").GetComponent<UILabel>().text = m_gen_List[i]["price_value"];
					l_obj_content.transform.FindChild("Price_Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[i]["price_type"] , null , null);
				}

				// Runs after the slot is filled, so a row above the user's class stays hidden;
				// with User_Class 2, a row of class 3 is hidden and one of class 2 is shown.
				if(Memory.Instance.User_Class < m_gen_List[i]["class"].ToInt()) {
					l_obj_bg.SetActive(false);
				}

			}
			else {
				l_obj_bg.SetActive(false);
			}
		}

		// Springs the scroll panel to a fixed local position after each refresh, before the grid
		// repositions its children.
		m_SpringPanel.target = new Vector3(70 , -30 , 0);
		m_SpringPanel.enabled = true;
		m_grid.Reposition();

	}

	//==================================================
	// Close widget
	//==================================================
	public void CloseWindow () {
		script_system_Sound.PlaySE_ID(0);

		Destroy(this.gameObject);	
	}


	//==================================================
	// 道具詳細訊息
	//==================================================
	public void OnClick_ItemInfo (string a_item) {

		//没有商品
		if(a_item == "-") {
			return;
		}

		script_system_Sound.PlaySE_ID(0);

		// Looks up the shop row by id and passes the first match, the shop row rather than the
		// item row, to the info panel.
		m_Panel_info.ShowWindow(OwlDataAssetManager.Instance.FindData("db_shop_item" , "id" , a_item)[0]);
	}

}
