/*
 * Shows one shop row's details and buys it. ShowWindow stores the shop row, loads the matching
 * item row, lets UpdateInfo fill the labels and grey the buy button, then fades the panel in.
 * OnClick_BuyItem checks class and currency again, asks MainSystem.Get_Item to add the item,
 * deducts the price, saves, refreshes the top menu and the shop list, then closes.
 * Memory.Instance.OpenWindow[0] is set while the window is open; Update reads it to decide whether
 * Escape closes this window.
 */
using UnityEngine;

using System.Xml.Serialization;

using OwlCodeExtensions;

public class script_obj_ShopMart_ItemInfo : MonoBehaviour {

	public GameObject			m_Btn_Close;
	public UISprite				m_Item_Info_image;
	public UILabel				m_Item_Info_name;
	public UILabel				m_Item_Info_type;
	public UILabel				m_Item_Info_text;
	public UISprite				m_btn_buy;
	public UISprite				m_Item_price_icon;
	public UILabel				m_Item_price_value;

	/// <summary>
	/// List that gets rebuilt after a successful purchase.
	/// </summary>
	public script_obj_ShopMart_Item		m_shop_panel;

	//==================================================
	private System.Collections.Generic.Dictionary<string , string>	m_shop_DB = new System.Collections.Generic.Dictionary<string , string>();
	private System.Collections.Generic.Dictionary<string , string>	m_item_DB = new System.Collections.Generic.Dictionary<string , string>();

	/// <summary>
	/// Cached in ShowWindow; OnUpdate_Alpha needs it during both fades.
	/// </summary>
	private UIPanel			m_panel;
	private int				m_set_price = 0;


