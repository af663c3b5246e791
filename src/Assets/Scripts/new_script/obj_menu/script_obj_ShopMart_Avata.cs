/*
 * Runs the avatar hair shop panel: ShowWindow parents the panel under the UI root and fills the
 * slot grid through Update_List, and OnClick_SelectItem loads one shop row into m_select_db and
 * opens the info panel for it. The use, get and buy handlers all read that shared row, change the
 * player's saved data, and finish by calling Update_List again so every slot shows the new
 * ownership state. Each slot is in one of three states: owned, buyable for a price, or locked
 * behind a condition string such as "key=target" that StringCondition turns into text.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;
using UnityEngine.UI;

public class script_obj_ShopMart_Avata : MonoBehaviour
{
	public GameObject m_NPC_Panel;
	private UIPanel m_npc_uipanel;
	public GameObject m_Panel;
    public UIGrid m_grid;
    public UIScrollView m_ScrollView;
    public UIScrollBar m_ScrollBar;
    public SpringPanel m_SpringPanel;
	public UIGrid m_obj_grid_sub_categori;
	public PlayMakerFSM m_Info_Panel;
	public GameObject m_Info_Btn_Buy;
	public GameObject m_Info_Btn_Use;
	public GameObject m_Info_Btn_Get;
	public UISprite m_Info_Avata_Hair;
	public UISprite m_Info_Avata_Body;
	public UISprite m_Info_Avata_Head;
	public UILabel m_Info_Item_Name;
	public UILabel m_Info_Item_Text;
	public UISprite m_Info_Price_Icon;
	public UILabel m_Info_Price_Value;
    /// <summary>
    /// Shop rows with cate "avata", looked up by an int key; Update_List reads them by slot index.
    /// </summary>
    Dictionary<int , Dictionary<string,string>> m_gen_List = new Dictionary<int,Dictionary<string,string>>();
    /// <summary>
    /// Row chosen in OnClick_SelectItem; the use, get and buy handlers all read its fields.
    /// </summary>
    Dictionary<string,string> m_select_db = new Dictionary<string,string>();
	/// <summary>
	/// Makes the NPC panel fade run only on the first category change.
	/// </summary>
	private bool m_open_list = false;
	/// <summary>
	/// False when the player's class is below the selected item's class; Confirm_BuyItem refuses
	/// the purchase in that case.
	/// </summary>
	bool m_set_class = true;
	/// <summary>
	/// Static, so it keeps the last NPC menu found by any instance; it stays null unless
	/// "Panel_CampNpc" existed when ShowWindow ran.
	/// </summary>
	private static script_obj_NpcMenu m_NpcMenu = null;
	/// <summary>
	/// m_npc_uipanel is set here, so ShowWindow must run before OnChange_Categori starts the alpha
	/// tween that writes to it.
	/// </summary>
	public void ShowWindow()
	{
		script_system_Sound.PlaySE_ID(3);
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1f,1f,1f);
		m_npc_uipanel = m_NPC_Panel.GetComponent<UIPanel>();
		if(GameObject.Find("Panel_CampNpc"))
		{
			m_NpcMenu = FindObjectOfType<script_obj_NpcMenu>();		
		}	
		Update_List();
	}
	public void OnChange_Categori(string a_name)
	{
		script_system_Sound.PlaySE_ID(0);
		if(!m_open_list)
		{
			// Fades the NPC panel alpha from 1 to 0 over 0.3 seconds, with OnUpdate_Alpha applying
			// each value.
			iTween.ValueTo(gameObject,iTween.Hash("from",1f,"to",0f,"time",0.3f,"easeType","easeOutQuad",//alpha
				"onupdatetarget",gameObject,"onupdate","OnUpdate_Alpha",
				"oncompletetarget",gameObject,"oncomplete","OnComplete_CloseNPC"));
			m_open_list = true;
		}
		Update_List();
	}
	void OnUpdate_Alpha(float arg_Result)
	{
		m_npc_uipanel.alpha = arg_Result;
	}
	/// <summary>
	/// The condition text is "key=target". For "login=10" the text template receives 10; with
	/// a_show_count it also appends a line such as "(5/10)" that holds the current record. Any key
	/// outside the switch leaves the count null, which string.Format writes as empty, giving
	/// "(/10)".
	/// </summary>
	string StringCondition(string a_condi,bool a_show_count = false)
	{
		// A string without '=' has no second part, so reading condi_parts[1] throws.
		string[] condi_parts = a_condi.Split('=');
		if(!a_show_count)
		{
		return string.Format(MainSystem.Load_StringFromTextDB(string.Format("txt_shop_condi_{0}",condi_parts[0])),condi_parts[1]);
		}
		string recode_count = null;
		switch(condi_parts[0])
		{
			case "login":recode_count = Memory.Instance.Record_Login_Count.ToString();break;
			case "point":recode_count = MainSystem.Load_HighScore(0);break;
			case "grade3":recode_count = Memory.Instance.Record_Cook_grade_3.ToString();break;
			case "grade4":recode_count = Memory.Instance.Record_Cook_grade_4.ToString();break;
			case "grade5":recode_count = Memory.Instance.Record_Cook_grade_5.ToString();break;
			case "die":recode_count = Memory.Instance.Record_Battle_Kill_player.ToString();break;
			case "ads":recode_count = Memory.Instance.Record_VideoAds_View.ToString();break;
			case "lv":recode_count = Memory.Instance.User_Lv.ToString();break;
			case "backup":recode_count = Memory.Instance.Record_Backup_Count.ToString();break;
			}
		string return_text = string.Format(MainSystem.Load_StringFromTextDB(string.Format("txt_shop_condi_{0}",condi_parts[0])),condi_parts[1]);
		return_text += System.Environment.NewLine;
		return_text += string.Format("({0}/{1})",recode_count,condi_parts[1]);
		return return_text;
	}
	/// <summary>
	/// Hides the info panel and rebuilds every grid child from the shop table. Child n shows row
	/// key n, which needs the keys to run 0 to Count-1. Rows beyond the number of children get no
	/// slot, and children beyond the row count are hidden.
	/// </summary>
	public void Update_List()
	{
		m_Info_Panel.gameObject.SetActive(false);
		m_gen_List = OwlDataAssetManager.Instance.FindData("db_shop_item","cate","avata");
		for(int n = 0; n < m_grid.transform.childCount; n++)
		{
			GameObject obj_slot = m_grid.transform.GetChild(n).gameObject;
			if(n < m_gen_List.Count)
			{
				obj_slot.SetActive(true);
				obj_slot.name = m_gen_List[n]["id"];
			Dictionary<string,string> itemdb = MainSystem.Load_ItemDB(m_gen_List[n]["cate"],m_gen_List[n]["item_id"]);
			int count = MainSystem.Load_InvenItem_Count(m_gen_List[n]["cate"],m_gen_List[n]["item_id"]);
			UISprite slot = obj_slot.transform.FindChild("Slot").GetComponent<UISprite>();
			UILabel lbl_count = obj_slot.transform.FindChild("Label_Count").GetComponent<UILabel>();
			UILabel itemname = obj_slot.transform.FindChild("Label_Name").GetComponent<UILabel>();
			UISprite img_new = obj_slot.transform.FindChild("Sprite_New").GetComponent<UISprite>();
			GameObject img_complete = obj_slot.transform.FindChild("Sprite_Complete").gameObject;
			UISprite img_item = obj_slot.transform.FindChild("Sprite_head").GetComponent<UISprite>();
			UILabel lbl_condi = obj_slot.transform.FindChild("Label_Condi").GetComponent<UILabel>();
			GameObject btn_buy = obj_slot.transform.FindChild("btn_buy").gameObject;
			GameObject btn_info = obj_slot.transform.FindChild("btn_info").gameObject;
			itemname.text = itemdb["name"];
			// Everything optional is switched off first, so each branch below only turns on what
			// its state needs.
			btn_buy.SetActive(false);
			btn_info.SetActive(false);
			lbl_condi.gameObject.SetActive(false);
			img_complete.SetActive(false);
			img_item.gameObject.SetActive(false);
			// Owned: shows the head sprite, the info button and either an "equipped" or an "owned"
			// label.
			if(count> 0)
			{
				btn_info.SetActive(true);
				img_item.gameObject.SetActive(true);
				slot.spriteName = "ui2_slot_post_0";
				img_item.spriteName = MainSystem.Load_ImageHeadSprite(m_gen_List[n]["item_id"]);
				if(Memory.Instance.User_Avata == m_gen_List[n]["item_id"])
				{
					lbl_count.text = MainSystem.Load_StringFromTextDB("txt_already_equip");
				}else
				{
					lbl_count.text = MainSystem.Load_StringFromTextDB("txt_shop_head_have");
				}
				// A state of "-" means no badge; any other value picks the sprite "ui2_icon_" plus
				// that value.
				if(m_gen_List[n]["state"] == "-")
				{
					img_new.gameObject.SetActive(false);
				}else
				{
					img_new.gameObject.SetActive(true);
					img_new.spriteName = string.Format("ui2_icon_{0}",m_gen_List[n]["state"]);
				}
			}else
			{
				slot.spriteName = "ui2_slot_post_2";
				lbl_count.text = string.Empty;
				if(m_gen_List[n]["condition"] == "-")
				{
					btn_buy.SetActive(true);
					img_item.gameObject.SetActive(true);
					img_item.spriteName = MainSystem.Load_ImageHeadSprite(m_gen_List[n]["item_id"]);
					btn_buy.transform.FindChild("Label_Price").GetComponent<UILabel>().text = m_gen_List[n]["price_value"];
					btn_buy.transform.FindChild("price_icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[n]["price_type"], null);
					if(m_gen_List[n]["state"] == "-")
					{
						img_new.gameObject.SetActive(false);
					}else
					{
						img_new.gameObject.SetActive(true);
						img_new.spriteName = string.Format("ui2_icon_{0}",m_gen_List[n]["state"]);
					}
				}else
				{
					lbl_condi.gameObject.SetActive(true);
					lbl_condi.text = StringCondition(m_gen_List[n]["condition"]);
					SceneControl.LabelFont_Resize(lbl_condi,18);
					btn_info.SetActive(true);
					if(MainSystem.CheckCondition(m_gen_List[n]["condition"]))
					{
						img_new.gameObject.SetActive(false);
						img_complete.SetActive(true);
					}else
					{
						if(m_gen_List[n]["state"] == "-")
						{
							img_new.gameObject.SetActive(false);
						}else
						{
							img_new.gameObject.SetActive(true);
							img_new.spriteName = string.Format("ui2_icon_{0}",m_gen_List[n]["state"]);
						}
					}
				}
			}
			}else
			{
				obj_slot.SetActive(false);
			}
		}
        m_grid.Reposition();
        // Sets the spring panel's target position to (126, -66), so the scroll view settles there
        // after a rebuild.
        m_SpringPanel.target = new Vector3(126f, -66f, 0f);
	}
	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		Destroy(gameObject);
	}
	public void OnClick_SelectItem(string a_item_id)
	{
		script_system_Sound.PlaySE_ID(0);
		// Uses the first row whose id matches; the slot name set in Update_List is a row id.
		m_select_db = OwlDataAssetManager.Instance.FindData("db_shop_item","id",a_item_id)[0];
		m_Info_Panel.gameObject.SetActive(true);
		Dictionary<string,string> itemdb = MainSystem.Load_ItemDB(m_select_db["cate"],m_select_db["item_id"]);
		int count = MainSystem.Load_InvenItem_Count(m_select_db["cate"],m_select_db["item_id"]);
		// Body "100" or "0" uses the default body sprite; for the head these values hide the head
		// sprite.
		if(Memory.Instance.User_Equip_Body == "100" || Memory.Instance.User_Equip_Body == "0")
		{
			m_Info_Avata_Body.spriteName = "cloth_body_100";
		}else
		{
		m_Info_Avata_Body.spriteName = MainSystem.Load_ImageEquipSprite(Memory.Instance.User_Equip_Body);
		}
		if(Memory.Instance.User_Equip_Head == "100" || Memory.Instance.User_Equip_Head == "0")
		{
		m_Info_Avata_Head.gameObject.SetActive(false);
		}else
		{
		m_Info_Avata_Head.spriteName = MainSystem.Load_ImageEquipSprite(Memory.Instance.User_Equip_Head);
		}
		m_Info_Avata_Hair.spriteName =  MainSystem.Load_ImageHeadSprite(itemdb["id"]);
		m_Info_Item_Name.text = itemdb["name"];
		m_Info_Item_Text.text = itemdb["text"].Replace("/n",System.Environment.NewLine);
		// The preview starts white and turns black below for condition-locked items, so they show
		// as a silhouette.
		m_Info_Avata_Body.color = new Color(1f,1f,1f);
		m_Info_Avata_Head.color = m_Info_Avata_Body.color;
		m_Info_Avata_Hair.color = m_Info_Avata_Body.color;
		if(count> 0)
		{
			m_Info_Btn_Buy.SetActive(false);
			m_Info_Btn_Use.SetActive(true);
			m_Info_Btn_Get.SetActive(false);
		}else if(m_select_db["condition"] == "-")
		{
			m_Info_Btn_Buy.SetActive(true);
			m_Info_Btn_Use.SetActive(false);
			m_Info_Btn_Get.SetActive(false);
			m_Info_Price_Value.text = m_select_db["price_value"];
			m_Info_Price_Icon.spriteName = MainSystem.Load_IconSprite(m_select_db["price_type"], null);
		}else
		{
			m_Info_Avata_Body.color = new Color(0f,0f,0f);
			m_Info_Avata_Head.color = m_Info_Avata_Body.color;
			m_Info_Avata_Hair.color = m_Info_Avata_Body.color;
			// For locked items the description is replaced by the condition text and its progress
			// count.
			m_Info_Item_Text.text = StringCondition(m_select_db["condition"],true);
			m_Info_Btn_Buy.SetActive(false);
			m_Info_Btn_Use.SetActive(false);
			// Get is offered only once the condition is met; buy and use stay hidden for locked
			// items.
			if(MainSystem.CheckCondition(m_select_db["condition"]))
			{
				m_Info_Btn_Get.SetActive(true);
			}else
			{
				m_Info_Btn_Get.SetActive(false);
			}
		}
		m_set_class = true;
		// Class comparison for Confirm_BuyItem; it does not change which buttons are shown.
		if(Memory.Instance.User_Class < itemdb["class"].ToInt())
		{
				m_set_class = false;
		}
	m_Info_Panel.Fsm.Event("show_info");
	}
	public void OnClick_UseItem()
	{
		script_system_Sound.PlaySE_ID(0);
		// Already equipped: returns without saving or rebuilding.
		if(Memory.Instance.User_Avata == m_select_db["item_id"])
		{
			return;
		}
		ChangeAvataHair();
		MainSystem.Save_UserDataToLocal();
		Update_List();
	}
	/// <summary>
	/// Equips the selected item and refreshes the camp menu, which it finds by the name
	/// "Panel_MainCamp". If the inventory holds no "latter" "708" yet, it gives one and saves the
	/// inventory, so repeat changes give nothing.
	/// </summary>
	void ChangeAvataHair()
	{
		Memory.Instance.User_Avata = m_select_db["item_id"];
			SceneControl.ShowAlert("txt_shop_change_head","txt_system_ok");
			GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();
			if(MainSystem.Load_InvenItem_Count("latter","708") <= 0)
			{
				script_system_Sound.PlaySE_ID(4);
				MainSystem.Get_Item("latter","708",1,true,false,true);
				MainSystem.Save_UserInvenToLocal();
			}
	}
	/// <summary>
	/// Reached from the Get button, which OnClick_SelectItem shows only when the condition passes.
	/// It gives the item, saves the inventory and notifies the NPC menu if one was found.
	/// </summary>
	public void OnClick_GetItem()
	{
		script_system_Sound.PlaySE_ID(4);
		MainSystem.Get_Item(m_select_db["cate"],m_select_db["item_id"],1,true,true,false);
		SceneControl.ShowCongratulation("txt_shop_head_get","txt_system_ok");
		MainSystem.Save_UserInvenToLocal();
		if(m_NpcMenu != null)
		{
			m_NpcMenu.CheckPoint4();		
		}
		Update_List();
	}
	public void OnClick_BuyItem()
	{
		Confirm_BuyItem();
	}
	void Cancel_Confirm()
	{
		m_select_db = null;
	}
	/// <summary>
	/// Runs straight from OnClick_BuyItem. The class check comes first, then the currency check,
	/// and the balance is reduced before the item is given. A price_type other than "coin" or
	/// "star" takes nothing. Avatar items are equipped at once; other categories only show an
	/// alert.
	/// </summary>
	void Confirm_BuyItem()
	{
		if(!m_set_class)
		{
			SceneControl.ShowAlert("txt_shop_class_alert","txt_system_ok");
			return;
		}
		if(m_select_db["price_type"] == "coin")
		{
			if(!MainSystem.CheckMoney(m_select_db["price_value"].ToInt()))
			{
				script_system_Sound.PlaySE_ID(0);
				SceneControl.ShowAlert("txt_system_alert_coin","txt_system_ok");
				return;
			}
			Memory.Instance.User_Money -= m_select_db["price_value"].ToInt();
		}
		if(m_select_db["price_type"] == "star")
		{
			if(!MainSystem.CheckStar(m_select_db["price_value"].ToInt()))
			{
				script_system_Sound.PlaySE_ID(0);
				SceneControl.ShowAlert("txt_system_alert_star","txt_system_ok");
				return;
			}
			Memory.Instance.User_Star -= m_select_db["price_value"].ToInt();
		}
		MainSystem.Get_Item(m_select_db["cate"],m_select_db["item_id"],1);
		if(m_select_db["cate"] == "avata")
		{
		ChangeAvataHair();
		}else
		{
			SceneControl.ShowAlert("txt_shop_head_buy","txt_system_ok");
		}	
		// Saves both user data and inventory, because the balance and the item list both changed.
		MainSystem.Save_UserDataToLocal();
		MainSystem.Save_UserInvenToLocal();
		script_system_Sound.PlaySE_ID(2);
		script_obj_Menu_Top.ViewMenuTop_Info();
		Update_List();
	}
}
