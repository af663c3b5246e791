// The camp's NPCs: the mart, the hair shop, the class-up test and Dorong's video, opened from the NPC menu.
using System;
using Xunit;

/// <summary>
/// Each test but the last starts from a registered player in the camp and opens an NPC through
/// Panel_CampNpc OnClick_Npc; the last needs only a started game.
/// </summary>
public class NpcsTests
{
	// A camp with the daily reward closed.
	static Play Camp()
	{
		Play p = new Play();
		p.ToCamp();
		// Unlike Play.InCamp, only the reward popup is closed here; the daily event panel is left
		// as it is.
		p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1");
		return p;
	}

	[Fact]
	public void Mart_ListsByCategory_InfoShowsPriceAndClass_BuyTakesStarsAndRefusesWhenShort()
	{
		using (Play p = Camp())
		{
			// The mate category lists the ingredients and the spice jar shows only under gita, so
			// each category filters the grid.
			string s = p.Do("click Panel_CampNpc OnClick_Npc Btn_Mart", "wait 1", "click Panel_Shop_Mart(Clone) OnChange_Categori mate", "wait 1");
			Assert.Contains("m_grid/2/Content/Name: Prime Beef x1", s);
			Assert.Contains("m_grid/2/Content/Price_value: 2", s);
			Assert.DoesNotContain("Spice Jar", s);
			s = p.Do("click Panel_Shop_Mart(Clone) OnChange_Categori gita", "wait 1");
			Assert.Contains("Content/Name: Spice Jar x1", s);

			// The category is set again before the info opens, so item 2 is taken from the
			// ingredient grid.
			s = p.Do("click Panel_Shop_Mart(Clone) OnChange_Categori mate", "click Panel_Shop_Mart(Clone) OnClick_ItemInfo 2", "wait 1");
			// The info name carries the item's class in brackets, here 1.
			Assert.Contains("m_Panel_info/m_Item_Info_name: [Class 1] Prime Beef x1", s);
			Assert.Contains("m_Panel_info/m_Item_price_icon <ui_icon_star>", s);
			s = p.Do("click m_Panel_info OnClick_BuyItem", "wait 1");
			Assert.Contains("Thank you for buying!", s);
			// Prime Beef costs 2 stars, so 5 stars drop to 3 and one item 130 is added.
			Assert.Contains("m_lbl_Star: 3", s);
			Assert.Equal(1, MainSystem.Load_InvenItem_Count("mate", "130"));

			// A second purchase takes the stars to 1 and item 130 to 2.
			p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Shop_Mart(Clone) OnClick_ItemInfo 2", "click m_Panel_info OnClick_BuyItem", "wait 1", "click Panel_Alert(Clone) CloseWindow");
			// With 1 star the 2-star price can't be paid: the alert refuses, and both the stars
			// and item 130 stay as they were.
			s = p.Do("click Panel_Shop_Mart(Clone) OnClick_ItemInfo 2", "click m_Panel_info OnClick_BuyItem", "wait 1");
			Assert.Contains("Not enough stars.", s);
			Assert.Contains("m_lbl_Star: 1", s);
			Assert.Equal(2, MainSystem.Load_InvenItem_Count("mate", "130"));
		}
	}

