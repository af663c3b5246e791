// The camp's NPCs: their buttons and marks (Panel_CampNpc, Panel_Dorong), the mart, the hair shop, the class-up test and Dorong's video window.
using System;
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	/// <summary>
	/// Other names fall through without a change.
	/// </summary>
	static partial void Npcs(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Scene_Camp": NpcButtons(); break;
			case "Panel_Shop_Mart": Mart(a_win); break;
			case "Panel_Shop_Hair": Hair(a_win); break;
			case "Panel_Class_Up": ClassUp(a_win); break;
			case "Panel_Dorong_Ads": Dorong(a_win); break;
		}
	}

	// Each NPC button calls script_obj_NpcMenu.OnClick_Npc with its name; Dorong's sits on its own panel.
	static void NpcButtons()
	{
		// The mark objects made below are stored as fields on this panel: the class-up mark as
		// m_obj_point1 and the hair mark as m_obj_point4.
		GameObject menu = Obj("UI Root/Panel_CampNpc");
		NpcSprite("UI Root/Panel_CampNpc/Btn_ClassUp", "npc_banx", typeof(UIButton));
		NpcSprite("UI Root/Panel_CampNpc/Btn_Mart", "npc_mang", typeof(UIButton));
		NpcSprite("UI Root/Panel_CampNpc/Btn_Hair", "npc_hair", typeof(UIButton));
		NpcSprite("UI Root/Panel_Dorong/Btn_Dorong", "npc_dorong", typeof(UIButton));
		// NpcSprite returns the object it made, which is why its result can be stored straight
		// into the field.
		menu.Set("m_obj_point1", NpcSprite("UI Root/Panel_CampNpc/Btn_ClassUp/Point", "ui2_icon_new"));
		menu.Set("m_obj_point4", NpcSprite("UI Root/Panel_CampNpc/Btn_Hair/Point", "ui2_icon_new"));
	}

	/// <summary>
	/// The object at a_path is built with the given script types, then gets a UISprite named
	/// a_sprite. The Point marks pass no types, so they only get the sprite added here.
	/// </summary>
	static GameObject NpcSprite(string a_path, string a_sprite, params Type[] a_scripts)
	{
		GameObject go = Obj(a_path, a_scripts);
		go.AddComponent<UISprite>().spriteName = a_sprite;
		return go;
	}

	static void Mart(GameObject a_win)
	{
		script_obj_ShopMart_ItemInfo info = a_win.Script<script_obj_ShopMart_ItemInfo>("m_Panel_info");
		// The info popup gets m_shop_panel pointing at the shop's item script, and its close
		// button is set directly, before Fill runs on the popup.
		info.gameObject.Set("m_shop_panel", a_win.GetComponent<script_obj_ShopMart_Item>());
		info.m_Btn_Close = a_win.Script<UIButton>("m_Panel_info/m_Btn_Close").gameObject;
		Fill(info.gameObject);
		a_win.Set("m_Panel_info", info);
		a_win.Set("m_categori_toggle_mate", a_win.Script<UIButton>("m_obj_grid_sub_categori/mate").gameObject);
		a_win.Set("m_categori_toggle_gita", a_win.Script<UIButton>("m_obj_grid_sub_categori/gita").gameObject);
		Under(a_win, "m_NPC_Panel", "m_npc_sprite", "m_npc_sprite_shadow");
		// These children must be under m_Panel before Slots runs, because Slots looks them up at
		// "m_Panel/m_grid".
		Under(a_win, "m_Panel", "m_grid", "m_ScrollView", "m_ScrollBar", "m_SpringPanel");
		Slots(a_win, "m_Panel/m_grid", 6);
		// Hidden only after its six slots have been found under it.
		a_win.transform.Find("m_Panel").gameObject.SetActive(false);
		a_win.Script<UIButton>("Btn_Close");
	}

	static void Hair(GameObject a_win)
	{
		Under(a_win, "m_Info_Panel", "m_Info_Btn_Buy", "m_Info_Btn_Use", "m_Info_Btn_Get", "m_Info_Avata_Hair", "m_Info_Avata_Body",
			"m_Info_Avata_Head", "m_Info_Item_Name", "m_Info_Item_Text", "m_Info_Price_Icon", "m_Info_Price_Value");
		// Found under m_Info_Panel, so this works only after the Under call above has moved them
		// there.
		a_win.Script<UIButton>("m_Info_Panel/m_Info_Btn_Buy");
		a_win.Script<UIButton>("m_Info_Panel/m_Info_Btn_Use");
		a_win.Script<UIButton>("m_Info_Panel/m_Info_Btn_Get");
		Under(a_win, "m_Panel", "m_grid", "m_ScrollView", "m_ScrollBar", "m_SpringPanel");
		// The slot objects are returned so each one's btn_buy and btn_info can be looked up
		// relative to the slot.
		GameObject[] slots = Slots(a_win, "m_Panel/m_grid", 6);
		foreach (GameObject slot in slots)
		{
			slot.Script<UIButton>("btn_buy");
			slot.Script<UIButton>("btn_info");
		}
		a_win.Script<UIButton>("Btn_Close");
	}

	static void ClassUp(GameObject a_win)
	{
		script_obj_ClassUp classup = a_win.GetComponent<script_obj_ClassUp>();
		Under(a_win, "m_Panel_Main", "m_Group_Class_Now", "m_Group_Class_Arrow", "m_Group_Class_Next", "m_obj_try_button", "m_obj_RetryNow_button",
			"m_lbl_RetryNow_Time", "m_obj_BosangPrev", "m_npc_sprite", "m_npc_sprite_shadow");
		// The groups were only moved into m_Panel_Main on the line above, so these three nested
		// paths must come after it.
		Under(a_win, "m_Panel_Main/m_Group_Class_Now", "m_lbl_user_class_title1");
		Under(a_win, "m_Panel_Main/m_Group_Class_Next", "m_lbl_user_class_title2");
		Under(a_win, "m_Panel_Main/m_obj_RetryNow_button", "m_lbl_RetryNow_Price");
		a_win.Script<UIButton>("m_Panel_Main/m_obj_try_button");
		a_win.Script<UIButton>("m_Panel_Main/m_obj_RetryNow_button");
		// Talk returns the script_obj_ShowString at the path, which is stored on the class-up
		// script.
		classup.m_lbl_npc_talk = Talk(a_win, "m_Panel_Main/m_lbl_npc_talk");
		Rewards(a_win, "m_Panel_Main/m_obj_BosangPrev", 5);

		Under(a_win, "m_obj_Panel_recipe_list", "m_lbl_recipe_Title", "m_recipe_grid", "m_recipe_scrollview", "m_recipe_scroll_bar");
		// Each of the three slots gets a script_obj_recipe_slot and is then filled.
		foreach (GameObject slot in Slots(a_win, "m_obj_Panel_recipe_list/m_recipe_grid", 3))
		{
			slot.AddComponent<script_obj_recipe_slot>();
			Fill(slot);
		}
		a_win.transform.Find("m_obj_Panel_recipe_list").gameObject.SetActive(false);

		script_obj_SelectItem select = a_win.Script<script_obj_SelectItem>("m_obj_Panel_SelectMate");
		// The picker's back reference is set before Fill, and its six slots sit under its own
		// m_grid.
		select.m_class_up_panel = classup;
		Fill(select.gameObject);
		Slots(select.gameObject, "m_grid", 6);
		classup.m_obj_Panel_SelectMate = select;
		select.gameObject.SetActive(false);

		// A copy of the Panel_CookResult window is made as a child of this window, renamed,
		// hidden, and handed to the class-up script as its cook result.
		GameObject result = UnityEngine.Object.Instantiate(Win("Panel_CookResult", typeof(script_obj_cook_result)), a_win.transform);
		result.name = "m_obj_Panel_CookResult";
		result.SetActive(false);
		classup.m_obj_Panel_CookResult = result.GetComponent<script_obj_cook_result>();

		Under(a_win, "m_obj_Panel_TestResult", "m_TestReward_NPC", "m_TestReward_Name", "m_TestReward_Title", "m_TestReward_Grid_Bosang");
		classup.m_TestReward_MSG = Talk(a_win, "m_obj_Panel_TestResult/m_TestReward_MSG");
		Rewards(a_win, "m_obj_Panel_TestResult/m_TestReward_Grid_Bosang", 6);
		a_win.Script<UIButton>("m_obj_Panel_TestResult/Btn_Close");
		a_win.transform.Find("m_obj_Panel_TestResult").gameObject.SetActive(false);
		a_win.Script<UIButton>("Btn_Close");
	}

	static void Dorong(GameObject a_win)
	{
		Under(a_win, "m_obj_Panel", "m_lbl_cooltime");
		a_win.Script<UIButton>("m_obj_Panel/Btn_AD");
		a_win.Script<UIButton>("Btn_Close");
	}

	// Children of the root with these names, moved under the child at a_path.
	static void Under(GameObject a_win, string a_path, params string[] a_names)
	{
		// The target is found once. Each name must be a direct child of the root. SetParent with
		// false keeps the child's local position, rotation and scale, so it takes the same local
		// offset under its new parent.
		Transform place = a_win.transform.Find(a_path);
		foreach (string name in a_names)
			a_win.transform.Find(name).SetParent(place, false);
	}

	// A grid's slots: children slot_0.. with a button each (the code names them after their rows).
	static GameObject[] Slots(GameObject a_root, string a_grid, int a_count)
	{
		// For example, a_count 6 gives slot_0 to slot_5 under a_grid, returned in that order.
		GameObject[] slots = new GameObject[a_count];
		for (int i = 0; i < a_count; i++)
			slots[i] = a_root.Script<UIButton>(a_grid + "/slot_" + i).gameObject;
		return slots;
	}

	// A reward grid: children with a Name label and an Icon sprite.
	static void Rewards(GameObject a_win, string a_grid, int a_count)
	{
		// Children reward_0 to reward_<a_count-1> each get their Name label and Icon sprite.
		for (int i = 0; i < a_count; i++)
		{
			a_win.Script<UILabel>(a_grid + "/reward_" + i + "/Name");
			a_win.Script<UISprite>(a_grid + "/reward_" + i + "/Icon");
		}
	}

	static script_obj_ShowString Talk(GameObject a_win, string a_path)
	{
		// The label is set up first, then the script_obj_ShowString at the same path is returned.
		a_win.Script<UILabel>(a_path);
		return a_win.Script<script_obj_ShowString>(a_path);
	}
}
