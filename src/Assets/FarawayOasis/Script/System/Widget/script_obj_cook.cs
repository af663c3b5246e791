/*
 * Runs the cooking window. ShowCookPanel counts each tool's upgrade rows, refreshes the tool
 * buttons, slides in the main menu and may start the cooking tutorial. Choosing a tool opens its
 * recipe list in place of the menu. m_check_open_list tells CloseWindow whether to go back to the
 * menu or destroy the window. The scroll position of each tool's list is stored in
 * Memory.Instance.CookList_Pos and restored when the list opens again. Escape goes through the
 * same CloseWindow path as the close button.
 */
using UnityEngine;
using OwlCodeExtensions;

public class script_obj_cook : MonoBehaviour 
{
	// cook_menu
	public GameObject m_obj_Panel_menu;
	public GameObject m_btn_tool_tui;
	public GameObject m_btn_tool_nam;
	public GameObject m_btn_tool_pan;
	public GameObject m_btn_tool_oven;
	
	// recipe_list
	public GameObject m_obj_Panel_list;
	public UILabel m_lbl_ListPanel_Title;
	public script_obj_SelectItem m_obj_Panel_SelectMate;
	public UIGrid m_recipe_grid;
	public UIScrollView m_obj_scrollview;
	public UIScrollBar m_list_scroll_bar;
	
	// Level Limit
	public GameObject m_Panel_Level;
	public UILabel m_lbl_condition_level;
	
	public GameObject m_obj_tui;
	public GameObject m_obj_nam;
	public GameObject m_obj_pan;
	public GameObject m_obj_oven;
	
	/// <summary>
	/// True while a recipe list is showing. ShowRecipeList sets it and CloseWindow clears it.
	/// </summary>
	private bool m_check_open_list = false;
	/// <summary>
	/// Key of the tool whose list was last opened. It stays null until then, which Set_ScrollPos
	/// checks.
	/// </summary>
	private string m_set_tool;
	
	// action check variable
	private int m_tool_max_lv_tui;
	private int m_tool_max_lv_nam;
	private int m_tool_max_lv_pan;
	private int m_tool_max_lv_oven;
	
	/// <summary>
	/// Set once the tutorial has opened the tui list, so closing that list replays the tutorial
	/// from ShowTutorialCook1 until TUTORIAL_tuto_5 is saved.
	/// </summary>
	private bool m_show_tuto2 = false;
	
	public void ShowCookPanel()
	{
		script_system_Sound.PlaySE_ID(3); // Popup SE
		script_system_Sound.PlaySE_ID(10);
		
		// These counts must be set before UpdateAllToolLv, because CheckSystemOpen compares each
		// tool level against them.
		m_tool_max_lv_tui = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_tool_upgrade", "tool", "tui").Count;
		m_tool_max_lv_nam = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_tool_upgrade", "tool", "nam").Count;
		m_tool_max_lv_pan = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_tool_upgrade", "tool", "pan").Count;
		m_tool_max_lv_oven = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_tool_upgrade", "tool", "oven").Count;
		
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2(0.0f, 0.0f);
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		UpdateAllToolLv();
		
		Show_MainMenu(true);
		
		if(Load.LoadBool("TUTORIAL_tuto_5") == false)
		{
			SceneControl.ShowNpcTalk("tuto_4", gameObject, "ShowTutorialCook1");
		}
	}
	
	private void ShowTutorialCook1()
	{
		SceneControl.ShowTuto(7, gameObject, "ShowTutorialCook2");
	}
	
	private void ShowTutorialCook2()
	{
		// Opens the tui recipe list for the user as part of the tutorial.
		OnClick_Select_Tool("tui");	
		
		SceneControl.ShowNpcTalk("tuto_5", null, null);
		
		m_show_tuto2 = true;
	}

	public void UpdateAllToolLv()
	{
		CheckSystemOpen();
		
		UpdateToolsLevelInfo(m_btn_tool_tui);
		UpdateToolsLevelInfo(m_btn_tool_nam);
		UpdateToolsLevelInfo(m_btn_tool_pan);
		UpdateToolsLevelInfo(m_btn_tool_oven);
	}

	/// <summary>
	/// The button's object name is used as the tool key in the settings DB and in User_Tool_Level,
	/// so button names must match those keys.
	/// </summary>
	private void UpdateToolsLevelInfo(GameObject a_tool)
	{
		GameObject sprite_panel = a_tool.transform.FindChild("Sprite_Panel").gameObject;
		GameObject lock_icon 	= sprite_panel.transform.FindChild("Lock_icon").gameObject;
		GameObject arrow_icon 	= sprite_panel.transform.FindChild("Arrow").gameObject;
		UILabel lbl_toollv 		= sprite_panel.transform.FindChild("Label_lv").GetComponent<UILabel>();

		// A user whose class is below the tool's setting sees a lock instead of a level.
		if(Memory.Instance.User_Class < MainSystem.Load_SettingDB("setting_cook_menu_" + a_tool.name ).ToInt() )
		{
			lbl_toollv.gameObject.SetActive(false);
			lock_icon.SetActive(true);
			arrow_icon.SetActive(false);
		}
		else
		{
			lbl_toollv.gameObject.SetActive(true);
			lock_icon.SetActive(false);
			arrow_icon.SetActive(true);

			// Lv
			lbl_toollv.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_tool_lv"), Memory.Instance.User_Tool_Level[a_tool.name]);
		}
	}
	
