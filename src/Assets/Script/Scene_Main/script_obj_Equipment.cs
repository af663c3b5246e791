/*
 * Drives the equipment screen: four equipped slots (main and sub weapon, head, body) plus an
 * inventory list filtered to one category. Equipping or unequipping writes the save key into a
 * Memory.Instance field, saves user data and inventory locally, then redraws both. m_set_inventype
 * and m_set_invencategori remember the current tab, so every refresh redraws the same list. A
 * first-time tutorial chain equips the first listed item through callbacks named as strings. Bag
 * upgrades cache the price in a field that the confirm callback later reads.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using OwlCodeExtensions;

public class script_obj_Equipment : MonoBehaviour {

	public UIGrid m_obj_item_list;
	public UIScrollView m_obj_scrollview;
	
	public GameObject m_obj_weapon_main;
	public GameObject m_obj_weapon_sub;
	public GameObject m_obj_equip_body;
	public GameObject m_obj_equip_head;
	public string m_set_inventype;
	public string m_set_invencategori;

	public GameObject m_btn_add_bag ;
	public UILabel m_lbl_bag_btn ;
	public UILabel m_txt_bag_size;
	private script_obj_Menu_Camp m_obj_Menu_Camp ;
	/// <summary>
	/// Star price of the next bag level. It is set by OnClick_AddBagSize and read by
	/// Confirm_AddBagSize after the dialog answers.
	/// </summary>
	int m_Add_Bag_Price ;

	#region System_Function
	//창 보여주기_애니메이션 (공통)
	public void ShowWindow () {

		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);

		script_system_Sound.PlaySE_ID(3);

		// This must be found before Update_Equipment, which calls ViewCampMenu_Info on it.
		m_obj_Menu_Camp = GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>();
		Update_Equipment();
		// Filling the list before CheckTutorial sets m_get_tuto_btn, which Complete_Tuto later
		// equips.
		Update_InvenList("weapon","main");

		CheckTutorial();	
		// Resizes the label in each of the first four children of Group_Inven to 20.
		SceneControl.LabelFont_Resize(transform.FindChild("Group_Inven").GetChild(0).GetComponentInChildren<UILabel>()	,20);
		SceneControl.LabelFont_Resize(transform.FindChild("Group_Inven").GetChild(1).GetComponentInChildren<UILabel>()	,20);
		SceneControl.LabelFont_Resize(transform.FindChild("Group_Inven").GetChild(2).GetComponentInChildren<UILabel>()	,20);
		SceneControl.LabelFont_Resize(transform.FindChild("Group_Inven").GetChild(3).GetComponentInChildren<UILabel>()	,20);
	}


	//튜토리얼 =========================
	private void CheckTutorial(){
		Debug.Log("CheckTutorial"+Load.LoadBool("TUTORIAL_tuto_2"));
		// The tutorial runs while the tuto_2 key is false. ShowTuto is given this object and
		// "Complete_Tuto" as its callback.
		if(Load.LoadBool("TUTORIAL_tuto_2") == false){
			SceneControl.ShowTuto(1, this.gameObject, "Complete_Tuto");
			Save.SaveBool("TUTORIAL_tuto_1",true);
		}
	}

	/// <summary>
	/// Holds the name of the first visible inventory slot, which Show_ItemInvenSlot sets to that
	/// item's save key. It stays null if no item was ever listed.
	/// </summary>
	private string m_get_tuto_btn ;
	private void Complete_Tuto(){
		// Equips the first listed item through the normal click path, then moves on to the NPC
		// talk and the closing tutorial step.
		OnClick_Equip(m_get_tuto_btn);
		Save.SaveBool("TUTORIAL_tuto_2",true);	
		SceneControl.ShowNpcTalk("tuto_2", this.gameObject, "ShowTutorialClose" );
	}
	private void ShowTutorialClose(){
		SceneControl.ShowTuto(2, this.gameObject, "CloseWindow_Tutorial" );
	}
	public void CloseWindow_Tutorial(){
		// Lets the camp scene continue its own tutorial before this window is destroyed.
		GameObject.Find("Scene_Camp").GetComponent<script_scene_Camp>().CheckTutorialEquip();
		CloseWindow();
	}

	//장비 상태 갱신 =========================
	public void Update_Equipment(){
		// Player stats are recalculated first, so the camp menu and slots show values that include
		// the current equipment.
		MainSystem.Calc_UserStatus();
		m_obj_Menu_Camp.ViewCampMenu_Info();		
		Show_EquipSlotState("weapon", Memory.Instance.User_Equip_Main, m_obj_weapon_main);
		Show_EquipSlotState("weapon", Memory.Instance.User_Equip_Sub, m_obj_weapon_sub);
		Show_EquipSlotState("cloth", Memory.Instance.User_Equip_Head, m_obj_equip_head);
		Show_EquipSlotState("cloth", Memory.Instance.User_Equip_Body, m_obj_equip_body);	
	}
	


	//창 숨기기
	public void CloseWindow(){
		script_system_Sound.PlaySE_ID(0);
		Destroy(this.gameObject);
		// Destroy takes effect at the end of the frame, so the camp panel is refreshed right away,
		// but only if it exists.
		if(GameObject.Find("Panel_MainCamp")){
			GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();
		}
	}

	public void OnClick_CloseList(){
		script_system_Sound.PlaySE_ID(0);
	}

	public void OnClick_Equip(string a_name){
		script_system_Sound.PlaySE_ID(0);
		// Receives the item's save key, the same key Load_EquipItemDB gets in Show_ItemInvenSlot.
		Select_EquipItem(MainSystem.Load_EquipItemDB(a_name));
	}
	public void OnClick_Sell(string a_name){
		script_system_Sound.PlaySE_ID(0);
		SceneControl.ShowEquipItemInfo(a_name);
	}

	public void OnClick_ChangeInvenCategori(string a_name){
		script_system_Sound.PlaySE_ID(0);	
		// An unknown category name leaves the list as it is, though the click sound still plays.
		switch(a_name){
			case "c1":
			Update_InvenList("weapon","main");
			break;
			case "c2":
			Update_InvenList("weapon","sub");
			break;
			case "c3":
			Update_InvenList("cloth","head");
			break;
			case "c4":
			Update_InvenList("cloth","body");
			break;			
		}
	} 


	//장비 장착 해제 =========================
	public void OnClick_UnEquip_MainWeapon(){
		script_system_Sound.PlaySE_ID(0);
		// "100" is one of the two values Show_EquipSlotState draws as an empty slot.
		Memory.Instance.User_Equip_Main = "100" ;
		SaveEquipData();
	}
	public void OnClick_UnEquip_SubWeapon(){
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.User_Equip_Sub = "100" ;
		SaveEquipData();
	}
	public void OnClick_UnEquip_BodyHead(){
		script_system_Sound.PlaySE_ID(0);
		// Despite the BodyHead name, this clears the head slot.
		Memory.Instance.User_Equip_Head = "100" ;
		SaveEquipData();
	}
	public void OnClick_UnEquip_BodyCloth(){
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.User_Equip_Body = "100" ;
		SaveEquipData();
	}
	private void SaveEquipData(){
		MainSystem.Save_UserDataToLocal();	
		MainSystem.Save_UserInvenToLocal();
		Update_Equipment();
		// Redrawing the current list updates each slot's Btn_Equip and AlreadyEquip state after
		// the change.
		Update_InvenList(m_set_inventype,m_set_invencategori);

		SceneControl.ShowAlert(
			"txt_equipment_unequiped",
			"txt_system_ok"
		);
	}


	#endregion
	
	#region System_Functions

	private void Select_EquipItem(Dictionary<string,string> a_item_data ){

		// The item's class must not exceed the player's. Example: item class "3" with User_Class 2
		// is refused, while class 2 is accepted.
		if(a_item_data["class"].ToInt()>Memory.Instance.User_Class){
			SceneControl.ShowAlert(
				"txt_equipment_equip_fail_class",
				"txt_system_ok"
			);	
			return;
		}
		// A type other than these four changes no field, yet the achievement, save and refresh
		// below still run.
		switch (a_item_data["type"]) {
			case "main" :
				Memory.Instance.User_Equip_Main = a_item_data["save_key"]; 
				break;
			case "sub" :
				Memory.Instance.User_Equip_Sub = a_item_data["save_key"]; 
				break;
			case "body" :
				Memory.Instance.User_Equip_Body = a_item_data["save_key"]; 
				break;
			case "head" :
				Memory.Instance.User_Equip_Head = a_item_data["save_key"]; 
				break;
		}
		PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID_EQUIP",true);
		MainSystem.Save_UserDataToLocal();	
		MainSystem.Save_UserInvenToLocal();
		Update_Equipment();
		Update_InvenList(m_set_inventype,m_set_invencategori);
	}

	#endregion

	#region Ui_Control

	//장비 상테 정보 업데이트 =====================================================
	private void Show_EquipSlotState(string a_cate, string a_item_key, GameObject a_slot){
		
		GameObject obj_none_equip = a_slot.transform.FindChild("NoneEquip").gameObject;
		// For "0" or "100" only the NoneEquip marker is shown, and the other labels keep their old
		// text.
		if(a_item_key == "0" || a_item_key == "100" ){
			obj_none_equip.SetActive(true);
		}else{
			obj_none_equip.SetActive(false);
			UIGrid stateGrid = a_slot.transform.FindChild("State").GetComponent<UIGrid>();
			UILabel lbl_atk = stateGrid.transform.FindChild("lbl_atk").GetComponent<UILabel>();
			UILabel lbl_def = stateGrid.transform.FindChild("lbl_def").GetComponent<UILabel>();
			UILabel lbl_opt1 = stateGrid.transform.FindChild("lbl_opt1").GetComponent<UILabel>();
			UILabel lbl_opt2 = stateGrid.transform.FindChild("lbl_opt2").GetComponent<UILabel>();
			UILabel lbl_class = a_slot.transform.FindChild("Class").GetComponent<UILabel>();
			UILabel lbl_Name = a_slot.transform.FindChild("Name").GetComponent<UILabel>();
			UISprite Img_icon = a_slot.transform.FindChild("Icon").GetComponent<UISprite>();

			Dictionary<string,string> equip_DB =  MainSystem.Load_EquipItemDB( a_item_key );
			lbl_class.text = string.Format("[{0}]",MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}",equip_DB["class"])));
			lbl_Name.text = equip_DB["name"]  ;
			// The caller's category (weapon or cloth) and the item's own type together choose the
			// sprite.
			Img_icon.spriteName = MainSystem.Load_ImageItemSprite(a_cate,equip_DB["type"],equip_DB["img"] );

			MainSystem.ShowEquipItemOptions( lbl_atk, lbl_def, lbl_opt1, lbl_opt2, equip_DB);
			// Asks the grid to lay out again after option labels change.
			stateGrid.repositionNow = true ;
		}
	}
	//인벤 업데이트 =====================================================
	public void Update_InvenList(string a_type, string a_cate){
		// Stored first so equip, unequip and bag purchases can redraw this same tab.
		m_set_inventype = a_type ; 
		m_set_invencategori =a_cate ;


		m_txt_bag_size.text = string.Format(
			MainSystem.Load_StringFromTextDB("txt_equipment_bag_size"), 
			Memory.Instance.User_InvenEquipment.Count, 
			Memory.Instance.User_BagEquip_Max
			);


		// The two values are compared as strings, and the upgrade button hides once the user's
		// level equals the max setting.
		if(MainSystem.Load_SettingDB("setting_bag_equip_size_max") == MainSystem.Load_UserBagEquip_Lv() ){
			m_btn_add_bag.SetActive(false);
		}else{
			m_btn_add_bag.SetActive(true);
			int next_bagsize = MainSystem.Load_SettingDB(
				string.Format("setting_bag_equip_size_lv{0}",
				              (MainSystem.Load_UserBagEquip_Lv().ToInt()+1).ToString()
				              )
				).ToInt();
			// Example: at level "2" the key is setting_bag_equip_size_lv3. If that setting is 40
			// and the current max is 30, the button shows 10.
			int bagsize_distance = next_bagsize - Memory.Instance.User_BagEquip_Max;
			m_lbl_bag_btn.text = string.Format(
				MainSystem.Load_StringFromTextDB("txt_inven_btn_sizeup"), bagsize_distance);
		}
		List<Dictionary<string,string>> equipInvenList = MainSystem.Get_InvenEquipDataToList(a_type,a_cate);

		// Slots come from a fixed pool of grid children. Entries beyond the child count are not
		// shown, and extra children are hidden.
		for(int i=0 ; i< m_obj_item_list.transform.childCount ;i++){
			
			GameObject curSlot = m_obj_item_list.transform.GetChild(i).gameObject ;
			
			if(i < equipInvenList.Count){
				Show_ItemInvenSlot(
					equipInvenList[i]["save_key"],equipInvenList[i]["type"],
					equipInvenList[i]["id"],equipInvenList[i]["count"],
					curSlot
					);
				curSlot.SetActive(true);

				if(i == 0){
					m_get_tuto_btn = curSlot.name ;
				}
			}else{
				curSlot.SetActive(false);
			}
		}
		// Relayout and scroll reset follow the activation changes so hidden slots leave no gaps.
		m_obj_item_list.Reposition();
		m_obj_scrollview.ResetPosition();
	}

	void Show_ItemInvenSlot(string a_save_key, string a_cate, string a_item_id, string a_item_count, GameObject a_slot){

		// Renaming the slot to the save key lets the tutorial and click handlers identify the
		// item.
		a_slot.name = a_save_key;
		
		UIGrid stateGrid = a_slot.transform.FindChild("State").GetComponent<UIGrid>();
		UILabel lbl_atk = stateGrid.transform.FindChild("lbl_atk").GetComponent<UILabel>();
		UILabel lbl_def = stateGrid.transform.FindChild("lbl_def").GetComponent<UILabel>();
		UILabel lbl_opt1 = stateGrid.transform.FindChild("lbl_opt1").GetComponent<UILabel>();
		UILabel lbl_opt2 = stateGrid.transform.FindChild("lbl_opt2").GetComponent<UILabel>();
		
		UILabel lbl_class = a_slot.transform.FindChild("Class").GetComponent<UILabel>();
		UILabel lbl_Name = a_slot.transform.FindChild("Name").GetComponent<UILabel>();
		UILabel lbl_Count = a_slot.transform.FindChild("Count").GetComponent<UILabel>();
		UISprite Img_icon = a_slot.transform.FindChild("Icon").GetComponent<UISprite>();
		
		Dictionary<string,string> equip_DB =  MainSystem.Load_EquipItemDB( a_save_key );
		lbl_class.text = string.Format("[{0}]",MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}",equip_DB["class"])));

		lbl_Name.text = equip_DB["name"]  ;

		lbl_Count.text = string.Format("x{0}", a_item_count);
		Img_icon.spriteName = MainSystem.Load_ImageItemSprite(a_cate,equip_DB["type"],equip_DB["img"] );


		MainSystem.ShowEquipItemOptions( lbl_atk, lbl_def, lbl_opt1, lbl_opt2, equip_DB);
		stateGrid.repositionNow = true ;

		bool checkEquip = MainSystem.Check_ItemEquip(a_save_key);

		// The two objects are toggled in opposite states, so exactly one of Btn_Equip and
		// AlreadyEquip is shown.
		a_slot.transform.FindChild("Btn_Equip").gameObject.SetActive( !checkEquip );
		a_slot.transform.FindChild("AlreadyEquip").gameObject.SetActive( checkEquip );
		
	}
	#endregion






	
	/// <summary>
	/// 장비 정리 =====================================================
	/// </summary>
	public void OnClick_AddBagSize(){
		// The price is keyed by the current level, not the next one. Example: level "2" reads
		// setting_bag_equip_price_lv2.
		m_Add_Bag_Price = MainSystem.Load_SettingDB("setting_bag_equip_price_lv"+MainSystem.Load_UserBagEquip_Lv()).ToInt();

		SceneControl.ShowConfirmCoast(
			"txt_system_buy_item",
			"txt_system_ok",
			"txt_system_cancel",
			this.gameObject,
			"Confirm_AddBagSize",
			"Cancel_Confirm",
			"star",	m_Add_Bag_Price.ToString());
	
	}
	/// <summary>
	/// Cancel callback for the confirm dialog. Nothing was deducted yet, so there is nothing to
	/// undo.
	/// </summary>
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

		// The level rises by one after the stars are taken, and the list redraw below updates the
		// button and label for it.
		MainSystem.Save_UserBagEquip_Lv((MainSystem.Load_UserBagEquip_Lv().ToInt()+1).ToString());
		script_system_Sound.PlaySE_ID(2);
		script_obj_Menu_Top.ViewMenuTop_Info();
		SceneControl.ShowAlert(
			"txt_equipment_bag_size_up",
			"txt_system_ok"
		);
		Update_InvenList(m_set_inventype,m_set_invencategori);
	}

}
