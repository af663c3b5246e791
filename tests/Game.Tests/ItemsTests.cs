// Inventory, item info, equipment and the collection book, played from the camp.
using System.Linq;
using Xunit;

public class ItemsTests
{
	// A camp with the daily reward closed and the items a field run would have brought.
	static Play Camp(params string[] a_items)
	{
		Play p = new Play();
		p.ToCamp();
		p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1");
		foreach (string item in a_items)
		{
			string[] w = item.Split(' ');
			MainSystem.Get_Item(w[0], w[1], int.Parse(w[2]));
		}
		return p;
	}

	/// <summary>
	/// Returns the gear-bag key of the first equipment whose stored value starts with the given
	/// kind and an underscore, for example "weapon_101_".
	/// </summary>
	static string Gear(string a_kind)
	{
		return Memory.Instance.User_InvenEquipment.First(kv => kv.Value.StartsWith(a_kind + "_")).Key;
	}

	[Fact]
	public void Inventory_ListsByCategory_AndBagUpgradeRaisesSize()
	{
		using (Play p = Camp("mate 128 3", "gita 301 1"))
		{
			string s = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Inven", "wait 1");
			Assert.Contains("m_grid/mate=128/Name: Boar Meat", s);
			// The camp already holds one Boar Meat, so adding 3 shows x4.
			Assert.Contains("m_grid/mate=128/Count: x4", s);
			Assert.Contains("m_grid/mate=128/Type: Meat", s);
			Assert.Contains("m_txt_bag_size: Bag 1/20", s);
			// The bag grows by 5 slots per purchase; the first costs 5 stars, the next 10.
			Assert.Contains("m_lbl_add_bag: +5 slots", s);
			s = p.Do("click Panel_Inven(Clone) OnClick_Categori_Btn gita_all", "wait 1");
			Assert.Contains("m_grid/gita=301/Name: Spice Jar", s);
			Assert.DoesNotContain("mate=128", s);

			s = p.Do("click Panel_Inven(Clone) OnClick_Categori_Btn mate", "click Panel_Inven(Clone) OnClick_AddBagSize", "wait 1");
			Assert.Contains("Buy this?", s);
			Assert.Contains("m_obj_Coast/Label: 5", s);
			s = p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 1");
			Assert.Contains("Your bag got bigger!", s);
			Assert.Contains("m_txt_bag_size: Bag 1/25", s);
			// The 5-star purchase uses every star held, which is why the next one fails.
			Assert.Contains("m_lbl_Star: 0", s);

			// The next size costs 10 stars, and none are left.
			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_Inven(Clone) OnClick_AddBagSize", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 1");
			Assert.Contains("Not enough stars.", s);
			// The refused purchase leaves the bag at 25.
			Assert.Equal(25, Memory.Instance.User_Bag_Max);
		}
	}

	[Fact]
	public void ItemInfo_SellsTheChosenCount_AndUsesExpItems()
	{
		using (Play p = Camp("mate 128 3", "gita 302 5"))
		{
			string s = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Inven", "wait 1", "click Panel_Inven(Clone) Show_Item_Info mate=128", "wait 1");
			Assert.Contains("m_lbl_name: [Class 1] Boar Meat", s);
			Assert.Contains("m_lbl_text: Tough meat from the woods.", s);
			Assert.Contains("m_lbl_have_count: x4", s);
			// At slider 0 no count is chosen, so selling is refused with an alert.
			s = p.Do("set m_obj_sell_slider 0", "click Panel_ItemInfo(Clone) OnClick_ItemSell", "wait 1");
			Assert.Contains("Choose how many to sell.", s);
			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "set m_obj_sell_slider 0.5");
			Assert.Contains("m_lbl_sell_count: 2", s);
			// Half of 4 held is 2; at 2 coins each (a fifth of the price) that is 4 coins, so
			// money goes from 150 to 154 and 2 are left.
			Assert.Contains("m_lbl_sell_price: 4 coins", s);
			s = p.Do("click Panel_ItemInfo(Clone) OnClick_ItemSell", "wait 1");
			Assert.Contains("Sold 2 for 4 coins.", s);
			Assert.Contains("m_lbl_Money: 154", s);
			Assert.Contains("mate=128/Count: x2", s);

			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_Inven(Clone) OnClick_Categori_Btn gita_all", "click Panel_Inven(Clone) Show_Item_Info gita=302", "wait 1");
			Assert.Contains("m_btn_Use [button]", s);
			// Slider 1 uses all 5 exp items for 100 EXP, which lifts the player to level 3 with 10
			// of 100 toward level 4.
			s = p.Do("set m_obj_sell_slider 1", "click Panel_ItemInfo(Clone) OnClick_ItemUse", "wait 1");
			Assert.Contains("Used 5: +100 EXP", s);
			Assert.Contains("m_lbl_UserLv: 3", s);
			Assert.Contains("m_lbl_UserExp: 10/100", s);
			Assert.Equal(0, MainSystem.Load_InvenItem_Count("gita", "302"));
		}
	}

	[Fact]
	public void Equipment_WearTakeOffSellAndGearBag_ChangeTheCampStats()
	{
		using (Play p = Camp("weapon 103 1", "cloth 201 1", "cloth 202 1"))
		{
			string s = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Equip", "wait 1");
			Assert.Contains("Name: Iron Pan", s);
			Assert.Contains("State/lbl_opt2: Spirit damage +2", s);
			// Four pieces of gear are held: the starting ladle plus the three added by Camp.
			Assert.Contains("m_txt_bag_size: Gear 4/10", s);
			s = p.Do("click Panel_Equipment(Clone) OnClick_Equip " + Gear("weapon_101"), "wait 1");
			Assert.Contains("m_obj_weapon_main/Name: Wooden Ladle", s);
			// Red is the base attack, 6, and blue the gear's +3; equipping needs the item's class,
			// so the Iron Pan is refused next.
			Assert.Contains("m_lbl_UserAtk: [ff7777]6[ffffff]+[778fff]3", s);
			s = p.Do("click Panel_Equipment(Clone) OnClick_Equip " + Gear("weapon_103"), "wait 1");
			Assert.Contains("Your class is too low for this.", s);

			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1",
				"click Panel_Equipment(Clone) OnClick_ChangeInvenCategori c4", "click Panel_Equipment(Clone) OnClick_Equip " + Gear("cloth_201"),
				"click Panel_Equipment(Clone) OnClick_ChangeInvenCategori c3", "click Panel_Equipment(Clone) OnClick_Equip " + Gear("cloth_202"), "wait 1");
			Assert.Contains("m_lbl_UserDef: [ff7777]1[ffffff]+[778fff]3", s);
			Assert.Contains("m_lbl_UserOption: Beast damage +2 / Korean cooking +2 / All cooking +1 / Fryer cooking +1", s);
			string hat = Gear("cloth_202");
			s = p.Do("click Panel_Equipment(Clone) OnClick_UnEquip_BodyHead", "wait 1");
			Assert.Contains("Item taken off.", s);
			// Taking off the hat lowers gear defence from 3 to 2, so the hat gave +1.
			Assert.Contains("m_lbl_UserDef: [ff7777]1[ffffff]+[778fff]2", s);

			// Selling from the equipment panel opens the item info first; the sale itself is
			// confirmed there.
			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_Equipment(Clone) OnClick_Sell " + hat, "wait 1");
			Assert.Contains("Panel_ItemInfo(Clone)/m_lbl_name: [Class 1] Chef Hat", s);
			Assert.Contains("m_obj_staus/m_lbl_option2: Fryer cooking +1", s);
			s = p.Do("click Panel_ItemInfo(Clone) OnClick_ItemSell", "wait 1");
			Assert.Contains("Sold 1 for 8 coins.", s);
			Assert.Contains("m_txt_bag_size: Gear 3/10", s);

			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_Equipment(Clone) OnClick_AddBagSize", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 1");
			Assert.Contains("Your gear bag got bigger!", s);
			// The gear bag grows by 5, from 10 to 15.
			Assert.Contains("m_txt_bag_size: Gear 3/15", s);
		}
	}

	[Fact]
	public void CollectionBook_ShowsWhatWasFound_WithItsInfo()
	{
		using (Play p = Camp())
		{
			// Adding monster 901 to the book by hand marks it found without a run.
			Memory.Instance.User_Dogam_Monster.Add("901");
			string s = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Dogam", "wait 1");
			Assert.Contains("m_lbl_collect_count: Materials (1/3)", s);
			Assert.Contains("m_grid/1/Name: Boar Meat", s);
			Assert.Contains("m_grid/1/Number: 001", s);
			// Showing an unfound entry ("-") opens nothing, so the next click shows Boar Meat's
			// info.
			s = p.Do("click Panel_CollectionBook(Clone) ShowInfo -", "click Panel_CollectionBook(Clone) ShowInfo 1", "wait 1");
			Assert.Contains("m_Panel_Info_mate/m_Info_mate_name: [Class 1] Boar Meat", s);
			s = p.Do("click Panel_CollectionBook(Clone) CloseInfoWindow", "click Panel_CollectionBook(Clone) OnChange_Categori 2", "click Panel_CollectionBook(Clone) ShowInfo 21", "wait 1");
			Assert.Contains("m_lbl_collect_count: Monsters (1/3)", s);
			Assert.Contains("m_Info_monster_text: Found in: Camp Woods, Old Ruins", s);
			// Escape closes the open info window and leaves the book.
			s = p.Do("key escape", "wait 1");
			Assert.DoesNotContain("m_Panel_Info_monster", s);
		}
	}

	// Get_Item: a new material needs a free slot of the bag, more of one already held does not; taking the last
	// one out empties its slot; the gear bag refuses new gear once full.
	[Fact]
	public void GetItem_BagLimitsAndCounts()
	{
		using (Play p = Camp())
		{
			// One slot already holds Boar Meat, so a max of 2 leaves one free slot: 129 fits and
			// 130 is refused.
			Memory.Instance.User_Bag_Max = 2;
			Assert.True(MainSystem.Get_Item("mate", "129", 1));
			Assert.False(MainSystem.Get_Item("mate", "130", 1));
			Assert.Contains("Your bag is full.", p.Screen);
			Assert.True(MainSystem.Get_Item("mate", "128", 2));
			Assert.Equal(3, MainSystem.Load_InvenItem_Count("mate", "128"));
			// False takes items out; 5 is more than the 3 held, and the entry is still removed,
			// not left with a count.
			MainSystem.Get_Item("mate", "128", 5, false);
			Assert.False(Memory.Instance.User_Inven.ContainsKey("mate_128"));

			// New gear is added one piece at a time until the gear bag holds 10.
			while (Memory.Instance.User_InvenEquipment.Count < 10)
				Assert.True(MainSystem.Get_Item("cloth", "201", 1));
			Assert.False(MainSystem.Get_Item("cloth", "201", 1));
			Assert.Equal(10, Memory.Instance.User_InvenEquipment.Count);
			Assert.Contains("Your gear bag is full.", p.Screen);
		}
	}

	// The sell count is the slider's step: with 41 the first step is 1, not 0 (float rounding); the price is a fifth of
	// the item's, at least 1 coin.
	[Fact]
	public void SellCount_IsTheChosenStep_AndPriceAFifth()
	{
		using (Play p = Camp("mate 128 40", "mate 129 1"))
		{
			string s = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Inven", "wait 1", "click Panel_Inven(Clone) Show_Item_Info mate=128", "wait 1");
			Assert.Contains("m_lbl_have_count: x41", s);
			Assert.Contains("m_lbl_sell_count: 1", s);
			s = p.Do("click Panel_ItemInfo(Clone) OnClick_ItemSell", "wait 1");
			Assert.Contains("Sold 1 for 2 coins.", s);
			// Selling one step takes one of the 41, leaving 40, and pays 2 coins.
			Assert.Equal(40, MainSystem.Load_InvenItem_Count("mate", "128"));
			s = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_Inven(Clone) Show_Item_Info mate=129", "wait 1");
			// Material 129 is the one that shows the minimum price of 1 coin.
			Assert.Contains("m_lbl_sell_price: 1 coins", s);
		}
	}
}