	public void Set_ScrollPos()
	{
		if(m_set_tool != null)
			Memory.Instance.CookList_Pos[m_set_tool] = m_list_scroll_bar.value;
	}

	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		Set_ScrollPos();
		
		// Without an open list, close destroys the whole window. With a list open, it only returns
		// to the main menu.
		if(m_check_open_list == false)
		{
			// Once tutorial step 5 is done but step 6 is not, closing hands control back to the
			// camp's tutorial chain, which then reaches its step-6 branch.
			if(Load.LoadBool("TUTORIAL_tuto_5") && Load.LoadBool("TUTORIAL_tuto_6") == false)
			{
				GameObject.Find("Scene_Camp").GetComponent<script_scene_Camp>().CheckTutorialEquip();
			}
			
			Destroy(this.gameObject);
			return;
		}
		else
		{
			Show_MainMenu(true);
			Show_ListMenu(false);
			Memory.Instance.OpenWindow[0] = false;
			
			m_check_open_list = false;
			
			if(!Load.LoadBool("TUTORIAL_tuto_5") && m_show_tuto2)
			{
				ShowTutorialCook1();
			}
		}
	}
	
	private void Show_MainMenu(bool a_show = true)
	{
		if(a_show == true)
		{
			// Local x 80 places the menu on screen; x 850 slides it out while the list is shown.
			iTween.MoveTo(m_obj_Panel_menu, iTween.Hash( "x", 80, "time", 0.3f, "easeType", "easeInOutQuad", "islocal", true ));
		
		} 
		else {
			iTween.MoveTo(m_obj_Panel_menu, iTween.Hash( "x", 850, "time", 0.3f, "easeType", "easeInOutQuad", "islocal", true ));
			
		}
	}
	
	private void Show_ListMenu(bool a_show = true)
	{
		m_obj_Panel_list.SetActive(a_show);
	}
	
	public void Show_SelectMate(bool a_show = true)
	{
		m_obj_Panel_SelectMate.gameObject.SetActive(a_show);
	}
	
	public void OnClick_Select_Tool(string a_tool)
	{
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.OpenWindow[0] = true;
		
		ShowRecipeList(a_tool);
	}
	
	public void ShowRecipeList(string a_tool)
	{
		// A user whose class is below the tool's setting gets an alert and no list.
		if(Memory.Instance.User_Class < MainSystem.Load_SettingDB("setting_cook_menu_" + a_tool).ToInt())
		{
			SceneControl.ShowAlert("txt_cook_alert_class", "txt_system_ok", null, null);
			return;
		}

		m_set_tool = a_tool;

		m_check_open_list = true;
		
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> recipe_list = 
			OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_recipe", "tool", m_set_tool);
		
		for(int i=0; i<m_recipe_grid.transform.childCount; i++)
		{
			script_obj_recipe_slot recipe_slot = m_recipe_grid.transform.GetChild(i).GetComponent<script_obj_recipe_slot>();
			
			if(i < recipe_list.Count)
			{
				// Recipes whose "get" is not "1" keep their slot index but are hidden, and the
				// grid reposition closes the gaps.
				if(recipe_list[i]["get"] == "1")
				{
					recipe_slot.gameObject.SetActive(true);
					recipe_slot.ShowRecipeInfo( recipe_list[i] );
				}
				else {
					recipe_slot.gameObject.SetActive(false);
				}
			
			}
			else {
				
				recipe_slot.gameObject.SetActive(false);
			}
			
		}
		
		// UpdateScroll
		m_recipe_grid.repositionNow = true;
		m_obj_scrollview.UpdateScrollbars();
		// Restores this tool's saved scroll position after the scrollbars are updated.
		m_list_scroll_bar.value = Memory.Instance.CookList_Pos[m_set_tool];
		
		Show_MainMenu(false);
		Show_ListMenu(true);
		
		m_lbl_ListPanel_Title.text = MainSystem.Load_StringFromTextDB("txt_cook_title_" + a_tool);
	}

	public void ShowItemSelect(string a_mate1, string a_mate2, string a_str_title, GameObject a_target, string a_send_msg)
	{
		Show_SelectMate(true);
		m_obj_Panel_SelectMate.ShowSelectPanel(a_mate1, a_mate2, a_str_title, a_target, a_send_msg);
		// Saves the list position before the select panel covers it.
		Set_ScrollPos();
	}
	
	// Local Data check
	private void CheckSystemOpen()
	{
		int int_system_level = MainSystem.Load_SettingDB("setting_toolupgrade_lv").ToInt();
		
		//자물쇠
		m_obj_tui.SetActive(false);
		m_obj_nam.SetActive(false);
		m_obj_pan.SetActive(false);
		m_obj_oven.SetActive(false);
		
		GameObject sprite_max_tui = m_btn_tool_tui.transform.FindChild("Sprite_Max").gameObject;
		GameObject sprite_max_nam = m_btn_tool_nam.transform.FindChild("Sprite_Max").gameObject;
		GameObject sprite_max_pan = m_btn_tool_pan.transform.FindChild("Sprite_Max").gameObject;
		GameObject sprite_max_oven = m_btn_tool_oven.transform.FindChild("Sprite_Max").gameObject;
		
		sprite_max_tui.SetActive(false);
		sprite_max_nam.SetActive(false);
		sprite_max_pan.SetActive(false);
		sprite_max_oven.SetActive(false);
		
		// Below the required user level only the requirement text is set and no tool can be
		// upgraded.
		if(Memory.Instance.User_Lv < int_system_level)
		{

			m_lbl_condition_level.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_tool_upgrade_lv"), int_system_level);
			return;
		}
		
		int int_tui_cate = MainSystem.Load_SettingDB("setting_cook_menu_tui").ToInt();
		// Each unlocked tool shows either its upgrade button or its Max sprite. For example, with
		// three tui rows, level 2 shows the button and level 3 shows Max.
		if(Memory.Instance.User_Class >= int_tui_cate)
		{
			if(Memory.Instance.User_Tool_Level["tui"] < m_tool_max_lv_tui)
			{
				m_obj_tui.SetActive(true);
				SceneControl.LabelFont_Resize(m_obj_tui.GetComponentInChildren<UILabel>(), 18);
			}
			else {
				sprite_max_tui.SetActive(true);
			}
		}
					
		int int_nam_cate = MainSystem.Load_SettingDB("setting_cook_menu_nam").ToInt();
		if(Memory.Instance.User_Class >= int_nam_cate)
		{
			if(Memory.Instance.User_Tool_Level["nam"] < m_tool_max_lv_nam)
			{
				m_obj_nam.SetActive(true);
				SceneControl.LabelFont_Resize(m_obj_nam.GetComponentInChildren<UILabel>(), 18);		
			}
			else {
				
				sprite_max_nam.SetActive(true);
			}
		}
		
		int int_pan_cate = MainSystem.Load_SettingDB("setting_cook_menu_pan").ToInt();
		if(Memory.Instance.User_Class >= int_pan_cate)
		{
			if(Memory.Instance.User_Tool_Level["pan"] < m_tool_max_lv_pan)
			{
				m_obj_pan.SetActive(true);
				SceneControl.LabelFont_Resize(m_obj_pan.GetComponentInChildren<UILabel>(), 18);
			}
			else {
				
				sprite_max_pan.SetActive(true);
			}
		}
		
		int int_oven_cate = MainSystem.Load_SettingDB("setting_cook_menu_oven").ToInt();
		if(Memory.Instance.User_Class >= int_oven_cate)
		{
			if(Memory.Instance.User_Tool_Level["oven"] < m_tool_max_lv_oven)
			{
				m_obj_oven.SetActive(true);
				SceneControl.LabelFont_Resize(m_obj_oven.GetComponentInChildren<UILabel>(), 18);
			}
			else {
				sprite_max_oven.SetActive(true);
			}
		}
		
		m_lbl_condition_level.text = MainSystem.Load_StringFromTextDB("txt_cook_tool_upgrade_txt");
		
		// Tutorial
		if(Load.LoadBool("TUTORIAL_cook_3") == false)
		{
			SceneControl.ShowNpcTalk("cook_3", null, null);
			Save.SaveBool("TUTORIAL_cook_3", true);
		}
	}
	
	private bool LoadLocalData()
	{
		string tmp_str_load = Load.LoadString(new SimpleAES().Encrypt("User_ToolUpgradeSystemOpen"));

		if(!string.IsNullOrEmpty(tmp_str_load))
		{
			if(new SimpleAES().Decrypt(tmp_str_load) == "True")
			{
				return true;
			}
		}
		
		return false;
	}
	
	public void UpdateTools(string a_btn_name)
	{
		SceneControl.ShowCookUpgrade(a_btn_name);
	}
	
	private void Update () 
	{
		// Uses the same conditions as the collection book's back key, but calls CloseWindow, so it
		// first leaves an open list and then closes the window.
		if(Input.GetKeyDown(KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[0] && !Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2])
		{
			CloseWindow();
		}
	}
}
