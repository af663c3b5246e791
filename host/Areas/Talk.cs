// The talk window (script_npc_talk) with its four speakers and screen effect, the tutorial window, the story events
// (SceneControl.m_events) with their clouds, and the player's avatar in the camp.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static partial void Talk(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Panel_NPC_Talk": TalkWindow(a_win); break;
			case "Panel_Tuto": TutoWindow(a_win); break;
			case "Scene_Camp":
				Avatar(Obj("Player_Avata"));
				Events();
				break;
			case "Scene_Title":
			case "Scene_Regist":
				Events();
				break;
		}
	}

	// The story events a talk row names by number (db_npc_talk start_event/end_event): 0 to 3.
	static void Events()
	{
		Obj("SceneControl").Set("m_events", new[] { Event1(), Event2(), Event3(), EventDefault() });
	}

	static void TalkWindow(GameObject a_win)
	{
		a_win.Size("m_obj_head", 4).Size("m_obj_equip_body", 4).Size("m_obj_equip_head", 4);
		script_npc_talk talk = a_win.GetComponent<script_npc_talk>();
		// The text group holds the talk box (name, text, cursor) and the narration box.
		talk.m_obj_talkbox = Move(talk.m_obj_talkbox.transform, a_win, "m_obj_TextGroup/m_obj_talkbox").gameObject;
		talk.m_obj_name = Move(talk.m_obj_name, a_win, "m_obj_TextGroup/m_obj_talkbox/m_obj_name");
		talk.m_obj_talk = Move(talk.m_obj_talk, a_win, "m_obj_TextGroup/m_obj_talkbox/m_obj_talk");
		talk.m_obj_cursor = Move(talk.m_obj_cursor.transform, a_win, "m_obj_TextGroup/m_obj_talkbox/m_obj_cursor").gameObject;
		talk.m_obj_narration = Move(talk.m_obj_narration.transform, a_win, "m_obj_TextGroup/m_obj_narration").gameObject;
		talk.m_lbl_narration = Move(talk.m_lbl_narration, a_win, "m_obj_TextGroup/m_obj_narration/m_lbl_narration");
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

	// The "tap here" overlay: a focus finger placed per tutorial index (0-7); a tap anywhere on it goes on.
	static void TutoWindow(GameObject a_win)
	{
		a_win.AddComponent<UIButton>();
		script_obj_tutorial tuto = a_win.GetComponent<script_obj_tutorial>();
		tuto.m_focus_sprite = Move(tuto.m_focus_sprite, a_win, "m_focus/m_focus_sprite");
		tuto.m_focus_sprite.spriteName = "tuto_finger";
		tuto.m_set_pos = new[] {
			new Vector2(-120, -240), new Vector2(-300, 150), new Vector2(420, 260), new Vector2(120, -240),
			new Vector2(-250, 60), new Vector2(300, -200), new Vector2(-360, -240), new Vector2(-200, 120) };
		tuto.m_set_flip = new[] { false, false, true, false, false, true, false, false };
	}

	// Event 0: the airplane flies in over the clouds, the narration of db_text_event "event_1", then the title.
	static GameObject Event1()
	{
		bool made = Made("event_scene_1");
		GameObject ev = Prefab("event_scene_1", typeof(event_scene_1));
		if (made) return ev;
		ev.AddComponent<UIButton>();
		event_scene_1 script = ev.GetComponent<event_scene_1>();
		script.event_key = "event_1";
		Airplane(ev);
		script.m_obj_narration.SetActive(false);
		script.m_lbl_narration = Move(script.m_lbl_narration, ev, "m_obj_narration/m_lbl_narration");
		script.m_obj_title = Move(script.m_obj_title.transform, ev, "m_obj_title_main/m_obj_title").gameObject;
		script.m_obj_title.AddComponent<UISprite>().spriteName = "title_story";
		script.m_obj_fadeout.spriteName = "black";
		script.m_obj_fadeout.alpha = 0f;
		Clouds(ev);
		return ev;
	}

	// Event 1: the airplane bobs among the clouds for three seconds.
	static GameObject Event2()
	{
		bool made = Made("event_scene_2");
		GameObject ev = Prefab("event_scene_2", typeof(event_scene_2));
		if (made) return ev;
		ev.GetComponent<event_scene_2>().m_obj_airplane.AddComponent<UISprite>().spriteName = "airplane";
		Clouds(ev);
		return ev;
	}

	// Event 2: the airplane shakes in; a dialogue (db_text_event "event_3_a"), it flies off, a second one ("event_3_b").
	static GameObject Event3()
	{
		bool made = Made("event_scene_3");
		GameObject ev = Prefab("event_scene_3", typeof(event_scene_3));
		if (made) return ev;
		ev.AddComponent<UIButton>();
		event_scene_3 script = ev.GetComponent<event_scene_3>();
		script.event_key_1 = "event_3_a";
		script.event_key_2 = "event_3_b";
		Airplane(ev);
		script.m_obj_text.SetActive(false);
		script.m_lbl_name = Move(script.m_lbl_name, ev, "m_obj_text/m_lbl_name");
		script.m_lbl_text = Move(script.m_lbl_text, ev, "m_obj_text/m_lbl_text");
		Clouds(ev);
		return ev;
	}

	// Event 3: a sound effect, then it goes after two seconds.
	static GameObject EventDefault()
	{
		bool made = Made("event_scene_default");
		GameObject ev = Prefab("event_scene_default", typeof(event_scene_default));
		if (made) return ev;
		event_scene_default script = ev.GetComponent<event_scene_default>();
		script.m_sound_effect = new AudioClip { name = "se_thunder" };
		script.end_time = 2f;
		return ev;
	}

	// The airplane starts off screen to the left, its sprite inside the part that flies.
	static void Airplane(GameObject a_ev)
	{
		GameObject main = a_ev.transform.Find("m_obj_airplane_main").gameObject;
		main.transform.localPosition = new Vector3(-700, 0, 0);
		GameObject plane = Move(a_ev.transform.Find("m_obj_airplane"), a_ev, "m_obj_airplane_main/m_obj_airplane").gameObject;
		plane.AddComponent<UISprite>().spriteName = "airplane";
	}

	// Two clouds in front and two behind, each a sprite that the wind takes.
	static void Clouds(GameObject a_ev)
	{
		foreach (string row in new[] { "m_obj_Clouds_Front", "m_obj_Clouds_Back" })
		{
			script_obj_Cloud[] clouds = new script_obj_Cloud[2];
			for (int i = 0; i < 2; i++)
			{
				clouds[i] = a_ev.Script<script_obj_Cloud>(row + "_" + i);
				clouds[i].gameObject.AddComponent<UISprite>().spriteName = "cloud_" + (i + 1);
				clouds[i].transform.localPosition = new Vector3(200 * i, row.EndsWith("Front") ? -200 : 150, 0);
			}
			a_ev.Set(row, clouds);
		}
	}

	// The player's avatar in the camp: its sprites inside the part that bobs while walking.
	static void Avatar(GameObject a_avatar)
	{
		foreach (string part in new[] { "m_obj_head", "m_obj_weapon_main", "m_obj_weapon_sub", "m_obj_equip_body", "m_obj_equip_head" })
			a_avatar.Set(part, Obj("Player_Avata/m_obj_move_state/" + part).AddComponent<tk2dSprite>());
		a_avatar.Set("m_obj_move_state", Obj("Player_Avata/m_obj_move_state"));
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
