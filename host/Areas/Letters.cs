// The letter list (its NPC with the category choice, then the list of letter slots), the record window with its name
// input, the cook history and the staff credits roll.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static partial void Letters(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Panel_Latter_List":
				// Each category button calls OnChange_Categori with its name, each slot OnClick_Latter with its id.
				foreach (string b in new[] { "m_NPC_Panel/latter", "m_NPC_Panel/tutorial", "m_Panel/latter", "m_Panel/tutorial", "m_Panel/m_btn_close" })
					a_win.transform.Find(b).gameObject.AddComponent<UIButton>();
				Place(a_win, "m_obj_ScrollView", "m_Panel/m_obj_ScrollView");
				Place(a_win, "m_list_grid", "m_Panel/m_obj_ScrollView/m_list_grid");
				Place(a_win, "m_lbl_latter_count", "m_Panel/m_lbl_latter_count");
				for (int i = 0; i < 10; i++)
				{
					GameObject slot = a_win.transform.Find("m_Panel/m_obj_ScrollView/m_list_grid/slot_" + i).gameObject;
					slot.transform.Find("Slot").gameObject.AddComponent<UISprite>();
					slot.transform.Find("Slot").gameObject.AddComponent<UIButton>();
					slot.transform.Find("Name").gameObject.AddComponent<UILabel>();
				}
				break;
			case "Panel_Record":
				a_win.OnChange<UIInput>("m_input_name", "OnChanged_PlayerName");
				a_win.transform.Find("Win_Name/Label").gameObject.AddComponent<UILabel>();
				a_win.transform.Find("m_btn_ChangeName").gameObject.AddComponent<UIButton>();
				a_win.transform.Find("m_btn_close").gameObject.AddComponent<UIButton>();
				break;
			case "Panel_History":
				a_win.transform.Find("m_btn_close").gameObject.AddComponent<UIButton>();
				break;
			case "Panel_Staff":
				// The credits scroll up from the window's place (world y 2000); the roll ends when the logo at their
				// foot reaches world y 2026, after about 30 seconds.
				Place(a_win, "m_staff_label", "m_staff_list/m_staff_label");
				Place(a_win, "m_syderex", "m_staff_list/m_syderex");
				a_win.transform.Find("m_staff_list/m_syderex").localPosition = new Vector3(0f, -274f, 0f);
				a_win.transform.Find("m_staff_list/m_syderex").GetComponent<UISprite>().spriteName = "logo_syderex";
				a_win.transform.Find("m_btn_close").gameObject.AddComponent<UIButton>();
				break;
		}
	}
}
