// The field: the field list window with its map info, the field scene (player, monsters, boss, boxes, damage numbers,
// game speed) and the result window; the camp's field background behind the list.
using System.Collections.Generic;
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static partial void Field(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Panel_FieldList": FieldList(a_win); break;
			case "Panel_FieldResult": FieldResult(a_win); break;
			case "Scene_Camp": Obj("Field_BG", typeof(script_obj_field_bg)); break;
			case "Scene_Field": FieldRun(); break;
		}
	}

	// Area slots in a scroll view (the first, id 0, goes back to the camp), map slots of the chosen area, the map info.
	static void FieldList(GameObject a_win)
	{
		GameObject scroll = a_win.transform.Find("m_panel_scroll_area").gameObject;
		a_win.Set("m_area_spring_panel", scroll.AddComponent<SpringPanel>());
		for (int i = 0; i < 3; i++)
		{
			a_win.transform.Find("m_obj_area_grid/area_" + i).gameObject.AddComponent<UIButton>();
			a_win.transform.Find("m_obj_area_grid/area_" + i + "/lock").gameObject.AddComponent<UISprite>().spriteName = "ui2_field_lock";
			a_win.transform.Find("m_obj_map_grid/map_" + i).gameObject.AddComponent<UIButton>();
		}
		foreach (string btn in new[] { "Button_Back", "Button_Next", "Button_Close" })
			a_win.transform.Find(btn).gameObject.AddComponent<UIButton>();
		script_obj_field_slot info = a_win.Script<script_obj_field_slot>("m_Field_Info");
		a_win.Set("m_Field_Info", info);
		info.transform.Find("Button_CloseInfo").gameObject.AddComponent<UIButton>();
		Fill(info.gameObject);
	}

	static void FieldResult(GameObject a_win)
	{
		a_win.transform.Find("m_btn_AD/Label").gameObject.AddComponent<UILabel>();
		a_win.transform.Find("m_btn_AD/Sprite_Icon").gameObject.AddComponent<UISprite>();
		a_win.transform.Find("Button_List").gameObject.AddComponent<UIButton>();
		a_win.transform.Find("Button_Camp").gameObject.AddComponent<UIButton>();
	}

	// The run: the player walks in, monsters of the map come one after another, then the boss and the boxes.
	static void FieldRun()
	{
		Obj("UI Root/Panel_Top", typeof(script_obj_Menu_Top)).Size("m_btn_AddCoast", 3);
		GameObject menu = Obj("UI Root/Panel_MainCamp", typeof(script_obj_Menu_Camp))
			.Set("m_obj_UserAvata", Obj("UI Root/Panel_MainCamp/m_obj_UserAvata", typeof(script_player_avata_UI)).GetComponent<script_player_avata_UI>());
		GameObject player = Obj("Player_Avata", typeof(script_player_avata), typeof(script_player_field), typeof(BoxCollider2D));
		player.transform.position = new Vector3(-500f, -90f, 0f);

		script_fx_dmg[] player_dmg = new script_fx_dmg[3];
		script_fx_dmg[] monster_dmg = new script_fx_dmg[3];
		for (int i = 0; i < 3; i++)
		{
			player_dmg[i] = Obj("UI Root/Panel_Field/player_dmg_" + i, typeof(script_fx_dmg)).GetComponent<script_fx_dmg>();
			monster_dmg[i] = Obj("UI Root/Panel_Field/monster_dmg_" + i, typeof(script_fx_dmg)).GetComponent<script_fx_dmg>();
		}
		GameObject[] toggles = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			string speed = "UI Root/Panel_Field/m_obj_Group_GameSpeed/Speed_" + (i + 1);
			Obj(speed).AddComponent<UIButton>();
			Obj(speed + "/Label").AddComponent<UILabel>().text = "x" + (i + 1);
			toggles[i] = Obj(speed + "/On");
			toggles[i].AddComponent<UISprite>().spriteName = "ui_speed_on";
			toggles[i].SetActive(false);
		}

		Obj("Scene_Field")
			.Set("m_panel_Menu_Camp", menu.GetComponent<script_obj_Menu_Camp>())
			.Set("m_obj_Player", player.GetComponent<script_player_avata>())
			.Set("m_obj_PlayerInfo", player.GetComponent<script_player_field>())
			.Set("m_obj_MsgBox", Obj("UI Root/Panel_Field/MsgBox", typeof(script_obj_field_msgbox), typeof(PlayMakerFSM), typeof(FieldMsgGraph)).GetComponent<script_obj_field_msgbox>())
			.Set("m_obj_MapName", Obj("UI Root/Panel_Field/MapName"))
			.Set("m_lbl_MapName", Obj("UI Root/Panel_Field/MapName/Label").AddComponent<UILabel>())
			.Set("m_obj_Monster", Fighter("Monster", typeof(script_obj_monster)))
			.Set("m_obj_Boss", Fighter("Boss", typeof(script_obj_boss)))
			.Set("m_obj_Box", new[] { Prefab("Box_1", typeof(script_obj_field_box)).Set("m_box_no", "1"), Prefab("Box_2", typeof(script_obj_field_box)).Set("m_box_no", "2") })
			.Set("m_Camera", Obj("Main Camera"))
			.Set("m_lbl_player_dmg", player_dmg)
			.Set("m_lbl_monster_dmg", monster_dmg)
			.Set("m_obj_Group_GameSpeed", Obj("UI Root/Panel_Field/m_obj_Group_GameSpeed"))
			.Set("m_btn_speed_toggle_1", toggles[0])
			.Set("m_btn_speed_toggle_2", toggles[1]);
	}

	// A monster or boss prefab whose name, HP label and HP bar lie under the info that it hides when it dies.
	static GameObject Fighter(string a_name, System.Type a_script)
	{
		bool made = Made(a_name);
		GameObject go = Prefab(a_name, a_script);
		if (!made)
			foreach (string part in new[] { "m_monster_name", "m_monster_lbl_hp", "m_monster_hp" })
				go.transform.Find(part).SetParent(go.transform.Find("m_monster_info"), false);
		return go;
	}
}

// The field message box's PlayMaker graph: on "view" the box opens and closes again two seconds later.
public class FieldMsgGraph : MonoBehaviour
{
	int m_seen;
	float m_shown;

	void Update()
	{
		List<string> events = GetComponent<PlayMakerFSM>().Fsm.SentEvents;
		if (events.Count > m_seen)
		{
			m_seen = events.Count;
			m_shown = 0f;
			transform.localScale = Vector3.one;
		}
		else if (transform.localScale.y > 0f && (m_shown += Time.deltaTime) >= 2f)
			transform.localScale = new Vector3(1f, 0f, 1f);
	}
}
