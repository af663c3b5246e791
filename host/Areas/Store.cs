// The store window (script_obj_Store): tabs "0".."2" with the balances and tab "3" (the free-star button: the offerwall),
// seven item slots, the video button with its cooldown label and the connecting block.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	/// <summary>
	/// The guard keeps this layout to the store prefab, because every area function is called with
	/// every window name and any other name returns at once.
	/// </summary>
	static partial void Store(string a_name, GameObject a_win)
	{
		if (a_name != "Panel_Store") return;
		script_obj_Store store = a_win.GetComponent<script_obj_Store>();
		// The results here and below are discarded; each call only walks to the named child, so a
		// path missing from the prefab throws a NullReferenceException while the window is laid
		// out.
		for (int i = 0; i < 3; i++)
			a_win.transform.Find("m_obj_TabMenu/" + i).GetComponent<UIButton>();
		// Move puts the free-star button under m_obj_TabMenu and renames it "3", so the next loop
		// finds it as the fourth tab, 0 to 3.
		Move(store.m_btn_freestar.transform, a_win, "m_obj_TabMenu/3");
		for (int i = 0; i < 4; i++)
		{
			a_win.transform.Find("m_obj_TabMenu/" + i + "/Sprite_Slot").GetComponent<UISprite>();
			a_win.transform.Find("m_obj_TabMenu/" + i + "/Label_Name").GetComponent<UILabel>();
		}
		a_win.transform.Find("m_obj_TabMenu/3/Sprite_Icon/Label").GetComponent<UILabel>().text = "+";
		a_win.transform.Find("m_obj_TabMenu/3/Label_Name").GetComponent<UILabel>().text = "Free Stars";
		// Seven item slots, Slot_0 to Slot_6, each with the same children; every slot's completed
		// mark gets its sprite name here.
		for (int i = 0; i < 7; i++)
		{
			string slot = "m_obj_ItemList/Slot_" + i;
			a_win.transform.Find(slot).GetComponent<UIButton>();
			a_win.transform.Find(slot + "/Label_Name").GetComponent<UILabel>();
			a_win.transform.Find(slot + "/Label_Count").GetComponent<UILabel>();
			a_win.transform.Find(slot + "/Sprite_Icon").GetComponent<UISprite>();
			a_win.transform.Find(slot + "/Sprite_Price_Slot/Label").GetComponent<UILabel>();
			a_win.transform.Find(slot + "/Sprite_Complete").GetComponent<UISprite>().spriteName = "ui_icon_complete";
		}
		a_win.transform.Find("m_btn_Alba/Label_Name").GetComponent<UILabel>();
		a_win.transform.Find("m_btn_Alba/Label_Count").GetComponent<UILabel>();
		a_win.transform.Find("m_btn_Alba/Sprite_Icon").GetComponent<UISprite>();
		// The cooldown label is moved under m_btn_Alba and keeps its own name as the last path
		// segment.
		Move(store.m_lbl_Cooltime_AD, a_win, "m_btn_Alba/m_lbl_Cooltime_AD");
		// The connecting block starts hidden.
		store.m_Connect_Panel.SetActive(false);
	}
}
