/*
 * Runs the store window. ShowStorePanel places the window under the UI root, loads the ad
 * cooldown, and fills the tab menu and up to seven item slots from the db_store rows of one
 * category. A slot click opens a confirm dialog, which calls back by method name into
 * BuyItem_Confirm or BuyItem_Cancel. Coin and star prices are taken from Memory at once. Iap items
 * go through the purchase plugin, then Complete_IAP, then the game server, and finally a receipt
 * consume request. buy_item_data and m_set_result carry the current purchase across these
 * callbacks, so a new purchase overwrites them.
 */
using UnityEngine;
using OwlCodeExtensions;
using System.Collections.Generic;

public class script_obj_Store : MonoBehaviour
{
	public GameObject m_obj_Panel;

	public GameObject m_btn_freestar;
	public UIGrid m_obj_TabMenu;
	public UIGrid m_obj_ItemList;

	public GameObject m_btn_Alba;
	public UILabel m_lbl_Cooltime_AD;

	public GameObject m_Connect_Panel;

	/// <summary>
	/// Time stamp of the last rewarded video, in ServerTime.TimeStamp units. Adding m_AdCooltime to
	/// it gives the moment the ad button unlocks again.
	/// </summary>
	double m_load_ad_time;
	double m_AdCooltime;

	/// <summary>
	/// True while the ad cooldown is still running. UpdateMenu_UserInfo sets it from the stored
	/// times, and Update clears it once the cooldown has passed.
	/// </summary>
	bool m_start_cooltime;

	/// <summary>
	/// Rows of db_store for the shown category, keyed from 0. The key is used directly as the slot
	/// index.
	/// </summary>
	Dictionary<int, Dictionary<string, string>> m_Store_List = new Dictionary<int, Dictionary<string, string>>();

	ChartboostManager m_chartboost;
	IAPManager m_iap;

	/// <summary>
	/// Row of the item being bought. It is read again by every later purchase callback, so it must
	/// stay unchanged until the flow ends.
	/// </summary>
	Dictionary<string,string> buy_item_data = new Dictionary<string,string>();
	/// <summary>
	/// Item id chosen in OnClick_ItemSlot, kept because the confirm callback receives no argument.
	/// It is null after a cancel.
	/// </summary>
	string set_item_index;

	Prime31.GooglePurchase m_purchase;
	PurchaseGooglePlayStoreResponse m_set_result;

	/// <summary>
	/// Collects "before&gt;after" balance text for MainSystem.GameLog. It is reset at each confirm
	/// and added to by Complete_ItemBuy.
	/// </summary>
	string m_set_log = string.Empty;

	// Start_First
	public void ShowStorePanel(string a_categori = "0")
	{
		ShowBlock(false);
		
		// Marks the store as open. The Esc handling here and in other windows reads these flags,
		// so only the topmost window reacts.
		Memory.Instance.OpenWindow[0] = true;
		
		m_chartboost = GameObject.FindObjectOfType<ChartboostManager>();
		m_iap = GameObject.FindObjectOfType<IAPManager>();
		
		ShowBlock(false);
		
		// The cooldown values must be loaded before SetCategoriMenu, because UpdateMenu_UserInfo
		// computes m_start_cooltime from them.
		m_load_ad_time = MainSystem.Load_CoolTime("AD_TIME_STORE");
		m_AdCooltime   = MainSystem.Load_SettingDB("setting_unityad_cooltime_store").ToDouble();
		
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);
		script_system_Sound.PlaySE_ID(3);

        // A setting of "0" hides the free-star button entirely.
        if (MainSystem.Load_SettingDB("setting_menu_adpopcorn") == "0")
		{
			m_btn_freestar.SetActive(false);
		}
		
		SetCategoriMenu(a_categori);
		UpdateItemList(a_categori);
		
		// Slides the panel to local y 0 over 0.3 seconds.
		iTween.MoveTo(m_obj_Panel, iTween.Hash("y", 0, "time", 0.3f, "islocal", true ,"easetype","easeInOutQuad"));
		
