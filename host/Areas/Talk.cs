// The talk window (script_npc_talk) with its four speakers and screen effect, the tutorial window and the story events.
using System;
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static partial void Talk(string a_name, GameObject a_win)
	{
		if (a_name != "Panel_NPC_Talk") return;
		a_win.Size("m_obj_head", 4).Size("m_obj_equip_body", 4).Size("m_obj_equip_head", 4);
		script_npc_talk talk = a_win.GetComponent<script_npc_talk>();
		script_npc_control[] npcs = new script_npc_control[4];
		for (int i = 0; i < 4; i++)
		{
			npcs[i] = a_win.Script<script_npc_control>("m_npc_sprite_" + i);
			string avatar = "m_npc_sprite_" + i + "/m_player/";
			talk.m_obj_head[i] = Move(talk.m_obj_head[i], a_win, avatar + "head");
			talk.m_obj_equip_body[i] = Move(talk.m_obj_equip_body[i], a_win, avatar + "body");
			talk.m_obj_equip_head[i] = Move(talk.m_obj_equip_head[i], a_win, avatar + "hat");
			npcs[i].gameObject.Set("m_avata_face", talk.m_obj_head[i]).Set("m_avata_body", talk.m_obj_equip_body[i]).Set("m_avata_hat", talk.m_obj_equip_head[i]);
			Fill(npcs[i].gameObject);
		}
		a_win.Set("m_npc_sprite", npcs);
		script_screen_fx fx = a_win.Script<script_screen_fx>("m_screen_fx");
		fx.gameObject.Set("m_main_panel", talk);
		a_win.Set("m_screen_fx", fx);
		Fill(fx.gameObject);
	}

	// A widget moved to its place in the prefab's hierarchy.
	static T Move<T>(T a_widget, GameObject a_root, string a_path) where T : Component
	{
		GameObject place = a_root.transform.Find(a_path.Substring(0, a_path.LastIndexOf('/'))).gameObject;
		a_widget.transform.parent = place.transform;
		a_widget.gameObject.name = a_path.Substring(a_path.LastIndexOf('/') + 1);
		return a_widget;
	}
}