	//==================================================
	// Initial state
	//==================================================
	public void ShowWindow (System.Collections.Generic.Dictionary<string , string> a_item_db) {

		// Marks this window open so the Escape check in Update can close it.
		Memory.Instance.OpenWindow[0] = true;

		//SE
		script_system_Sound.PlaySE_ID(3);

		//關上Banner廣告
		if(!Memory.Instance.IAP_Banner) {
			AdMobAndroid.hideBanner(false);
		}

		m_shop_DB = a_item_db;
		// The shop row's cate and item_id pick the item row whose icon, name, class and text the
		// panel shows.
		m_item_DB = MainSystem.Load_ItemDB(m_shop_DB["cate"] , m_shop_DB["item_id"]);

		//Get Panel
		m_panel = gameObject.GetComponent<UIPanel>();

		//Open Window
		m_Btn_Close.SetActive(true);
		this.transform.localScale = new Vector3(1 , 1 , 1);

		// Labels are filled before the fade-in starts, so the panel never fades in with the
		// previous item's text.
		UpdateInfo();

		//Show Panel
		iTween.ValueTo(this.gameObject , iTween.Hash("from" , 0.0f , "to" , 1.0f , "time" , 0.3f , "easeType" , "easeOutQuad" , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_Alpha" , "oncompletetarget" , this.gameObject , "oncomplete" , "OnComplete_ShowWin"));
	}

	private void Update () {

		if(Input.GetKeyDown(KeyCode.Escape)) {
			// Escape does nothing while a server call is running, or while window 1 or 2 is open.
			if((Memory.Instance.SVConnecting == false) && (Memory.Instance.OpenWindow[0])) {
                if ((Memory.Instance.OpenWindow[1] == false) && (Memory.Instance.OpenWindow[2] == false)) {
                    CloseWindow();
                }
			}
		}
	}

	//Alpha值改变
	private void OnUpdate_Alpha (float arg_Result) {
		m_panel.alpha = arg_Result;
	}

	//==================================================
	// 關上視窗
	//==================================================
	public void CloseWindow () {

		//SE
		script_system_Sound.PlaySE_ID(0);

		//開啟Banner廣告
		AdMobAndroid.hideBanner(true);

		//Show Panel
		iTween.ValueTo(this.gameObject , iTween.Hash("from" , 1.0f , "to" , 0.0f , "time" , 0.3f , "easeType" , "easeOutQuad" , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_Alpha" , "oncompletetarget" , this.gameObject , "oncomplete" , "OnComplete_CloseWin"));
	}

	//關閉視窗
	private void OnComplete_CloseWin () {

		//Close Window
		m_Btn_Close.SetActive(false);

		// Cleared only when the fade-out ends.
		Memory.Instance.OpenWindow[0] = false;

		// Zero scale hides the panel again, as the shop list does in its ShowWindow.
		this.transform.localScale = new Vector3(0 , 0 , 1);
	}


	//==================================================
	// Update Info
	//==================================================
	private void UpdateInfo () {

		//Check Can Buy
		bool l_check = true;

		//Mate / Gita
		m_Item_Info_image.spriteName = m_item_DB["icon"];

		//Item Type
		m_Item_Info_type.text = MainSystem.Load_StringFromTextDB("txt_item_" + m_item_DB["type"]);

		//防止過濾字串没計算到
		string l_string_class = MainSystem.Load_StringFromTextDB("txt_item_class_" + m_item_DB["class"]);

		//道具名稱
		if(m_shop_DB["cate"] == "avata") {
			// Avata items show only the name; other categories use the count format, e.g. name
			// plus item_count.
			m_Item_Info_name.text = string.Format("[{0}] {1}" , l_string_class , m_item_DB["name"]);
		}
		else {
			m_Item_Info_name.text = string.Format("[{0}] {1}" , l_string_class , string.Format(MainSystem.Load_StringFromTextDB("txt_shop_item_name") , m_item_DB["name"] , m_shop_DB["item_count"]));
		}

		//道具說明
		m_Item_Info_text.text = m_item_DB["text"].Replace("/n" , System.Environment.NewLine);

		//check class
		if(Memory.Instance.User_Class < m_item_DB["class"].ToInt()) {
			// Fails the check but still shows the price; the button only changes sprite.
			l_check = false;
		}

		//算出最後費用
		m_set_price = m_shop_DB["price_value"].ToInt();
		m_Item_price_icon.spriteName = MainSystem.Load_IconSprite(m_shop_DB["price_type"] , null , "1");
		// A price_type of "star" is checked against stars; every other type is checked against
		// money. Unaffordable prices are drawn in red.
		if(m_shop_DB["price_type"] == "star" ? MainSystem.CheckStar(m_set_price) : MainSystem.CheckMoney(m_set_price)) {
			m_Item_price_value.text = string.Format("[ffffff]{0}" , m_set_price);
		}
		else {
			l_check = false;
			m_Item_price_value.text = string.Format("[ff0000]{0}" , m_set_price);
		}

		if(l_check) {
			m_btn_buy.spriteName = "ui2_btn_type_2_0";
		}
		else {
			// This sprite is only a look; the button can still be clicked, which is why
			// OnClick_BuyItem repeats the checks.
			m_btn_buy.spriteName = "ui2_btn_type_2_2";
		}
	}

	//==================================================
	// 點選購買
	//==================================================
	public void OnClick_BuyItem () {

		//檢查閘級
		if(Memory.Instance.User_Class < m_item_DB["class"].ToInt()) {
			// Class is checked first, so an item both above class and unaffordable shows only the
			// class alert.
			SceneControl.ShowAlert("txt_shop_class_alert" , "txt_system_ok");
			return;
		}

		//GoldC
		if((m_shop_DB["price_type"] == "coin") && (MainSystem.CheckMoney(m_shop_DB["price_value"].ToInt()) == false)) {

			//SE
			script_system_Sound.PlaySE_ID(0);

			SceneControl.ShowAlert("txt_system_alert_coin" , "txt_system_ok");
			return;
		}

		//Star
		if((m_shop_DB["price_type"] == "star") && (MainSystem.CheckStar(m_shop_DB["price_value"].ToInt()) == false)) {

			//SE
			script_system_Sound.PlaySE_ID(0);

			SceneControl.ShowAlert("txt_system_alert_star" , "txt_system_ok");
			return;
		}

		// Currency is deducted only when Get_Item returns true; with price_type "coin" and
		// price_value 500, User_Money drops by 500. A price_type other than coin or star is
		// charged nothing.
		if(MainSystem.Get_Item(m_shop_DB["cate"] , m_shop_DB["item_id"] , m_shop_DB["item_count"].ToInt() , true , true , false)) {

			//扣除原本的金錢
			if(m_shop_DB["price_type"] == "coin") {
				Memory.Instance.User_Money -= m_shop_DB["price_value"].ToInt();
			}
			if(m_shop_DB["price_type"] == "star") {
				Memory.Instance.User_Star -= m_shop_DB["price_value"].ToInt();
			}

			//輸出完成訊息
			SceneControl.ShowAlert("txt_shop_head_buy" , "txt_system_ok");

			//存檔
			MainSystem.Save_UserDataToLocal();
			// Both user data and inventory are saved, since the purchase changed both.
			MainSystem.Save_UserInvenToLocal();

			//SE
			script_system_Sound.PlaySE_ID(2);

			script_obj_Menu_Top.ViewMenuTop_Info();
			// Refreshes the shop slots so their data reflects the purchase.
			m_shop_panel.Update_List();

			CloseWindow();
		}
	}
}
