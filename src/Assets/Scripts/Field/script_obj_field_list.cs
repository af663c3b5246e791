/*
 * Drives the area and map selection window. ShowWindow parents it under the UI root, fills the
 * area grid from "db_field_list" rows and scrolls to the area index kept in
 * Memory.Instance.FieldList_index. Every area change, whether by drag, button or restore, ends in
 * UpdateMapList, which sends that area's images to the shared script_obj_field_bg and fills the
 * map grid from "db_field" rows. A map slot whose field item is owned is named by its id and opens
 * script_obj_field_slot on click; other slots are named "-" and only show an alert.
 */
using UnityEngine;
using OwlCodeExtensions;
using System.Collections.Generic;

public class script_obj_field_list : MonoBehaviour {
	#region Value - game object

	public UIGrid m_obj_area_grid;
	public UIScrollView m_panel_scroll_area;
	public SpringPanel m_area_spring_panel;
	public UIGrid m_obj_map_grid;
	public UILabel m_map_name;
	public script_obj_field_slot m_Field_Info;
	#endregion
	
	#region Value - internal

	/// <summary>
	/// Looked up in ShowWindow, so UpdateMapList and CloseWindow depend on ShowWindow having run
	/// first.
	/// </summary>
	private script_obj_field_bg m_Field_BG;
	/// <summary>
	/// Area rows keyed 0 to n-1; the area index doubles as the key, so area "3" reads
	/// m_gen_AreaList[3].
	/// </summary>
	Dictionary<int, Dictionary<string, string>> m_gen_AreaList = new Dictionary<int, Dictionary<string, string>>();
	/// <summary>
	/// Reused by CheckMapClear and UpdateMapList, so it holds whichever area was queried last.
	/// </summary>
	Dictionary<int, Dictionary<string, string>> m_gen_MapDB = new Dictionary<int, Dictionary<string,string>>();
	#endregion
	
	#region Cycle of UT
	
	void Start () {
		// Snaps the selection to an area once a drag comes to rest.
		m_panel_scroll_area.onStoppedMoving = OnDragFinished;
	}//Start
	
