// The inventory with its slots and bag upgrade, the item info popup with its sell slider, the equipment window with its
// gear slots and gear bag, and the collection book with its info popups.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static partial void Items(string a_name, GameObject a_win)
	{
		switch (a_name)
		{
			case "Panel_Inven": InvenWindow(a_win); break;
			case "Panel_ItemInfo": ItemInfoWindow(a_win); break;
			case "Panel_Equipment": EquipmentWindow(a_win); break;
			case "Panel_CollectionBook": CollectionBookWindow(a_win); break;
		}
	}

	// Inventory slots: enough for the biggest bag (setting_bag_size_lv3).
	static void InvenWindow(GameObject a_win)
	{
		script_obj_Inven inven = a_win.GetComponent<script_obj_Inven>();
		for (int i = 0; i < 30; i++)
			Slot(inven.m_grid.gameObject, "slot_" + i, new[] { "Type", "Class", "Name", "Count" }, "Icon");
		Move(inven.m_txt_bag_size, a_win, "m_obj_BagSize/m_txt_bag_size");
		Move(inven.m_lbl_add_bag, a_win, "m_btn_add_bag/m_lbl_add_bag");
	}

	// The slider's change calls OnChange_SellCount with the slider's value; the text sits in a box the gear view hides.
	static void ItemInfoWindow(GameObject a_win)
	{
		script_obj_ItemInfo info = a_win.GetComponent<script_obj_ItemInfo>();
		a_win.OnChange<UISlider>("m_obj_sell_slider", "OnChange_SellCount");
		Move(info.m_lbl_text, a_win, "TextBox/m_lbl_text");
		Move(info.m_lbl_atk, a_win, "m_obj_staus/m_lbl_atk");
		Move(info.m_lbl_def, a_win, "m_obj_staus/m_lbl_def");
		Move(info.m_lbl_option1, a_win, "m_obj_staus/m_lbl_option1");
		Move(info.m_lbl_option2, a_win, "m_obj_staus/m_lbl_option2");
	}

	// The four worn slots, the tabs (c1..c4) and the gear list: enough slots for the biggest gear bag.
	static void EquipmentWindow(GameObject a_win)
	{
		script_obj_Equipment equip = a_win.GetComponent<script_obj_Equipment>();
		foreach (GameObject worn in new[] { equip.m_obj_weapon_main, equip.m_obj_weapon_sub, equip.m_obj_equip_head, equip.m_obj_equip_body })
		{
			GearSlot(worn);
			worn.transform.Find("NoneEquip").gameObject.AddComponent<UILabel>().text = "Nothing worn";
		}
		string[] tabs = { "Main tool", "Sub tool", "Hat", "Outfit" };
		for (int i = 0; i < 4; i++)
			a_win.transform.Find("Group_Inven/c" + (i + 1) + "/Label").gameObject.AddComponent<UILabel>().text = tabs[i];
		for (int i = 0; i < 20; i++)
		{
			GameObject slot = GearSlot(Slot(equip.m_obj_item_list.gameObject, "slot_" + i, new[] { "Count" }));
			slot.transform.Find("Btn_Equip").gameObject.AddComponent<UIButton>();
			slot.transform.Find("Btn_Sell").gameObject.AddComponent<UIButton>();
			slot.transform.Find("AlreadyEquip").gameObject.AddComponent<UILabel>().text = "Equipped";
		}
		Move(equip.m_lbl_bag_btn, a_win, "m_btn_add_bag/m_lbl_bag_btn");
	}

	// The book's slots (found: number, name, icon or monster), its three tabs and the two info popups.
	static void CollectionBookWindow(GameObject a_win)
	{
		script_obj_collectionbook book = a_win.GetComponent<script_obj_collectionbook>();
		for (int i = 0; i < 6; i++)
		{
			GameObject slot = Slot(book.m_grid.gameObject, "slot_" + i, new[] { "Number", "Name" }, "Icon", "monster");
			slot.transform.Find("Slot_Empty").gameObject.AddComponent<UISprite>().spriteName = "slot_empty";
		}
		string[] tabs = { "Materials", "Items", "Monsters" };
		for (int i = 0; i < 3; i++)
			a_win.transform.Find("Categori/" + i + "/Label").gameObject.AddComponent<UILabel>().text = tabs[i];
		book.m_Btn_Close.AddComponent<UIButton>();
		foreach (string f in new[] { "icon", "number", "type", "name", "text" })
			Move((Component)typeof(script_obj_collectionbook).GetField("m_Info_mate_" + f).GetValue(book), a_win, "m_Panel_Info_mate/m_Info_mate_" + f);
		foreach (string f in new[] { "sprite", "number", "kind", "name", "type", "grid", "lv", "hp", "atk", "def", "text" })
			Move((Component)typeof(script_obj_collectionbook).GetField("m_Info_monster_" + f).GetValue(book), a_win, "m_Panel_Info_monster/m_Info_monster_" + f);
		GameObject collection = a_win.transform.Find("Collection").gameObject;
		collection.AddComponent<script_obj_Collection>();
		Fill(collection);
	}

	// A list slot: its labels and sprites by child path.
	static GameObject Slot(GameObject a_grid, string a_name, string[] a_labels, params string[] a_sprites)
	{
		GameObject slot = a_grid.transform.Find(a_name).gameObject;
		foreach (string l in a_labels)
			slot.transform.Find(l).gameObject.AddComponent<UILabel>();
		foreach (string s in a_sprites)
			slot.transform.Find(s).gameObject.AddComponent<UISprite>();
		return slot;
	}

	// What a gear slot shows: class, name, icon and the stats grid.
	static GameObject GearSlot(GameObject a_slot)
	{
		a_slot.transform.Find("State").gameObject.AddComponent<UIGrid>();
		foreach (string l in new[] { "State/lbl_atk", "State/lbl_def", "State/lbl_opt1", "State/lbl_opt2", "Class", "Name" })
			a_slot.transform.Find(l).gameObject.AddComponent<UILabel>();
		a_slot.transform.Find("Icon").gameObject.AddComponent<UISprite>();
		return a_slot;
	}
}