	[Fact]
	public void HairShop_BuyingAndWearingAHead_ChangeTheCampAvatar_AndAreSaved()
	{
		using (Play p = Camp())
		{
			// In the hair grid the worn head reads Wearing, a buyable one shows its coin price and
			// a locked one its condition.
			string s = p.Do("click Panel_CampNpc OnClick_Npc Btn_Hair", "click Panel_Shop_Hair(Clone) OnChange_Categori hair", "wait 1");
			Assert.Contains("m_grid/11/Label_Count: Wearing", s);
			Assert.Contains("m_grid/12/btn_buy/Label_Price: 50", s);
			Assert.Contains("m_grid/13/Label_Condi: Reach level 2", s);

			// Buying a head also wears it: the camp avatar turns to head_102 and 50 coins are
			// taken, leaving 100.
			s = p.Do("click Panel_Shop_Hair(Clone) OnClick_SelectItem 12", "click Panel_Shop_Hair(Clone) OnClick_BuyItem", "wait 1");
			Assert.Contains("Your look has changed!", s);
			Assert.Contains("m_obj_UserAvata/m_obj_head <head_102>", s);
			Assert.Contains("m_lbl_Money: 100", s);

			// Wearing the owned head 11 again costs nothing, and head 12 then reads Owned rather
			// than Wearing.
			s = p.Do("click Panel_Shop_Hair(Clone) OnClick_SelectItem 11", "click Panel_Shop_Hair(Clone) OnClick_UseItem", "wait 1");
			Assert.Contains("m_obj_UserAvata/m_obj_head <head_101>", s);
			Assert.Contains("m_grid/12/Label_Count: Owned", s);
			Assert.Empty(UnityEngine.Engine.Exceptions);

			// Wearing an owned head is saved as buying one is.
			p.Again();
			// After the restart the avatar shows head_101, the last head worn, not the last one
			// bought.
			Assert.Contains("m_obj_UserAvata/m_obj_head <head_101>", p.Do("click Scene_Title OnClick_GameStart", "wait 5"));
		}
	}

	[Fact]
	public void NpcMarks_ShowAHeadToGetOrBuy_AndAnOpenClassTest()
	{
		using (Play p = Camp())
		{
			// 150 coins buy the 50-coin head; level 1 is short of the class test (level 9).
			Assert.Contains("Btn_Hair/Point <ui2_icon_new>", p.Screen);
			Assert.DoesNotContain("Btn_ClassUp/Point", p.Screen);
			string s = p.Do("click Panel_CampNpc OnClick_Npc Btn_Hair", "click Panel_Shop_Hair(Clone) OnClick_SelectItem 12", "click Panel_Shop_Hair(Clone) OnClick_BuyItem", "wait 1");
			// After the only head that coins can buy is bought, the mark goes away.
			Assert.DoesNotContain("Btn_Hair/Point", s);

			// Level 2 meets the last head's condition: it can be got, and then nothing is new.
			Memory.Instance.User_Lv = 2;
			Assert.Contains("Btn_Hair/Point <ui2_icon_new>", p.Do("wait 1"));
			// A head whose condition is met is taken with OnClick_GetItem, not bought.
			s = p.Do("click Panel_Shop_Hair(Clone) OnClick_SelectItem 13", "click Panel_Shop_Hair(Clone) OnClick_GetItem", "wait 1");
			Assert.Contains("You got a new look!", s);
			Assert.DoesNotContain("Btn_Hair/Point", s);

			Memory.Instance.User_Lv = 9;
			// At level 9 the class test is open and its NPC button gets the new mark.
			Assert.Contains("Btn_ClassUp/Point <ui2_icon_new>", p.Do("wait 1"));
		}
	}