	public void ShowWindow() {
		m_Field_BG = FindObjectOfType<script_obj_field_bg>();
		script_scene_Camp.ShowFieldList();
		
		m_Field_Info.gameObject.SetActive(false);
		
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);
		script_system_Sound.PlaySE_ID(3);
		UpdateAreaList();
		CheckTutorial();
	}//ShowWindow
	
	void CheckTutorial() {
		// Until the flag is saved, tutorial step 4 runs; Complete_Tuto then opens a map's info and
		// step 5, and Complete_Tuto_GoBattle saves the flag and enters the field.
		if(Load.LoadBool("TUTORIAL_tuto_3") == false) {
			SceneControl.ShowTuto(4, gameObject, "Complete_Tuto");
		}
	}//CheckTutorial
	
	void Complete_Tuto() {
		OnClick_Map(OwlDataAssetComponent.OwlDataAssetManager.Instance.GetStringData("db_field", "id", 0));
		SceneControl.ShowTuto(5, gameObject, "Complete_Tuto_GoBattle");
	}
	
	void Complete_Tuto_GoBattle() {
		Save.SaveBool("TUTORIAL_tuto_3", true);
		m_Field_Info.OnClick_GoField();
	}
	
	public void UpdateAreaList() {
		m_gen_AreaList = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_field_list", "get", "1");
		// Slots beyond the number of areas are hidden; if there are more areas than slots, the
		// extra areas get no slot.
		for(int i = 0 ; i < m_obj_area_grid.transform.childCount ; i++) {
			GameObject l_slot = m_obj_area_grid.transform.GetChild(i).gameObject;
			
			if(i < m_gen_AreaList.Count) {
				#region Case of exist list

				l_slot.name = m_gen_AreaList[i]["id"];
				
				UISprite Obj_bg 			= l_slot.transform.FindChild("slot_bg").GetComponent<UISprite>();
				UILabel Label_name_complete = l_slot.transform.FindChild("Label_name_complete").GetComponent<UILabel>();
				UILabel Label_name_enable 	= l_slot.transform.FindChild("Label_name_enable").GetComponent<UILabel>();
				UILabel Label_name_disable 	= l_slot.transform.FindChild("Label_name_disable").GetComponent<UILabel>();
				GameObject Obj_lock 		= l_slot.transform.FindChild("lock").gameObject;
				
				Label_name_complete.text = m_gen_AreaList[i]["area_name"];
				Label_name_enable.text = m_gen_AreaList[i]["area_name"];
				Label_name_disable.text = m_gen_AreaList[i]["area_name"];
				
				// Area "0" is always drawn as completed and is the entry that closes the window
				// (see OnClick_Area).
				if(m_gen_AreaList[i]["id"] == "0") {
					Obj_bg.spriteName = "ui2_field_block_n_1";
					Label_name_complete.gameObject.SetActive(true);
					Label_name_enable.gameObject.SetActive(false);
					Label_name_disable.gameObject.SetActive(false);
					Obj_lock.SetActive(false);
					
					SceneControl.LabelFont_Resize(Label_name_complete, 18);
				}
				else {
					Label_name_complete.gameObject.SetActive(false);
					// Any other area shows as unlocked once at least one of its maps is owned as a
					// field item.
					if( CheckMapClear( m_gen_AreaList[i]["id"] ) == true) {
						Obj_bg.spriteName = "ui2_field_block_n_2";
						Label_name_enable.gameObject.SetActive(true);
						Label_name_disable.gameObject.SetActive(false);
						Obj_lock.SetActive(false);
						
						SceneControl.LabelFont_Resize(Label_name_enable, 18);
					}
					else {
						Obj_bg.spriteName = "ui2_field_block_n_3";
						Label_name_enable.gameObject.SetActive(false);
						Label_name_disable.gameObject.SetActive(true);
						Obj_lock.SetActive(true);
						
						SceneControl.LabelFont_Resize(Label_name_complete, 18);
						SceneControl.LabelFont_Resize(Label_name_enable, 18);
						SceneControl.LabelFont_Resize(Label_name_disable, 18);
					}
				}
				#endregion
			}
			else {
				l_slot.SetActive(false);
			}
		}
		
		// Makes the UIGrid lay out its active children again.
		m_obj_area_grid.repositionNow = true;
		
		AreaIndex2scrollPanel(Memory.Instance.FieldList_index);
	}//UpdateAreaList
	
	void AreaIndex2scrollPanel(string a_index) {
		// Areas are 140 units apart; index 2 gives panel x -280 and clip offset 280, so moving the
		// panel and its clip by opposite amounts keeps the visible region in place while showing
		// area 2.
		float l_offset = a_index.ToSingle() * ( -140.0f );
		float l_offset_clip = l_offset * -1.0f;
		
		m_panel_scroll_area.transform.localPosition = new Vector2(l_offset, -30f);
		m_panel_scroll_area.panel.clipOffset = new Vector2(l_offset_clip, 0f);
				
		UpdateMapList(a_index);
	}//AreaIndex2scrollPanel
	
	void AreaIndexMoveSpring(string a_index) {
		// Spring-animated version of the same 140-unit placement, used after a drag.
		float l_offset = a_index.ToSingle() * ( -140.0f );
		
		m_area_spring_panel.target = new Vector3(l_offset, -30.0f, 0f);
		m_area_spring_panel.enabled = true;
		
		UpdateMapList(a_index);
	}//AreaIndexMoveSpring
	
	void OnDragFinished() {
		// Rounds the spring target to the nearest area, e.g. -300 / -140 = 2.14 -> area 2;
		// anything right of -140, such as -100, is forced to area 1, so dragging never selects
		// area 0.
		float l_offset = m_area_spring_panel.target.x;
				
		if(l_offset > ( -1 * 140.0f )) {
			Memory.Instance.FieldList_index = "1";
			AreaIndexMoveSpring("1");
		}
		else {
			int l_new_value = Mathf.RoundToInt( l_offset / ( -140.0f ) );
			Memory.Instance.FieldList_index = l_new_value.ToString();
			
			UpdateMapList(Memory.Instance.FieldList_index);
		}
	}//OnDragFinished
		
	public void MoveAreaButton(string a_name) {
		script_system_Sound.PlaySE_ID(0); //se - ui touch
		
		switch(a_name) {
		case "Button_Next":
			int l_next = Memory.Instance.FieldList_index.ToInt() + 1;
			// Clamps to the last area index, Count - 1; with 5 areas the maximum is 4.
			int l_size = m_gen_AreaList.Count - 1;
			if(l_next >= l_size) l_next = l_size;
			
			Memory.Instance.FieldList_index = l_next.ToString();				
			AreaIndex2scrollPanel(l_next.ToString());
			break;
		case "Button_Back":
			int l_prev = Memory.Instance.FieldList_index.ToInt() - 1;
			// Lower bound is 1, so Back never reaches area 0.
			if(l_prev <= 1) l_prev = 1;
			
			Memory.Instance.FieldList_index = l_prev.ToString();
			AreaIndex2scrollPanel(l_prev.ToString());
			break;
		}		
	}//MoveAreaButton
	
	/// <summary>
	/// True when at least one map in the area is owned as a field item; an area with no maps
	/// returns false.
	/// </summary>
	bool CheckMapClear(string a_area_id) {
		m_gen_MapDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_field", "area", a_area_id);
		int l_count = 0;
		for(int i=0; i<m_gen_MapDB.Count; i++) {
			if( MainSystem.Load_InvenItem_Count("field", m_gen_MapDB[i]["id"]) > 0 ) {
				l_count++;
			}
		}
		
		if(l_count > 0) {
			return true;
		}
		else {
			return false;
		}
	}//CheckMapClear
	
	public void UpdateMapList(string a_area_id) {
		// Also starts the background cross-fade; the id must be a key in m_gen_AreaList or the
		// lookup throws KeyNotFoundException.
		m_Field_BG.ChangeLayer(m_gen_AreaList[a_area_id.ToInt()]["bg_img"], m_gen_AreaList[a_area_id.ToInt()]["field_img"]);
		
		m_map_name.text = m_gen_AreaList[a_area_id.ToInt()]["area_name"];
		m_gen_MapDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_field", "area", a_area_id);
		
		for(int i = 0 ; i < m_obj_map_grid.transform.childCount ; i++) {
			GameObject l_slot = m_obj_map_grid.transform.GetChild(i).gameObject;
			
			if(i < m_gen_MapDB.Count) {
				l_slot.SetActive(true);
				
				UISprite Obj_bg = l_slot.transform.FindChild("slot_bg").GetComponent<UISprite>();
				UISprite Obj_bg_boss = l_slot.transform.FindChild("slot_boss").GetComponent<UISprite>();
				UILabel Label_no_enable = l_slot.transform.FindChild("Label_no_enable").GetComponent<UILabel>();
				UILabel Label_no_disable = l_slot.transform.FindChild("Label_no_disable").GetComponent<UILabel>();
				
				Label_no_enable.text = m_gen_MapDB[i]["no"];
				Label_no_disable.text = m_gen_MapDB[i]["no"];
				
				// Owning a field item with the map's id marks the map as open; the slot name
				// becomes the argument OnClick_Map receives.
				if( MainSystem.Load_InvenItem_Count("field", m_gen_MapDB[i]["id"]) > 0 ) {
					l_slot.name = m_gen_MapDB[i]["id"];
					
					Label_no_enable.gameObject.SetActive(true);
					Label_no_disable.gameObject.SetActive(false);
					
					Obj_bg.spriteName = "ui2_field_block_n_2";
					Obj_bg_boss.spriteName = "ui2_field_block_b_1";
				}
				else {
					l_slot.name = "-";
					
					Label_no_enable.gameObject.SetActive(false);
					Label_no_disable.gameObject.SetActive(true);
					
					Obj_bg.spriteName = "ui2_field_block_n_3";
					Obj_bg_boss.spriteName = "ui2_field_block_b_2";
				}
				
				// A boss value of "-" marks an ordinary map; any other value shows the boss frame
				// instead.
				if(m_gen_MapDB[i]["boss"] == "-") {
					Obj_bg.gameObject.SetActive(true);
					Obj_bg_boss.gameObject.SetActive(false);
				}
				else {
					Obj_bg.gameObject.SetActive(false);
					Obj_bg_boss.gameObject.SetActive(true);
				}
			}
			else {
				l_slot.SetActive(false);
			}
		}
		
		m_obj_map_grid.repositionNow = true;
	}//UpdateMapList
	
	public void CloseWindow() {
		script_system_Sound.PlaySE_ID(0); //se - ui touch
		script_scene_Camp.CloseFieldList();
		
		// Hides the background before the window is destroyed.
		m_Field_BG.CloseFieldBG();
		Destroy(gameObject);
	}//CloseWindow
	
	public void OnClick_Area(string a_name) {		
		// Area "0" acts as the exit; any other id is only stored in Memory.
		if(a_name == "0") {
			CloseWindow();
		}
		else {
			Memory.Instance.FieldList_index = a_name;
			script_system_Sound.PlaySE_ID(0); //se - ui touch
		}
	}
	#endregion
	
	#region Cycle of UT

	void Update () {
		// The back key closes the window only while no server request is pending, OpenWindow[0] is
		// set and OpenWindow[1] and OpenWindow[2] are clear.
		if(Input.GetKeyDown(KeyCode.Escape) && Memory.Instance.SVConnecting == false 
			&& Memory.Instance.OpenWindow[0] == true && Memory.Instance.OpenWindow[1] == false
				&& Memory.Instance.OpenWindow[2] == false) {
			CloseWindow();
		}
	}//Update
	
	#endregion
	
	#region User define Function
	public void OnClick_Map(string a_name) {
		if(a_name == "-") {
			SceneControl.ShowAlert("txt_field_enter_yet", "txt_system_ok", null, null);
		}
		else {
			script_system_Sound.PlaySE_ID(0);
			// Marks the info panel as open; OnClick_CloseInfo and the slot's Confirm_GoField clear
			// it again.
			Memory.Instance.OpenWindow[0] = true;
			
			m_Field_Info.gameObject.SetActive(true);
			// Uses the first row whose id matches.
			m_Field_Info.ShowFieldInfo( OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_field", "id", a_name)[0] );
		}
	}
	
	public void OnClick_CloseInfo() {
		script_system_Sound.PlaySE_ID(0); //se - ui touch
		Memory.Instance.OpenWindow[0] = false;
		m_Field_Info.gameObject.SetActive(false);
	}
	#endregion
}
