// The camp's own objects (top bar, camp menu and its buttons, daily reward calendar) and the common windows: the menu
// panel, mail, exit, review, connecting, alert, confirm, notification and congratulation.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	// The camp menu's buttons (each calls script_obj_Menu_Camp.OnClick_CampMenu with its name) and the menu panel's.
	static readonly string[] s_camp_buttons = { "Btn_Cook", "Btn_Inven", "Btn_Equip", "Btn_Field", "Btn_Menu", "Btn_Mail", "Btn_Achieve", "Btn_Rank_LB_1" };
	static readonly string[] s_menu_buttons = { "Btn_Record", "Btn_History", "Btn_StoryList", "Btn_Dogam", "Btn_Collections", "Btn_Option", "Btn_Coupon" };

	static partial void Camp(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Scene_Camp": CampObjects(); break;
			case "Panel_Menu":
				foreach (string b in s_menu_buttons)
					if (b != "Btn_Coupon") a_win.transform.Find("m_menu_grid/" + b).gameObject.AddComponent<UIButton>();
				Place(a_win, "m_btn_coupon", "m_menu_grid/Btn_Coupon");
				a_win.transform.Find("m_btn_close").gameObject.AddComponent<UIButton>();
				break;
			case "Panel_Exit":
				Place(a_win, "m_btn_grid", "m_Panel/m_btn_grid");
				Object.DestroyImmediate(a_win.transform.Find("m_Panel/m_btn_grid").GetComponent<UIButton>());
				foreach (string b in new[] { "m_btn_Close", "m_btn_Title", "m_btn_Quit" })
					Place(a_win, b, "m_Panel/m_btn_grid/" + b);
				a_win.Script<script_obj_ShowString>("m_Panel/m_lbl_title").m_string_id = "txt_system_app_exit";
				break;
			case "Panel_Review":
				foreach (string b in new[] { "m_btn_GoReview", "m_btn_NextTime", "m_btn_NeverAgain" })
					a_win.transform.Find("m_obj_Panel/" + b).gameObject.AddComponent<UIButton>();
				break;
			case "Panel_Alert":
			case "Panel_Congratulation":
				Place(a_win, "m_lbl_Text", "m_obj_Panel/m_lbl_Text");
				Place(a_win, "m_lbl_Button", "m_obj_Panel/m_btn_ok/m_lbl_Button");
				a_win.transform.Find("m_obj_Panel/m_btn_ok").gameObject.AddComponent<UIButton>();
				break;
			case "Panel_Confirm":
				Place(a_win, "m_lbl_Text", "m_obj_Panel/m_lbl_Text");
				Place(a_win, "m_lbl_Button_A", "m_obj_Panel/m_btn_ok/m_lbl_Button_A");
				Place(a_win, "m_lbl_Button_B", "m_obj_Panel/m_btn_cancel/m_lbl_Button_B");
				Place(a_win, "m_obj_Coast", "m_obj_Panel/m_obj_Coast");
				a_win.transform.Find("m_obj_Panel/m_btn_ok").gameObject.AddComponent<UIButton>();
				a_win.transform.Find("m_obj_Panel/m_btn_cancel").gameObject.AddComponent<UIButton>();
				a_win.transform.Find("m_obj_Panel/m_obj_Coast/Icon").gameObject.AddComponent<UISprite>();
				a_win.transform.Find("m_obj_Panel/m_obj_Coast/Label").gameObject.AddComponent<UILabel>();
				break;
			case "Panel_Mail":
				a_win.transform.Find("m_obj_ScrollView/Empty").gameObject.AddComponent<UISprite>().spriteName = "ui2_mail_empty";
				break;
			case "Panel_Connecting":
				a_win.transform.Find("Icon").gameObject.AddComponent<UISprite>().spriteName = "ui_icon_connecting";
				break;
			case "Panel_Notificate":
				a_win.AddComponent<NotificateGraph>();
				break;
		}
	}

	// A filled field's child moved to its place in the window (a path under the window).
	static void Place(GameObject a_win, string a_field, string a_path)
	{
		Move(a_win.transform.Find(a_field), a_win, a_path);
	}

	static void CampObjects()
	{
		Obj("ChartboostManager", typeof(ChartboostManager));
		Obj("UI Root/Panel_MainCamp", typeof(VersionChecker));
		foreach (string b in s_camp_buttons)
			Obj("UI Root/Panel_MainCamp/" + b).AddComponent<UIButton>();
		Obj("UI Root/Panel_MainCamp/Btn_Equip/Label").AddComponent<UILabel>();
		Obj("UI Root/Panel_MainCamp/Btn_Inven/Label").AddComponent<UILabel>();

		// The daily reward calendar: a day slot per db_daily_event row, hidden until the day's reward is shown.
		GameObject block = Obj("UI Root/Panel_DailyEvent/m_obj_block");
		GameObject list = Obj("UI Root/Panel_DailyEvent/m_obj_block/m_obj_List");
		Transform grid = list.transform.Find("m_obj_grid");
		for (int i = 0; i < 30; i++)
		{
			grid.Find(i + "/day").gameObject.AddComponent<UILabel>();
			grid.Find(i + "/Count").gameObject.AddComponent<UILabel>();
			grid.Find(i + "/Icon").gameObject.AddComponent<UISprite>();
			grid.Find(i + "/Slot").gameObject.AddComponent<UISprite>();
		}
		GameObject close = list.transform.Find("m_btn_close").gameObject;
		close.AddComponent<UIButton>();
		Obj("UI Root/Panel_DailyEvent").Set("m_obj_block", block).Set("m_obj_List", list).Set("m_obj_grid", grid).Set("m_btn_close", close);
		block.SetActive(false);
	}
}

// The notification prefab's PlayMaker graph: on "view" it stays for its "time" variable, then goes.
public class NotificateGraph : MonoBehaviour
{
	float m_shown;

	void Update()
	{
		HutongGames.PlayMaker.Fsm fsm = GetComponent<PlayMakerFSM>().Fsm;
		if (!fsm.SentEvents.Contains("view")) return;
		m_shown += Time.deltaTime;
		if (m_shown >= fsm.Variables.GetFsmFloat("time").Value) Destroy(gameObject);
	}
}
