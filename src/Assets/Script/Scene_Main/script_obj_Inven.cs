/*
 * Material and item inventory window. ShowInvenPanel docks it under UI Root and opens the "mate"
 * category. Update_Inven_List fetches the items for a category and refreshes the bag-upgrade
 * button. It then fills a fixed pool of grid slots, naming each filled slot "type=id" so
 * Show_Item_Info can split the name back into a lookup. Bag purchases cache the price for the
 * confirm callback, the same way the equipment screen does.
 */
using UnityEngine;
using OwlCodeExtensions;
using System;
using System.Collections.Generic;

public class script_obj_Inven : MonoBehaviour {
	public GameObject m_Panel ;
	public UIGrid m_grid ;
	public UIScrollView m_ScrollView ;
	public UIScrollBar m_ScrollBar ;

	public Transform m_obj_BagSize;
	public UILabel m_txt_bag_size;
	public GameObject m_btn_add_bag ;
	public UILabel m_lbl_add_bag ;

	public string m_set_categori_menu; 
	int m_Add_Bag_Price ;


	/// <summary>
	/// The items currently shown, one dictionary per entry with type, id and count.
	/// </summary>
	List<Dictionary<string,string>> m_gen_List = new List<Dictionary<string, string>>();

	#region System_Function
	//Show Window
	public void ShowInvenPanel(){
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);
		Update_Inven_List("mate");
	}
	//카테고리 버튼
	public void OnClick_Categori_Btn(string a_name){
		script_system_Sound.PlaySE_ID(0);
		Update_Inven_List(a_name);
	}

	// Update ListView
	public void Update_Inven_List(string a_set_type=null){
		script_system_Sound.PlaySE_ID(3);
		m_set_categori_menu = a_set_type ;

		m_gen_List = MainSystem.Get_InvenDataToList(m_set_categori_menu, null);
		// String comparison of max level and user level. At max, the upgrade button hides.
		if(MainSystem.Load_SettingDB("setting_bag_size_max") == MainSystem.Load_UserBag_Lv() ){
			m_btn_add_bag.SetActive(false);
		}else{
			m_btn_add_bag.SetActive(true);
			// Example: user bag level "1" reads setting_bag_size_lv2. If that is 30 and
			// User_Bag_Max is 20, the button shows 10.
			int next_bagsize = MainSystem.Load_SettingDB("setting_bag_size_lv"+(MainSystem.Load_UserBag_Lv().ToInt()+1)).ToInt();
			int bagsize_distance = next_bagsize - Memory.Instance.User_Bag_Max;
			m_lbl_add_bag.text = string.Format(
				MainSystem.Load_StringFromTextDB("txt_inven_btn_sizeup"),
				bagsize_distance
				);
		}
		int SlotSize = 0 ;
		// "mate" shows every bag slot up to User_Bag_Max plus the counter. Other categories hide
		// the counter by scaling it to zero.
		if(m_set_categori_menu == "mate"){
		
			m_txt_bag_size.text = string.Format(MainSystem.Load_StringFromTextDB("txt_inven_bag_size"),MainSystem.Get_InvenSlotCount(), Memory.Instance.User_Bag_Max);
			m_obj_BagSize.localScale = new Vector3(1,1,1);
			SlotSize = Memory.Instance.User_Bag_Max ;
		}else{
			m_obj_BagSize.localScale = new Vector3(0,0,0);
			// At least 18 slots: 10 items show 18 slots with 8 empty, and 25 items show 25. The
			// grid child count still caps this.
			SlotSize = 18 ;
			if(m_gen_List.Count > SlotSize){
				SlotSize = m_gen_List.Count;
			}
		}

		for(int i=0 ; i < m_grid.transform.childCount ;i++){
			GameObject curObj = m_grid.transform.GetChild(i).gameObject;
			if(i < SlotSize){
				curObj.SetActive(true);
				if(i < m_gen_List.Count ){
					// Show_Item_Info splits this name on '=' to rebuild the item lookup.
					curObj.name = m_gen_List[i]["type"] + "="+ m_gen_List[i]["id"];
					Dictionary<string,string> temp_DB = MainSystem.Load_ItemDB(m_gen_List[i]["type"],m_gen_List[i]["id"]);				
					
					// gita_all uses the icon name stored in the item DB. Other categories build it
					// through Load_IconSprite.
					if(m_set_categori_menu == "gita_all"){
						curObj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = temp_DB["icon"] ; 
					}else{
						curObj.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(m_gen_List[i]["type"], temp_DB["type"], "1") ;
					}
					curObj.transform.FindChild("Type").GetComponent<UILabel>().text = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}",temp_DB["type"]  )) ;
					curObj.transform.FindChild("Class").GetComponent<UILabel>().text =  string.Format("[{0}]",MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}",temp_DB["class"] ))  ) ;
					curObj.transform.FindChild("Name").GetComponent<UILabel>().text = temp_DB["name"] ;
					curObj.transform.FindChild("Count").GetComponent<UILabel>().text =  string.Format("x{0}", m_gen_List[i]["count"]  )  ; 
					curObj.transform.FindChild("Slot_Empty").gameObject.SetActive(false);
				}else{
					// Show_Item_Info ignores slots named "empty".
					curObj.name = "empty";
					curObj.transform.FindChild("Slot_Empty").gameObject.SetActive(true);
				}
			}else{
				curObj.SetActive(false);
			}

		}
		m_grid.Reposition();
		m_ScrollView.UpdateScrollbars();
		m_ScrollView.ResetPosition();
	}





	//창 숨기기
	public void CloseWindow(){
		script_system_Sound.PlaySE_ID(0);
		Destroy(this.gameObject);
	}
	#endregion
	
	#region Ui_Control
	public void Show_Item_Info(string a_item){
		if(a_item == "empty"){return;}
		script_system_Sound.PlaySE_ID(0);
		string[] temp_Key_array = a_item.Split('=');
		SceneControl.ShowItemInfo(
			temp_Key_array[0],
			MainSystem.Load_ItemDB(temp_Key_array[0], temp_Key_array[1] )
			);
	}
	
	#endregion


	public void OnClick_AddBagSize(){
		// The price is keyed by the current bag level, before the increment.
		m_Add_Bag_Price = MainSystem.Load_SettingDB("setting_bag_price_lv"+MainSystem.Load_UserBag_Lv()).ToInt();

		SceneControl.ShowConfirmCoast(
			"txt_system_buy_item",
			"txt_system_ok",
			"txt_system_cancel",
			this.gameObject,
			"Confirm_AddBagSize",
			"Cancel_Confirm",
			"star",
			m_Add_Bag_Price.ToString());
	}

	public void Cancel_Confirm(){

	}
	public void Confirm_AddBagSize(){
		// The guard on the cached price leaves stars and level unchanged when the player cannot
		// pay.
		if(! MainSystem.CheckStar(m_Add_Bag_Price) ){
						SceneControl.ShowAlert(
				"txt_system_alert_star",
				"txt_system_ok"
			);
			return ;
		}
		Memory.Instance.User_Star -= m_Add_Bag_Price;
		MainSystem.Save_UserDataToLocal();
		
		MainSystem.Save_UserBag_Lv((MainSystem.Load_UserBag_Lv().ToInt()+1).ToString());
		script_system_Sound.PlaySE_ID(2);
		script_obj_Menu_Top.ViewMenuTop_Info();
		SceneControl.ShowAlert(
			"txt_inven_bag_LvUp",
			"txt_system_ok"
			); 
		// Redrawing the same category refreshes the counter and the upgrade button for the new
		// level.
		Update_Inven_List(m_set_categori_menu);
	}

}
