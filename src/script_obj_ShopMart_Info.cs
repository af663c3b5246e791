/*
 * Shows one item entry in a panel that fades in and out, and lets the player buy it. ShowWindow
 * stores the row and calls UpdateInfo. UpdateInfo lists the result item's stats, the item it
 * requires and up to two ingredient counts. Each unmet requirement, a class that is too low, or a
 * price the player cannot pay is shown in red and dims the create button. Buying goes through a
 * cost confirmation dialog that calls Confirm_BuyItem on this object by name. After a purchase the
 * avatar shop list is rebuilt and the panel fades out.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;
using UnityEngine.UI;

public class script_obj_ShopMart_Info : MonoBehaviour 
{
	public GameObject m_Btn_Close;
	public UISprite m_Item_Info_image;
	public UILabel m_Item_Info_name;
	public UILabel m_Item_Info_type;
	public UIGrid m_Item_info_status;
	public UILabel m_Item_info_atk;
	public UILabel m_Item_info_def;
	public UILabel m_Item_info_option1;
	public UILabel m_Item_info_option2;
	public GameObject m_equip_mark;
	public UILabel m_Item_info_count;
	public UILabel m_CreateCondition_Item;
	public UILabel m_Create_Recipe_Item;
	public UISprite m_btn_itemCreate;
	public UILabel m_lbl_price;
	private UIPanel m_panel;
	private string m_set_create_id;
	/// <summary>
	/// Found in Start; Confirm_BuyItem needs it to rebuild the shop list after a purchase.
	/// </summary>
	private script_obj_ShopMart_Avata m_shop_panel;
	private int m_set_price;
	/// <summary>
	/// Row passed to ShowWindow; UpdateInfo and the purchase code read its make, condition, need
	/// and price columns.
	/// </summary>
	Dictionary<string,string> m_Item_DB = new Dictionary<string,string>();
	Dictionary<string,string> load_item_DB = new Dictionary<string,string>();
	void Start()
	{
		m_shop_panel = FindObjectOfType<script_obj_ShopMart_Avata>();		
	}
	public void ShowWindow(Dictionary<string,string> a_item_db)
	{
		script_system_Sound.PlaySE_ID(3);
		m_Item_DB = a_item_db;
		// The panel is fetched before the tween starts, because OnUpdate_Alpha writes to it on
		// every step.
		m_panel = GetComponent<UIPanel>();
		m_Btn_Close.SetActive(true);	
		transform.localScale = new Vector3(1,1,1);
		UpdateInfo();
			iTween.ValueTo(gameObject,iTween.Hash("from",0.0f,"to",1.0f,"time",0.3f,"easeType","easeOutQuad",//alpha
				"onupdatetarget",gameObject,"onupdate","OnUpdate_Alpha",
				"oncompletetarget",gameObject,"oncomplete","OnComplete_ShowWin"));
	}
	void OnUpdate_Alpha(float arg_Result)
	{
		m_panel.alpha = arg_Result;
	}
	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
			iTween.ValueTo(gameObject,iTween.Hash("from",1.0f,"to",0.0f,"time",0.3f,"easeType","easeOutQuad",//alpha
				"onupdatetarget",gameObject,"onupdate","OnUpdate_Alpha",
				"oncompletetarget",gameObject,"oncomplete","OnComplete_CloseWin"));
	}
	/// <summary>
	/// Hides the panel by scaling it to zero instead of destroying it, so ShowWindow can reuse it
	/// by resetting the scale.
	/// </summary>
	void OnComplete_CloseWin()
	{
		m_Btn_Close.SetActive(false);	
		transform.localScale = new Vector3(0,0,1);
	}
	void UpdateInfo()
	{
		// Starts true; any unmet requirement below sets it false, and the result only picks the
		// create button sprite.
		bool set_have_item = true;
		load_item_DB = MainSystem.Load_ItemDB(m_Item_DB["make_categori"],m_Item_DB["make_id"]);
		m_Item_Info_image.spriteName = MainSystem.Load_ImageItemSprite(load_item_DB["categori"],load_item_DB["type"],load_item_DB["img"]);
		m_Item_Info_type.text = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}",load_item_DB["type"]));
		string item_class = MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}",load_item_DB["class"]));
		m_Item_Info_name.text = string.Format("[{0}] {1}",item_class,load_item_DB["name"]);
		m_Item_info_count.text = string.Format("x{0}",MainSystem.Load_InvenEquipItem_Count(m_Item_DB["make_categori"],m_Item_DB["make_id"]));
		m_equip_mark.SetActive(MainSystem.Check_ItemEquip(load_item_DB["type"],load_item_DB["id"]));
		MainSystem.ShowEquipItemOptions(m_Item_info_atk,m_Item_info_def,m_Item_info_option1,m_Item_info_option2,load_item_DB);
		m_Item_info_status.repositionNow = true;
		// "-" means no required item; otherwise the required item's name is shown black if the
		// player owns at least one, red if not.
		if(m_Item_DB["condi_type"] == "-")
		{
				m_CreateCondition_Item.text = string.Format("[000000]{0}",MainSystem.Load_StringFromTextDB("txt_system_none"));
		}else
		{
		Dictionary<string,string> condi_item = MainSystem.Load_ItemDB(m_Item_DB["condi_type"],m_Item_DB["condi_id"]);
		string condi_class = MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}",condi_item["class"]));
		string condi_string = string.Format(MainSystem.Load_StringFromTextDB("txt_create_condition"),condi_class,condi_item["name"]);
			if(MainSystem.Load_InvenEquipItem_Count(m_Item_DB["condi_type"],m_Item_DB["condi_id"])> 0)
			{
				m_CreateCondition_Item.text = string.Format("[000000]{0}",condi_string);
			}else
			{
				set_have_item = false;
				m_CreateCondition_Item.text = string.Format("[ff0000]{0}",condi_string);
			}
		}
		if(Memory.Instance.User_Class < load_item_DB["class"].ToInt())
		{
		set_have_item = false;
		}
		// Starts null. In the no-ingredient branch, appending to null in C# gives the appended
		// text alone.
		string recipe_string = null;
		if(m_Item_DB["need_1_cate"] != "-")
		{
			int need1_own_count = MainSystem.Load_InvenItem_Count(m_Item_DB["need_1_cate"],m_Item_DB["need_1_id"]);
			string need1_name = MainSystem.Load_ItemDB(m_Item_DB["need_1_cate"],m_Item_DB["need_1_id"])["name"];
			// With need_1_count "3" and 1 owned, the line reads "[ff0000][name] (1/3)" in red, and
			// the button is dimmed.
			if(need1_own_count >= m_Item_DB["need_1_count"].ToInt())
			{
				recipe_string = string.Format("[000000][{0}] ({1}/{2})",need1_name,need1_own_count,m_Item_DB["need_1_count"]);
			}else
			{
				set_have_item = false;
				recipe_string = string.Format("[ff0000][{0}] ({1}/{2})",need1_name,need1_own_count,m_Item_DB["need_1_count"]);
			}
			recipe_string += System.Environment.NewLine;
		}else
		{
			recipe_string += string.Format("[000000][{0}]",MainSystem.Load_StringFromTextDB("txt_system_none"));
			recipe_string += System.Environment.NewLine;
		}
		if(m_Item_DB["need_2_cate"] != "-")
		{
			int need2_own_count = MainSystem.Load_InvenItem_Count(m_Item_DB["need_2_cate"],m_Item_DB["need_2_id"]);
			string need2_name = MainSystem.Load_ItemDB(m_Item_DB["need_2_cate"],m_Item_DB["need_2_id"])["name"];
			if(need2_own_count >= m_Item_DB["need_2_count"].ToInt())
			{
				recipe_string += string.Format("[000000][{0}] ({1}/{2})",need2_name,need2_own_count,m_Item_DB["need_2_count"]);
			}else
			{
				set_have_item = false;
				recipe_string += string.Format("[ff0000][{0}] ({1}/{2})",need2_name,need2_own_count,m_Item_DB["need_2_count"]);
			}
		}
		m_Create_Recipe_Item.text = recipe_string;
		m_set_price = m_Item_DB["price_value"].ToInt();
		// Checks stars for "star" prices and money for any other price type.
		if(m_Item_DB["price_type"] == "star" ? MainSystem.CheckStar(m_set_price) : MainSystem.CheckMoney(m_set_price))
		{
		m_lbl_price.text = string.Format("[ffffff]{0} {1}",m_set_price,MainSystem.Load_StringFromTextDB("txt_system_" + m_Item_DB["price_type"]));
		}else
		{
			set_have_item = false;
			m_lbl_price.text = string.Format("[ff0000]{0} {1}",m_set_price,MainSystem.Load_StringFromTextDB("txt_system_" + m_Item_DB["price_type"]));
		}
		if(set_have_item)
		{
			m_btn_itemCreate.spriteName = "ui2_btn_type_2_0";
		}else
		{
			m_btn_itemCreate.spriteName = "ui2_btn_type_2_2";
		}
	}
	public void OnClick_BuyItem()
	{
		// The dialog calls Confirm_BuyItem or Cancel_Confirm on this gameObject by name, passing
		// the price for display.
		SceneControl.ShowConfirmCoast("txt_system_buy_item","txt_system_ok","txt_system_cancel",gameObject,"Confirm_BuyItem","Cancel_Confirm",m_Item_DB["price_type"],m_Item_DB["price_value"]);
	}
	/// <summary>
	/// Checks the balance again when the dialog is confirmed, then deducts, gives the item, saves
	/// and refreshes the top menu and the shop list before fading out. Only "coin" and "star"
	/// prices take anything.
	/// </summary>
	void Confirm_BuyItem()
	{
		if(m_Item_DB["price_type"] == "coin")
		{
			if(!MainSystem.CheckMoney(m_Item_DB["price_value"].ToInt()))
			{
				script_system_Sound.PlaySE_ID(0);
				SceneControl.ShowAlert("txt_system_alert_coin","txt_system_ok");
				return;
			}
			Memory.Instance.User_Money -= m_Item_DB["price_value"].ToInt();
		}
		if(m_Item_DB["price_type"] == "star")
		{
			if(!MainSystem.CheckStar(m_Item_DB["price_value"].ToInt()))
			{
				script_system_Sound.PlaySE_ID(0);
				SceneControl.ShowAlert("txt_system_alert_star","txt_system_ok");
				return;
			}
			Memory.Instance.User_Star -= m_Item_DB["price_value"].ToInt();
		}
		MainSystem.Get_Item(m_Item_DB["cate"],m_Item_DB["item_id"],1);
		if(m_Item_DB["cate"] == "avata")
		{
			// Avatar purchases are equipped at once, and the camp menu is refreshed through the
			// object named "Panel_MainCamp".
			Memory.Instance.User_Avata = m_Item_DB["item_id"];
			SceneControl.ShowAlert("txt_shop_change_head","txt_system_ok");
			GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();
		}else
		{
		SceneControl.ShowAlert("txt_shop_head_buy","txt_system_ok");
		}	
		MainSystem.Save_UserDataToLocal();
		MainSystem.Save_UserInvenToLocal();
		script_system_Sound.PlaySE_ID(2);
		script_obj_Menu_Top.ViewMenuTop_Info();
		m_shop_panel.Update_List();
		CloseWindow();
	}
}