	[Fact]
	public void ClassUp_FailedTestKeepsTheCooldown_PassedTestRaisesTheClass()
	{
		using (Play p = Camp())
		{
			Memory.Instance.User_Lv = 9;
			string s = p.Do("click Panel_CampNpc OnClick_Npc Btn_ClassUp", "wait 1");
			// s was taken before TalkThrough, so it still holds the text shown when the NPC
			// opened.
			p.TalkThrough();
			Assert.Contains("m_lbl_npc_talk: Cook a Korean dish worth 40 points!", s);
			// The preview reward of 100 is the coin amount checked after the pass below.
			Assert.Contains("m_obj_BosangPrev/reward_0/Name: 100", s);

			// Boar Meat makes a 14-point dish: failed.
			s = p.Do("click Panel_Class_Up(Clone) OnClick_TryButton", "click slot_0 OnClick_Select_Main_Mate", "click m_obj_Panel_SelectMate OnClick_SelectItem mate=128=1",
				"click slot_0 OnClick_Cook", "wait 10");
			// 14 points fall short of the 40 the test asks for.
			Assert.Contains("m_cook_point: 14 pts", s);
			s = p.Do("click m_obj_Panel_CookResult CloseWindow", "wait 1");
			// The test result shows only once the cook result window is closed.
			Assert.Contains("m_TestReward_Title: Failed", s);
			s = p.Do("click Panel_Class_Up(Clone) OnClick_CloseTestResult", "wait 1");
			// After a failure the class-up mark goes away while the cooldown runs.
			Assert.DoesNotContain("Btn_ClassUp/Point", s);

			// The cooldown holds after the game is started again; stars end it.
			p.Again();
			// The title goes straight to the camp since the save already holds a registered
			// player.
			p.Do("click Scene_Title OnClick_GameStart", "wait 5");
			p.TalkThrough();
			// The level is set to 9 again after the restart, before the NPC is opened.
			Memory.Instance.User_Lv = 9;
			s = p.Do("click Panel_CampNpc OnClick_Npc Btn_ClassUp", "wait 2");
			Assert.Contains("m_lbl_npc_talk: Rest a while. Try again in ", s);
			// Ending the cooldown at once costs 3 stars, paid through the confirm.
			Assert.Contains("m_lbl_RetryNow_Price: 3", s);
			s = p.Do("click Panel_Class_Up(Clone) OnClick_ReTryNow", "click Panel_Confirm(Clone) OnClick_Ok", "wait 1");
			Assert.Contains("You can take the test again now.", s);
			Assert.Contains("m_obj_try_button [button]", s);
			// Stars and coins are read after the retry is paid, so the coin check below measures
			// only the test itself.
			int stars = Memory.Instance.User_Star, coins = Memory.Instance.User_Money;

			// Prime Beef makes a dish worth more than 40: passed.
			MainSystem.Get_Item("mate", "130", 1);
			s = p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Class_Up(Clone) OnClick_TryButton", "click slot_0 OnClick_Select_Main_Mate",
				"click m_obj_Panel_SelectMate OnClick_SelectItem mate=130=1", "click slot_0 OnClick_Cook", "wait 10", "click m_obj_Panel_CookResult CloseWindow", "wait 1");
			Assert.Contains("m_TestReward_Title: Passed!", s);
			// A pass raises the class to 2 and sets max AP to 11 and the AP bonus to 5 in the same
			// step.
			Assert.Equal(2, Memory.Instance.User_Class);
			Assert.Equal(11, Memory.Instance.User_AP_MAX);
			Assert.Equal(5, Memory.Instance.User_AP_Bonus);
			// The expected coins are the amount read before the try, less 5 and plus the 100
			// reward.
			Assert.Equal(coins - 5 + 100, Memory.Instance.User_Money);
			// The pass also gives gear item 202.
			Assert.Equal(1, MainSystem.Load_InvenEquipItem_Count("cloth", "202"));
			s = p.Do("click Panel_Class_Up(Clone) OnClick_CloseTestResult", "wait 1");
			Assert.Contains("Congratulations! Your class went up.", s);
			Assert.Contains("m_lbl_UserClass: [Class 2]", s);
		}
	}

	[Fact]
	public void ClassUp_Requirements_LevelBagAndLastClass()
	{
		using (Play p = Camp())
		{
			// Level 8 is one short of the need, so no try button is shown.
			Memory.Instance.User_Lv = 8;
			string s = p.Do("click Panel_CampNpc OnClick_Npc Btn_ClassUp", "wait 1");
			p.TalkThrough();
			Assert.Contains("m_lbl_npc_talk: Come back at level 9.", s);
			Assert.DoesNotContain("m_obj_try_button [button]", s);

			// A test dish is gear: 3 free places in the gear bag are needed.
			Memory.Instance.User_Lv = 9;
			// The gear bag max is set 2 above its current count, one place short of the 3 that the
			// test needs.
			Memory.Instance.User_BagEquip_Max = Memory.Instance.User_InvenEquipment.Count + 2;
			s = p.Do("click Panel_Class_Up(Clone) CloseWindow", "click Panel_CampNpc OnClick_Npc Btn_ClassUp", "click Panel_Class_Up(Clone) OnClick_TryButton", "wait 1");
			Assert.Contains("Make room for 3 items in your gear bag.", s);
			// The recipe list stays closed when the bag check fails.
			Assert.DoesNotContain("m_obj_Panel_recipe_list/m_lbl_recipe_Title", s);

			Memory.Instance.User_Class = 2;
			s = p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Class_Up(Clone) CloseWindow", "click Panel_CampNpc OnClick_Npc Btn_ClassUp", "wait 1");
			// Class 2 counts as the highest class, so the NPC says so and its mark stays hidden
			// even at level 9.
			Assert.Contains("m_lbl_npc_talk: You have reached the highest class.", s);
			Assert.DoesNotContain("Btn_ClassUp/Point", s);
		}
	}

	[Fact]
	public void Dorong_VideoGivesItsRewardOncePerCooldown_AndShowsTheTimeLeft()
	{
		using (Play p = Camp())
		{
			string s = p.Do("click Panel_CampNpc OnClick_Npc Btn_Dorong", "wait 1");
			// Before any video, the cooldown label asks for one.
			Assert.Contains("m_lbl_cooltime: Watch a video", s);
			s = p.Do("click Panel_Dorong_Ads(Clone) OnClick_AD", "wait 2");
			Assert.Contains("You got stars!", s);
			// The video gives 1 star, from 5 to 6, and closes the Dorong panel.
			Assert.Contains("m_lbl_Star: 6", s);
			Assert.DoesNotContain("Panel_Dorong_Ads(Clone)", s);

			s = p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_CampNpc OnClick_Npc Btn_Dorong", "wait 2", "click Panel_Dorong_Ads(Clone) OnClick_AD", "wait 2");
			// A second try shows the countdown at 29 minutes and some fifty seconds after the few
			// seconds of waits; the video is refused and the stars stay at 6.
			Assert.Contains("m_lbl_cooltime: 00:29:5", s);
			Assert.Contains("No video right now. Try later.", s);
			Assert.Contains("m_lbl_Star: 6", s);
		}
	}

	[Fact]
	public void CheckCondition_EachKindComparesItsRecordWithTheNeed()
	{
		using (new Play())
		{
			// Each pair is a condition kind with a setter for the record it is compared with;
			// point goes through Save_HighScore in slot 0.
			var kinds = new (string, Action<int>)[] {
				("login", v => Memory.Instance.Record_Login_Count = v),
				("point", v => MainSystem.Save_HighScore(0, v.ToString())),
				("grade3", v => Memory.Instance.Record_Cook_grade_3 = v),
				("grade4", v => Memory.Instance.Record_Cook_grade_4 = v),
				("grade5", v => Memory.Instance.Record_Cook_grade_5 = v),
				("die", v => Memory.Instance.Record_Battle_Kill_player = v),
				("ads", v => Memory.Instance.Record_VideoAds_View = v),
				("lv", v => Memory.Instance.User_Lv = v),
				("backup", v => Memory.Instance.Record_Backup_Count = v),
			};
			// For each kind a record of 4 against a need of 5 fails and 5 meets it, so a record
			// equal to the need passes.
			foreach (var (kind, set) in kinds)
			{
				set(4);
				Assert.False(MainSystem.CheckCondition(kind + "=5"), kind);
				set(5);
				Assert.True(MainSystem.CheckCondition(kind + "=5"), kind);
			}
			// An unknown kind is false even with a need of 0.
			Assert.False(MainSystem.CheckCondition("unknown=0"));
		}
	}
}
