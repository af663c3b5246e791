// The cook window (tools, recipe list with its slots, material picker), the cook result with its review, the tool
// upgrade popup, the Twitter share card with the camp's TwitterManager, and the level-up effect's parts.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	/// <summary>
	/// Child paths and field names are built from these four strings, so their spelling must match
	/// the prefab and the scripts. For example "pan" gives "m_obj_Panel_menu/pan", "m_obj_pan",
	/// "m_btn_tool_pan", "txt_tool_pan" and "m_ani_tool_pan".
	/// </summary>
	static readonly string[] s_tools = { "tui", "nam", "pan", "oven" };

	static partial void Cook(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Panel_Cook": CookPanel(a_win); break;
			case "Panel_CookResult": CookResult(a_win); break;
			case "Panel_Cook_Upgrade": CookUpgrade(a_win); break;
			case "Panel_SNS": SnsCard(a_win); break;
			case "Scene_Syderex": break;
			// Only a null a_win gets past the next line, so windows whose names are not listed
			// above get nothing here. Every scene other than Scene_Syderex, which is matched above
			// and gets nothing, gets the level-up effect, and only Scene_Camp also gets a
			// TwitterManager object first.
			default:
				if (a_win != null) break;
				if (a_name == "Scene_Camp") Obj("TwitterManager", typeof(TwitterManager));
				LevelUpFx();
				break;
		}
	}

	// Left: the four tool buttons (named after the tool, as the code reads a_tool.name) with lock, level, arrow, MAX and
	// upgrade button. Right: the recipe list of five slots and the material picker, both hidden until used.
	static void CookPanel(GameObject a_win)
	{
		// Read before the tool loop because its fields (condition label, list panel, scroll parts)
		// are moved after it.
		script_obj_cook cook = a_win.GetComponent<script_obj_cook>();
		foreach (string tool in s_tools)
		{
			string path = "m_obj_Panel_menu/" + tool;
			GameObject btn = a_win.transform.Find(path).gameObject;
			btn.AddComponent<UIButton>();
			a_win.Script<script_obj_ShowString>(path + "/Label_Name").m_string_id = "txt_tool_" + tool;
			a_win.transform.Find(path + "/Label_Name").GetComponent<UILabel>();
			a_win.transform.Find(path + "/Sprite_Panel/Lock_icon").GetComponent<UISprite>().spriteName = "ui_icon_lock";
			a_win.transform.Find(path + "/Sprite_Panel/Arrow").GetComponent<UISprite>().spriteName = "ui_icon_arrow";
			a_win.transform.Find(path + "/Sprite_Panel/Label_lv").GetComponent<UILabel>();
			a_win.transform.Find(path + "/Sprite_Max").GetComponent<UISprite>().spriteName = "ui_icon_max";
			// The window's m_obj_<tool> child is moved under the tool button as Btn_Upgrade. The
			// Transform that Move returns gives the upgrade button's object, e.g. m_obj_oven
			// becomes m_obj_Panel_menu/oven/Btn_Upgrade.
			GameObject upgrade = Move(a_win.transform.Find("m_obj_" + tool), a_win, path + "/Btn_Upgrade").gameObject;
			upgrade.GetComponent<UIButton>();
			upgrade.transform.Find("Label").GetComponent<UILabel>().text = "Upgrade";
			// The field m_btn_tool_<tool> is pointed at the button at its new path. Then the
			// root's old child of that name is destroyed, which throws if that child is missing.
			// DestroyImmediate removes it at once, so later lookups in this build no longer find
			// it.
			a_win.Set("m_btn_tool_" + tool, btn);
			UnityEngine.Object.DestroyImmediate(a_win.transform.Find("m_btn_tool_" + tool).gameObject);
		}
		Move(cook.m_lbl_condition_level, a_win, "m_obj_Panel_menu/m_lbl_condition_level");

		// Kept from the script's field so the same list object can be hidden once its slots are
		// built.
		Transform list = cook.m_obj_Panel_list.transform;
		Move(cook.m_lbl_ListPanel_Title, a_win, "m_obj_Panel_list/m_lbl_ListPanel_Title");
		Move(cook.m_obj_scrollview, a_win, "m_obj_Panel_list/m_obj_scrollview");
		Move(cook.m_recipe_grid, a_win, "m_obj_Panel_list/m_obj_scrollview/m_recipe_grid");
		Move(cook.m_list_scroll_bar, a_win, "m_obj_Panel_list/m_list_scroll_bar");
		// Five slots, Recipe_0 to Recipe_4, are each set up by RecipeSlot after the grid has been
		// moved to this path.
		for (int i = 0; i < 5; i++)
			RecipeSlot(a_win.Script<script_obj_recipe_slot>("m_obj_Panel_list/m_obj_scrollview/m_recipe_grid/Recipe_" + i));
		a_win.transform.Find("m_obj_Panel_list/Btn_Back").GetComponent<UIButton>();
		list.gameObject.SetActive(false);

		// The picker is reachable both ways: the window's m_obj_Panel_SelectMate field holds its
		// script, and the picker's m_cook_panel field points back at the cook script.
		script_obj_SelectItem select = a_win.Script<script_obj_SelectItem>("m_obj_Panel_SelectMate");
		a_win.Set("m_obj_Panel_SelectMate", select);
		GameObject pick = select.gameObject;
		pick.Set("m_cook_panel", cook);
		// Fill runs before the picker's fields are read below, since the moves and the comment
		// text go through those fields.
		Fill(pick);
		Move(select.m_grid, pick, "m_obj_Panel/m_grid");
		Move(select.m_obj_scrollview, pick, "m_obj_Panel/m_obj_scrollview");
		Move(select.m_list_scroll_bar, pick, "m_obj_Panel/m_list_scroll_bar");
		select.m_lbl_comment.text = "You have no materials.";
		// Eight item slots, Item_0 to Item_7, sit under the moved grid, each with four labels and
		// two sprites.
		for (int i = 0; i < 8; i++)
		{
			string slot = "m_obj_Panel/m_grid/Item_" + i;
			pick.transform.Find(slot).GetComponent<UIButton>();
			foreach (string label in new[] { "Type", "Name", "Count", "Class" })
				pick.transform.Find(slot + "/" + label).GetComponent<UILabel>();
			pick.transform.Find(slot + "/Icon").GetComponent<UISprite>();
			pick.transform.Find(slot + "/Slot").GetComponent<UISprite>();
		}
		pick.transform.Find("Btn_Close").GetComponent<UIButton>();
		// Hidden only after all its parts are set up, like the recipe list above.
		pick.SetActive(false);
		a_win.transform.Find("Btn_Close").GetComponent<UIButton>();
	}

	// A recipe slot: icon, title, genre; when learned the main material and its picker button, five sub materials
	// (name and count, mart price), coin and AP cost, the cook button or the class it needs; else "not learned".
	static void RecipeSlot(script_obj_recipe_slot a_slot)
	{
		GameObject go = a_slot.gameObject;
		// Filled first because the fields read below (labels, cook button, sub material list) must
		// already hold their objects.
		Fill(go);
		// Each field is read by reflection, and its own name is also its target child under
		// m_obj_enable, e.g. m_lbl_recipe_ap goes to "m_obj_enable/m_lbl_recipe_ap". GetField sees
		// only public fields, so a renamed or private one returns null and GetValue throws.
		foreach (string field in new[] { "m_lbl_mate_main_name", "m_lbl_recipe_coin", "m_lbl_recipe_ap", "m_lbl_recipe_class" })
			Move((UILabel)typeof(script_obj_recipe_slot).GetField(field).GetValue(a_slot), go, "m_obj_enable/" + field);
		Move(a_slot.m_btn_cook.transform, go, "m_obj_enable/m_btn_cook");
		a_slot.m_btn_cook.transform.Find("Label").GetComponent<UILabel>().text = "Cook";
		// m_mate_sub_list needs at least five entries. Entry i is moved to m_mate_sub_list_i, from
		// 0 to 4.
		for (int i = 0; i < 5; i++)
		{
			GameObject mate = Move(a_slot.m_mate_sub_list[i].transform, go, "m_obj_enable/m_mate_sub_list_" + i).gameObject;
			mate.transform.Find("Label_MateName").GetComponent<UILabel>();
			mate.transform.Find("Label_MateCount").GetComponent<UILabel>();
		}
		go.transform.Find("m_obj_enable/Btn_SelectMate").GetComponent<UIButton>();
		go.transform.Find("m_obj_disable/Label").GetComponent<UILabel>().text = "Recipe not learned yet.";
	}

	// The zoom part (tool animation, effects, dish icon, grade text), the result part, and the review on the same object.
	static void CookResult(GameObject a_win)
	{
		script_obj_cook_result result = a_win.GetComponent<script_obj_cook_result>();
		foreach (string tool in s_tools)
		{
			// The field name comes from the tool, e.g. "m_ani_tool_nam". The cast requires every
			// such field to hold a GameObject.
			GameObject ani = (GameObject)typeof(script_obj_cook_result).GetField("m_ani_tool_" + tool).GetValue(result);
			// Each animation is moved into the zoom panel and gets a sprite named after its tool,
			// e.g. "ani_tool_oven".
			Move(ani.transform, a_win, "m_panel_zzom/m_ani_tool_" + tool).gameObject.AddComponent<UISprite>().spriteName = "ani_tool_" + tool;
		}
		Move(result.m_zzom_fx1.transform, a_win, "m_panel_zzom/m_zzom_fx1").gameObject.AddComponent<UISprite>().spriteName = "fx_cook_1";
		Move(result.m_zzom_fx2.transform, a_win, "m_panel_zzom/m_zzom_fx2").gameObject.AddComponent<UISprite>().spriteName = "fx_cook_2";
		Move(result.m_zzom_result_icon, a_win, "m_panel_zzom/m_zzom_result_icon");
		script_obj_ShowString grade = a_win.Script<script_obj_ShowString>("m_panel_zzom/m_zzom_lbl_grade");
		// Turned on before the grade script is stored on the window under m_zzom_lbl_grade.
		grade.m_animate_text = true;
		grade.GetComponent<UILabel>();
		a_win.Set("m_zzom_lbl_grade", grade);

		string panel = "m_result_panel/";
		Move(result.m_cook_icon, a_win, panel + "m_cook_icon");
		Move(result.m_cook_name, a_win, panel + "m_cook_name");
		Move(result.m_cook_lbl_grade, a_win, panel + "m_cook_lbl_grade");
		Move(result.m_cook_point, a_win, panel + "m_cook_point");
		Move(result.m_cook_master, a_win, panel + "m_cook_master");
		Move(result.m_cook_exp_group.transform, a_win, panel + "m_cook_exp_group");
		Move(result.m_cook_exp, a_win, panel + "m_cook_exp_group/m_cook_exp");
		// Move's return value here is the bar itself, so its sprite is set on the same line.
		Move(result.m_cook_exp_bar, a_win, panel + "m_cook_exp_group/m_cook_exp_bar").spriteName = "ui_exp_bar";
		Move(result.m_cook_highscore.transform, a_win, panel + "m_cook_highscore").Find("Label").GetComponent<UILabel>().text = "New high score!";
		Move(result.m_cook_new_collection, a_win, panel + "m_cook_new_collection");
		// Both are moved into the result panel first and then start hidden.
		result.m_cook_highscore.SetActive(false);
		result.m_cook_new_collection.gameObject.SetActive(false);
		Move(result.m_btn_okay.transform, a_win, panel + "m_btn_okay").Find("Label").GetComponent<UILabel>().text = "OK";
		Move(result.m_btn_SNS.transform, a_win, panel + "m_btn_SNS").Find("Label").GetComponent<UILabel>().text = "Share";

		// The review script is added to the result window itself, and Fill runs on the window
		// before the review's fields are moved into the card below.
		script_obj_cook_review review = a_win.AddComponent<script_obj_cook_review>();
		Fill(a_win);
		string card = "m_result_panel/m_panel_review/";
		Move(review.m_panel_review, a_win, "m_result_panel/m_panel_review");
		a_win.transform.Find(card + "Label_subtitle_2").GetComponent<UILabel>().text = "Critic's review";
		Move(review.m_npc_body, a_win, card + "m_npc_body");
		Move(review.m_npc_head, a_win, card + "m_npc_head");
		Move(review.m_npc_hat, a_win, card + "m_npc_hat");
		Move(review.m_lbl_npc_name, a_win, card + "m_lbl_npc_name");
		Move(review.m_lbl_review, a_win, card + "m_lbl_review");
		Move(review.m_grid_stars, a_win, card + "m_grid_stars");
		// Five stars, Star_0 to Star_4, share one sprite.
		for (int i = 0; i < 5; i++)
			review.m_grid_stars.transform.Find("Star_" + i).GetComponent<UISprite>().spriteName = "ui_icon_star";
	}

	// The upgrade popup: tool picture and name, the recipes the next level opens, price and needed item, try and close.
	static void CookUpgrade(GameObject a_win)
	{
		// Three of these parts go inside Btn_Try (price icon, price value, try label). The rest go
		// under m_Panel.
		script_obj_tool_upgrade_info info = a_win.GetComponent<script_obj_tool_upgrade_info>();
		Move(info.m_obj_tool_image, a_win, "m_Panel/m_obj_tool_image");
		Move(info.m_lbl_name, a_win, "m_Panel/m_lbl_name");
		Move(info.m_lbl_tip, a_win, "m_Panel/m_lbl_tip");
		Move(info.m_lbl_need_item, a_win, "m_Panel/m_lbl_need_item");
		Move(info.m_obj_price_icon, a_win, "m_Panel/Btn_Try/m_obj_price_icon");
		Move(info.m_lbl_price_value, a_win, "m_Panel/Btn_Try/m_lbl_price_value");
		Move(info.m_lbl_try_btn, a_win, "m_Panel/Btn_Try/m_lbl_try_btn");
		a_win.transform.Find("m_Panel/Btn_Try").GetComponent<UIButton>();
		a_win.transform.Find("m_Panel/Btn_Close").GetComponent<UIButton>();
	}

	// The share card drawn off screen for the screenshot: the player's avatar, the dish, and the critic's review.
	static void SnsCard(GameObject a_win)
	{
		// The avatar script is stored on the window as m_obj_avata before its own object is
		// filled.
		script_player_avata_UI avatar = a_win.Script<script_player_avata_UI>("m_obj_avata");
		a_win.Set("m_obj_avata", avatar);
		Fill(avatar.gameObject);
		a_win.transform.Find("Sprite_BG").GetComponent<UISprite>().spriteName = "sns_bg";
	}

	// The level-up effect's parts; the effect sits at scale 0 until ShowLevelUP opens it.
	static void LevelUpFx()
	{
		// Scale zero keeps every part below invisible without deactivating it.
		Obj("FX_LevelUp").transform.localScale = Vector3.zero;
		Obj("FX_LevelUp/m_line_black").AddComponent<UISprite>().spriteName = "fx_line_black";
		Obj("FX_LevelUp/m_line_red").AddComponent<UISprite>().spriteName = "fx_line_red";
		// For i from 1 to 3 this makes m_level_up_1 to m_level_up_3 with sprites fx_levelup_1 to
		// fx_levelup_3. The three splashes share fx_splash.
		for (int i = 1; i <= 3; i++)
		{
			Obj("FX_LevelUp/m_level_up_" + i).AddComponent<UISprite>().spriteName = "fx_levelup_" + i;
			Obj("FX_LevelUp/m_splash_" + i).AddComponent<UISprite>().spriteName = "fx_splash";
		}
		Obj("FX_LevelUp/m_grow_1").AddComponent<UISprite>().spriteName = "fx_grow";
		Obj("FX_LevelUp/m_grow_2").AddComponent<UISprite>().spriteName = "fx_grow";
		// The two grow sprites start inactive, apart from the scale-zero parent.
		Obj("FX_LevelUp/m_grow_1").SetActive(false);
		Obj("FX_LevelUp/m_grow_2").SetActive(false);
	}
}