		SceneControl.LabelFont_Resize(m_btn_freestar.transform.FindChild("Label_Name").GetComponent<UILabel>(), 20);
		SceneControl.LabelFont_Resize(m_btn_freestar.transform.FindChild("Sprite_Icon").GetChild(0).GetComponent<UILabel>(), 20);
		if (Memory.Instance.Device_Language == "Eng")
		{
			m_btn_freestar.transform.FindChild("Label_Name").GetComponent<UILabel>().alignment = NGUIText.Alignment.Right;
			m_btn_freestar.transform.FindChild("Sprite_Icon").GetChild(0).GetComponent<UILabel>().alignment = NGUIText.Alignment.Left;
		}
		
		SceneControl.LabelFont_Resize(m_lbl_Cooltime_AD, 23);
	}
	
	void UpdateItemList(string a_categori = "0")
	{
		m_Store_List = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_store", "type", a_categori);
		m_btn_Alba.SetActive(false);
		
		// Only category "0" shows the rewarded-ad button. Its labels insert the reward value from
		// settings, and its icon is ui_icon_ followed by the reward type.
		if (a_categori == "0")
		{
			m_btn_Alba.SetActive(true);
			m_btn_Alba.transform.FindChild("Label_Name").GetComponent<UILabel>().text = string.Format(MainSystem.Load_StringFromTextDB("txt_store_ad_title"), MainSystem.Load_SettingDB("setting_unityad_reward_value_store"));
			m_btn_Alba.transform.FindChild("Label_Count").GetComponent<UILabel>().text = string.Format(MainSystem.Load_StringFromTextDB("txt_store_ad_text"), MainSystem.Load_SettingDB("setting_unityad_reward_value_store"));
			m_btn_Alba.transform.FindChild("Sprite_Icon").GetComponent<UISprite>().spriteName = string.Format("ui_icon_{0}", MainSystem.Load_SettingDB("setting_unityad_reward_type_store"));
		}	
		
		// The list has seven fixed slot children, and rows beyond seven are not shown. For
		// example, with 4 rows, slots 0 to 3 are filled and slots 4 to 6 are hidden.
		for (int i = 0; i < 7; i++)
		{
			GameObject o_item = m_obj_ItemList.transform.GetChild(i).gameObject;
			
			if (i < m_Store_List.Count)
			{
				o_item.SetActive(true);
				
				o_item.transform.FindChild("Label_Name").GetComponent<UILabel>().text = m_Store_List[i]["title"];
				// The database text uses the literal "/n", which is turned into a real line break
				// here.
				o_item.transform.FindChild("Label_Count").GetComponent<UILabel>().text = m_Store_List[i]["text"].Replace("/n", System.Environment.NewLine);
				o_item.transform.FindChild("Sprite_Icon").GetComponent<UISprite>().spriteName = m_Store_List[i]["icon"];
				o_item.transform.FindChild("Sprite_Price_Slot").transform.GetChild(0).GetComponent<UILabel>().text = m_Store_List[i]["coast_text"];
				
				// Once the ad-removal item has been bought (IAP_Banner), its slot is named
				// "complete". OnClick_ItemSlot then shows an alert instead of starting a purchase,
				// and the complete sprite is shown at scale -0.8, with an _Eng suffix added once
				// for English.
				if (m_Store_List[i]["get_value"] == "ads" && Memory.Instance.IAP_Banner)
				{
					o_item.name = "complete";
               string temp_icon = o_item.transform.FindChild("Sprite_Complete").GetComponent<UISprite>().spriteName;
               if (Memory.Instance.Device_Language == "Eng" && !temp_icon.EndsWith("_Eng")) temp_icon += "_Eng";
               o_item.transform.FindChild("Sprite_Complete").GetComponent<UISprite>().spriteName = temp_icon;
               o_item.transform.FindChild("Sprite_Complete").transform.localScale = new Vector2(-0.8f, -0.8f);
               }
				else
				{
					// Other slots take the row id as their name, which is the key BuyItem_Confirm
					// looks up. Their complete sprite is scaled to zero.
					o_item.name = m_Store_List[i]["id"];
					o_item.transform.FindChild("Sprite_Complete").transform.localScale = new Vector2(0f, 0f);
				}
			}
			else
			{
				o_item.SetActive(false);
			}
		}
		
		// Asks the UIGrid to lay out its children again now that slots were shown or hidden.
		m_obj_ItemList.repositionNow = true;

      // Language Eng Font
      Invoke("Font_Resize", 0.1f);
	}
	
	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		
		// The flag is cleared before the object is destroyed, so the Esc checks no longer see the
		// store as open.
		Memory.Instance.OpenWindow[0] = false;
		Destroy(gameObject);
    }
	
	void SetCategoriMenu(string a_value)
	{
		UpdateMenu_UserInfo();
		
		for (int i = 0; i < m_obj_TabMenu.transform.childCount; i++)
		{
			GameObject o_obj = m_obj_TabMenu.transform.GetChild(i).gameObject;
			// The tab whose object name equals the category string gets the _1 sprite, and every
			// other tab gets _0. Tab objects must therefore be named after category values.
			if (a_value == o_obj.name)
			{
				o_obj.transform.FindChild("Sprite_Slot").GetComponent<UISprite>().spriteName = "ui2_btn_type_1_1";
			}
			else
			{
				o_obj.transform.FindChild("Sprite_Slot").GetComponent<UISprite>().spriteName = "ui2_btn_type_1_0";
			}
		}
	}

	
	public void UpdateMenu_UserInfo()
	{
		// The cooldown is running while TimeStamp is at or below load time plus cooldown. For
		// example, with a load time of 1000 and a cooldown of 600, it is running at 1500 and
		// finished at 1601.
		if (ServerTime.TimeStamp > m_load_ad_time + m_AdCooltime)
		{
			m_start_cooltime = false;
		}
		else
		{
			m_start_cooltime = true;
		}
		
		// Only children 0, 1 and 2 get the AP, coin and star labels. Any further tabs keep their
		// text.
		for (int i = 0; i < m_obj_TabMenu.transform.childCount; i++)
		{
			GameObject o_obj = m_obj_TabMenu.transform.GetChild(i).gameObject;
			
			 // menu_ap, menu_coin, menu_star
			 switch (i)
			 {
			 	case 0:
					o_obj.transform.FindChild("Label_Name").GetComponent<UILabel>().text = string.Format(MainSystem.Load_StringFromTextDB("txt_store_menu_ap"), Memory.Instance.User_AP, Memory.Instance.User_AP_Bonus);
			 		break;
			 	case 1:
					o_obj.transform.FindChild("Label_Name").GetComponent<UILabel>().text = string.Format(MainSystem.Load_StringFromTextDB("txt_store_menu_coin"), Memory.Instance.User_Money);
			 		break;
			 	case 2:
					o_obj.transform.FindChild("Label_Name").GetComponent<UILabel>().text = string.Format(MainSystem.Load_StringFromTextDB("txt_store_menu_star"), Memory.Instance.User_Star);
			 		break;
			 }
		}
		
		m_obj_TabMenu.repositionNow = true;
	}
	
	public void OnClick_TabMenu(string a_menu_name)
	{
		script_system_Sound.PlaySE_ID(0);
		
		// Tab "3" only opens the offerwall and leaves the current category and list unchanged.
		if (a_menu_name == "3")
		{
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adpopcorn.openOfferwall();
			return;
		}
		
		SetCategoriMenu(a_menu_name); 
		UpdateItemList(a_menu_name);
	}
	
	public void OnClick_ItemSlot(string a_item_index)
	{
		script_system_Sound.PlaySE_ID(0);
		if (a_item_index == "complete")
		{
			SceneControl.ShowAlert("txt_purchase_complete", "txt_system_ok", null, null);
		}
		else
		{
			set_item_index = a_item_index;
			// The dialog later calls BuyItem_Confirm or BuyItem_Cancel on this object by name.
			SceneControl.ShowConfirm("txt_store_buy_confirm", "txt_store_buy_ok", "txt_store_buy_no", gameObject, "BuyItem_Confirm", "BuyItem_Cancel");
		}
	}
	
	void BuyItem_Confirm()
	{
		// Takes the first row whose id matches the chosen item.
		buy_item_data = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_store", "id", set_item_index)[0];
		m_set_log = string.Empty;
		
		// coast_type picks the payment path. Any other value does nothing.
		switch (buy_item_data["coast_type"])
		{
			case "iap":
            	// Off Android, an iap item does nothing. On Android, the block panel stays up
            	// until Complete_IAP's server reply, Failed_IAP or a connection failure hides it.
            	if(Application.platform == RuntimePlatform.Android)
                {
                	ShowBlock(true);
					m_iap.purchaseProduct(buy_item_data["coast_value"]);
                }	
				break;
			case "coin":
				// If the balance check fails, an alert is shown and the method returns before
				// anything is deducted.
				if (!MainSystem.CheckMoney(buy_item_data["coast_value"].ToInt()))
				{
					SceneControl.ShowAlert("txt_system_alert_coin", "txt_system_ok", null, null);
					return;
				}
				
				// With 500 coins and a price of 200, the log reads "Use Coin500>300(-200)", and
				// Complete_ItemBuy appends the reward part.
				m_set_log += string.Format("Use Coin{0}", Memory.Instance.User_Money);
				
				Memory.Instance.User_Money -= buy_item_data["coast_value"].ToInt();
				
				m_set_log += string.Format(">{0}(-{1})", Memory.Instance.User_Money, buy_item_data["coast_value"]);
				
				// 성공
				Complete_ItemBuy();
				break;
				
			case "star":
				if (!MainSystem.CheckStar(buy_item_data["coast_value"].ToInt()))
				{
					SceneControl.ShowAlert("txt_system_alert_star", "txt_system_ok", null, null);
					return;
				}
				
				m_set_log += string.Format("Use Star{0}", Memory.Instance.User_Star);
				
				Memory.Instance.User_Star -= buy_item_data["coast_value"].ToInt();
				
				m_set_log += string.Format(">{0}(-{1})", Memory.Instance.User_Star, buy_item_data["coast_value"]);
				
				// 성공
				Complete_ItemBuy();
				break;
		}
	}
	
	// IAP Callback
	public void Complete_IAP(Prime31.GooglePurchase purchase)
	{
		// The purchase is kept because the star branch of Complete_ItemBuy logs its orderId.
		m_purchase = purchase;
		Debug.Log("Complete_IAP " + m_purchase);
		// 1차_구글 결제 서버 전송
		string API_GooglePlay_URL = string.Format("{0}/ajax_PurchaseGooglePlayStore.aspx", Memory.Instance.Server_URL);
		
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		
		parameter.Add("game_key", "2");
		parameter.Add("market_iap_id", m_purchase.productId);
		parameter.Add("reward_item_type", buy_item_data["server_type"]);
		parameter.Add("reward_item_id", buy_item_data["server_id"]);
		parameter.Add("reward_item_count", buy_item_data["server_count"]);
		parameter.Add("user_id", Memory.Instance.User_PID);
		parameter.Add("order_id", m_purchase.orderId);
		parameter.Add("receipt_token", m_purchase.purchaseToken);
		parameter.Add("request_key", buy_item_data["get_type"]);
		
		// The reward fields come from buy_item_data, so it must still hold the item this purchase
		// was started for. The reply goes to OnCompletePurchaseServer, and a connection failure
		// goes to FailConnect.
		HttpManager.m_HttpRequester_ForStructure.Request_For_Structured<PurchaseGooglePlayStoreResponse>(API_GooglePlay_URL, parameter, OnCompletePurchaseServer, FailConnect);
	}
	
	// 구글 결제 서버 전송 완료
	void OnCompletePurchaseServer(PurchaseGooglePlayStoreResponse result)
	{
		// Result 0 means success. Result 105 goes to FailConnect's generic message, and any other
		// code is shown inside the purchase error text.
		if (result.result == 0)
		{
			// Kept for ReceiptConsumeServer, which sends its receipt_index and consume_key. It
			// must be set before any consume path runs.
			m_set_result = result;
			
			// Maps the item's adbrix_key to an achievement. Keys not listed unlock nothing.
			switch (buy_item_data["adbrix_key"])
			{
				case "buy_star_1":
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BUY_STAR_1", true);
				break;
				case "buy_star_2":
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BUY_STAR_2", true);
				break;
				case "buy_star_3":
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BUY_STAR_3", true);
				break;
				case "buy_star_4":
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BUY_STAR_4", true);
				break;
				case "buy_star_5":
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BUY_STAR_5", true);
				break;
				case "buy_banner":
				PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BUY_BANNER", true);
				break;
			}
			
			// The reward is credited before any consume step.
			Complete_ItemBuy();
			Debug.Log("OnCompletePurchaseServer : Buy item => " + buy_item_data["adbrix_key"]);

			// For items that are not "system", the plugin purchase is consumed unless DoNotConsume
			// is set, and Save_UserData has already sent the server receipt consume. System items
			// skip the plugin consume and go straight to the server consume.
			if (buy_item_data["get_type"] != "system")
            {
                if(Memory.Instance.DoNotConsume == false)
                {
                	Debug.Log("OnCompletePurchaseServer : Send Consume to iap");
                    m_iap.ConsumeProduct(buy_item_data["coast_value"]);
                }
            }
            else
            {
				ReceiptConsumeServer();
            }
		}
		else if (result.result == 105)
		{
			FailConnect(result.result, "Fail PurchaseServer!");
		}
		else
		{
			ShowBlock(false);
			string m_set_alert = string.Format(MainSystem.Load_StringFromTextDB("txt_purchase_error"), result.result);
			SceneControl.ShowMsg(m_set_alert, MainSystem.Load_StringFromTextDB("txt_system_ok"));
		}
	}
	
	
	
	public void Complete_ItemBuy()
	{
		// Reports the purchase under its adbrix_key for every payment type, including coin and
		// star purchases.
		IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy(buy_item_data["adbrix_key"]);

		// get_type picks the balance to credit with get_value. For example, an AP bonus of 3 with
		// get_value 5 appends " | Buy AP3>8(+5)".
		switch (buy_item_data["get_type"])
		{
			case "ap":
				m_set_log += string.Format(" | Buy AP{0}", Memory.Instance.User_AP_Bonus);

				Memory.Instance.User_AP_Bonus += buy_item_data["get_value"].ToInt();

				m_set_log += string.Format(">{0}(+{1})", Memory.Instance.User_AP_Bonus, buy_item_data["get_value"]);
				break;				
			case "coin":
				m_set_log += string.Format(" | Buy Coin{0}", Memory.Instance.User_Money);

				Memory.Instance.User_Money += buy_item_data["get_value"].ToInt();

				m_set_log += string.Format(">{0}(+{1})", Memory.Instance.User_Money, buy_item_data["get_value"]);
				break;
			case "star":
				m_set_log += string.Format(" | Buy Star{0}", Memory.Instance.User_Star);

				Memory.Instance.User_Star += buy_item_data["get_value"].ToInt();
				
				// This line reads m_purchase.orderId, which is only set by Complete_IAP.
				m_set_log += string.Format(">{0}(+{1})[{2}]", Memory.Instance.User_Star, buy_item_data["get_value"], m_purchase.orderId);
				break;
			case "system":
				// For the "ads" system item, the banner flag is set, saved locally as an encrypted
				// key and value, and the log is replaced entirely.
				if (buy_item_data["get_value"] == "ads")
				{
					Memory.Instance.IAP_Banner = true;
					// 로컬 데이터 파일 저장
					Save.SaveString( new SimpleAES().Encrypt("IAP_DELETE_ADS"), new SimpleAES().Encrypt(Memory.Instance.IAP_Banner.ToString()));
					m_set_log = "Buy Banner Delete";
				}
				break;
		}

		Debug.Log("Complete_ItemBuy : Buy item => " + buy_item_data["get_type"]);
		MainSystem.GameLog(m_set_log);
		
		Save_UserData();
	}
	
	/// <summary>
	/// Saves the user data, refreshes both balance displays and hides the block panel, so a waiting
	/// iap flow ends here.
	/// </summary>
	void Save_UserData()
	{
		script_system_Sound.PlaySE_ID(2);
		SceneControl.ShowAlert("txt_store_buy_complete", "txt_system_ok", null, null);
		MainSystem.Save_UserDataToLocal();
		
		UpdateMenu_UserInfo();
		script_obj_Menu_Top.ViewMenuTop_Info();
		
		ShowBlock(false);
		Debug.Log("Save_UserData : Buy item => " + buy_item_data["get_type"]);
		// Non-system iap items get their server receipt consume here. System items get it from
		// OnCompletePurchaseServer instead.
		if (buy_item_data["coast_type"] == "iap" && buy_item_data["get_type"] != "system")
			ReceiptConsumeServer();
	}
	
	// 영수증 소모 처리
	public void ReceiptConsumeServer()
	{
		Debug.Log("ReceiptConsumeServer");
		string API_ReceiptConsume_URL = string.Format("{0}/ajax_ReceiptConsume.aspx", Memory.Instance.Server_URL);
		
		Dictionary<string, string> parameter = new Dictionary<string, string>();
		
		parameter.Add("game_key", "2");
		// Uses the reply of the last successful purchase server call.
		parameter.Add("receipt_index", m_set_result.receipt_index.ToString());
		parameter.Add("consume_key", m_set_result.consume_key.ToString());
		
		// Both success and failure end in FinishConnect_Consume, which only hides the block panel.
		HttpManager.m_HttpRequester_ForStructure.Request_For_Structured<ReceiptConsume>(API_ReceiptConsume_URL, parameter, OnCompletePurchaseConsume, FinishConnect_Consume);
	}
	
	// 영수증 소모 처리 완료
	void OnCompletePurchaseConsume(ReceiptConsume result)
	{
		Debug.Log("OnCompletePurchaseConsume");
		FinishConnect_Consume(result.result, "Finish Consume!");
	}
	
	// 구매 취소
	void BuyItem_Cancel()
	{
		set_item_index = null;
	}

	// 연결 실패
	void FailConnect(int a_result, string a_msg)
	{
		Debug.Log(a_result + " : " + a_msg);
		ShowBlock(false);
		
		// The alert always says the server did not respond, whatever a_result holds.
		string m_set_alert = string.Format(MainSystem.Load_StringFromTextDB("txt_purchase_error"), "Server not response");
		
		SceneControl.ShowMsg(m_set_alert, MainSystem.Load_StringFromTextDB("txt_system_ok"));
	}
	
	// 구글 결제 실패
	public void Failed_IAP()
	{
		// Called when the purchase plugin reports a failure. It hides the block panel and drops
		// the chosen item.
		ShowBlock(false);
		BuyItem_Cancel();
	}
	
	void FinishConnect_Consume(int a_result, string a_msg)
	{
		ShowBlock(false);
	}

	void Update()
	{
	// Click Esc
		if (!m_Connect_Panel.activeSelf && Input.GetKeyDown(KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[0] && !Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2])
		{
			CloseWindow();
		}
		
		// AD쿨타임 갱신
		if (!m_start_cooltime)
		{
			m_lbl_Cooltime_AD.text = MainSystem.Load_StringFromTextDB("txt_store_ad_btn");
		}
		else
		{
			// Once the cooldown has passed, the flag is cleared, and the next frame shows the
			// button text.
			if (ServerTime.TimeStamp > m_load_ad_time + m_AdCooltime)
			{
				m_start_cooltime = false;
			}
			else
			{
				double set_remain_time = m_load_ad_time + m_AdCooltime - ServerTime.TimeStamp;
				
				// Remaining seconds are shown as hh:mm:ss. For example, 3725 gives 1, 62 % 60 = 2
				// and 5, so the label reads "01:02:05".
				m_lbl_Cooltime_AD.text = string.Format("{0:D2}:{1:D2}:{2:D2}", Mathf.FloorToInt((float)set_remain_time / 60 / 60), Mathf.FloorToInt((float)set_remain_time / 60 % 60), Mathf.FloorToInt((float)set_remain_time % 60));
			}
		}
	}

	public void ShowBlock(bool a_show)
	{
		m_Connect_Panel.SetActive(a_show);
	}
	
	public void OnClick_AD()
	{
		// 유니티 동영상 광고 재생
		if (m_start_cooltime)
		{
			SceneControl.ShowAlert("txt_store_ad_not_ready", "txt_system_ok", null, null);
			return;
		}
		
		// Random.Range with ints excludes the upper bound, so any index from 0 to Count-1 can be
		// picked. A provider name not listed below plays no ad.
		int set_index = Random.Range(0, Memory.Instance.VideoAds.Count);
		string set_VideoAD = Memory.Instance.VideoAds[set_index];
		
		if (set_VideoAD == "chartboost")
		{
			// Only the chartboost path raises the block panel.
			ShowBlock(true);
			m_chartboost.ShowRewardAds();
		}
		else if (set_VideoAD == "adcolony")
		{
			bool adcolony_shown = AdColonyManager.GetInstance.ShowAdColony(0);
			
			if (!adcolony_shown)
			{
				SceneControl.ShowAlert("txt_store_ad_not_ready", "txt_system_ok", null, null);
				return;
			}
		}
		else if (set_VideoAD == "unityads")
		{
			if (!UnityAdsHelper.isReady("rewardedVideoZone"))
			{
				SceneControl.ShowAlert("txt_store_ad_not_ready", "txt_system_ok", null, null);
				return;
			}
			
			if (m_start_cooltime)
			{
				SceneControl.ShowAlert("txt_store_ad_not_ready", "txt_system_ok", null, null);
				return;
			}
			
			// unity ad 사운드 뮤트에 영향이 없도록 활성화
			UnityAdsHelper.ShowAd("rewardedVideoZone", true);
		}
		
		// The background music is paused whenever the method gets this far. Complete_VideoAD
		// resumes it.
		script_system_Sound.Pause_Main_BGM();
	}
	
	public void Complete_VideoAD(bool a_skip)
	{
		// The cooldown starts and is saved even for a skipped video. Only an unskipped one grants
		// the reward.
		m_load_ad_time = ServerTime.TimeStamp;
		MainSystem.Save_CoolTime("AD_TIME_STORE", m_load_ad_time);
		
		if (!a_skip)
		{
			script_system_Sound.PlaySE_ID(2);
			string set_get_type = MainSystem.Load_SettingDB("setting_unityad_reward_type_store");
			int set_get_value = MainSystem.Load_SettingDB("setting_unityad_reward_value_store").ToInt();
			
			switch (set_get_type)
			{
				case "ap":
					Memory.Instance.User_AP_Bonus += set_get_value;
					break;
				case "coin":
					Memory.Instance.User_Money += set_get_value;
					break;
				case "star":
					Memory.Instance.User_Star += set_get_value;
					break;
			}
			
			// The alert text id is built from the reward type, for example txt_system_get_coin.
			SceneControl.ShowAlert(string.Format("txt_system_get_{0}", set_get_type), "txt_system_ok", null, null);
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.buy("UnityAds_Store");
			PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_WATCH_AD", 1);
			
			MainSystem.Save_UserDataToLocal();
			
			UpdateMenu_UserInfo();
			script_obj_Menu_Top.ViewMenuTop_Info();
		}
		script_system_Sound.Resume_Main_BGM();
	}
   /// <summary>
   /// Runs 0.1 seconds after UpdateItemList. In English, it resizes the count label of every slot,
   /// including hidden ones.
   /// </summary>
   void Font_Resize()
   {
      if(Memory.Instance.Device_Language == "Eng")
      {
         for (int i = 0; i < m_obj_ItemList.transform.childCount; i++)
	      {
            Debug.Log(m_obj_ItemList.transform.GetChild(i).name);
		      SceneControl.LabelFont_Resize(m_obj_ItemList.transform.GetChild(i).FindChild("Label_Count").GetComponent<UILabel>(), 20);
	      }
      }
   }
}
