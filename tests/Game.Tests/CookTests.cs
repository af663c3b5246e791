// Cooking: the cook panel, the material picker, cooking with its result, review and share, and the tool upgrade.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a fresh Play in a using block and reaches the cook panel through OpenCook, so
/// tests share no state; where a test calls p.Again(), the asserts after it check what came back
/// from the save rather than what is still in memory.
/// </summary>
public class CookTests
{
	// From the camp (tutorials done, the daily reward closed) to the cook panel.
	static string OpenCook(Play p)
	{
		p.ToCamp();
		// The daily reward window must be closed first, because the camp menu button is clicked
		// through the Panel_MainCamp path and the screens that follow are what the caller asserts
		// on.
		return p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Cook", "wait 1");
	}

	// Picks the main material of a recipe slot and cooks; returns the result window once its show has ended.
	static string Cook(Play p, string a_slot, string a_mate)
	{
		// The picker is opened from the slot, and the material is chosen by its picker key, for
		// example "mate=128=1" for the Boar Meat the camp already holds.
		p.Do("click " + a_slot + " OnClick_Select_Main_Mate", "wait 1", "click m_obj_Panel_SelectMate OnClick_SelectItem " + a_mate, "wait 1");
		// Eight seconds covers the whole result show, so the returned screen already holds the
		// result window's final labels, not a half-played animation.
		return p.Do("click " + a_slot + " OnClick_Cook", "wait 8");
	}

	[Fact]
	public void CookPanelListsTheHeldRecipesByToolWithMaterialsAndMartPrice()
	{
		using (Play p = new Play())
		{
			// On entry the player is level 1 with the fryer ("tui") at Lv.0 and the pan locked,
			// which is why no upgrade button exists yet and the level-2 condition text shows
			// instead.
			string menu = OpenCook(p);
			Assert.Contains("m_obj_Panel_menu/tui/Sprite_Panel/Label_lv: Lv.0", menu);
			Assert.Contains("m_obj_Panel_menu/pan/Sprite_Panel/Lock_icon <ui_icon_lock>", menu);
			Assert.Contains("m_lbl_condition_level: Tool upgrades open at level 2.", menu);
			Assert.DoesNotContain("Btn_Upgrade", menu);
			// Picking a locked tool opens an alert rather than the list; it must be closed before
			// the next click or that click would land behind it.
			Assert.Contains("Your class is too low for this tool.", p.Do("click Panel_Cook(Clone) OnClick_Select_Tool pan", "wait 1"));

			string list = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_Cook(Clone) OnClick_Select_Tool tui", "wait 1");
			Assert.Contains("m_lbl_ListPanel_Title: Fryer recipes", list);
			Assert.Contains("Recipe_0/m_lbl_recipe_title: Fried", list);
			Assert.Contains("Recipe_0/m_obj_enable/m_lbl_mate_main_name: Main: Meat", list);
			// "(0/1)" is held over needed, and the [000000] colour prefix is the one shown here
			// for a material that can still be bought at the mart.
			Assert.Contains("Recipe_0/m_obj_enable/m_mate_sub_list_0/Label_MateName: [000000]Wild Herb (0/1)", list);
			Assert.Contains("Recipe_0/m_obj_enable/m_mate_sub_list_0/Label_MateCount: 5 coins each", list);
			// The recipe's coin cost is the shortfall bought at the mart: 1 missing Wild Herb × 5
			// coins = 5; Tempura below needs 2, so 2 × 5 = 10.
			Assert.Contains("Recipe_0/m_obj_enable/m_lbl_recipe_coin: 5", list);
			Assert.Contains("Recipe_1/m_lbl_recipe_title:  Tempura", list);
			Assert.Contains("Recipe_1/m_obj_enable/m_lbl_recipe_coin: 10", list);
			// Only the two recipes the fryer offers at this level are listed, so a third row or
			// the "Secret" recipe named in the upgrade tip must not appear.
			Assert.DoesNotContain("Recipe_2", list);
			Assert.DoesNotContain("Secret", list);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void PickerOffersTheMainMaterialsAndCookingRefusesWhatIsMissing()
	{
		using (Play p = new Play())
		{
			OpenCook(p);
			// Item 131 is added only to prove the picker filters it out: it is not a Meat, and the
			// picker offers only the slot's main category.
			MainSystem.Get_Item("mate", "131", 1);
			p.Do("click Panel_Cook(Clone) OnClick_Select_Tool tui", "wait 1");
			// Cooking with an empty main slot is refused with an alert before any cost is checked.
			Assert.Contains("Choose a main material first.", p.Do("click Recipe_0 OnClick_Cook", "wait 1"));

			string pick = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Recipe_0 OnClick_Select_Main_Mate", "wait 1");
			Assert.Contains("m_obj_Panel_SelectMate/m_lbl_title: Main: Meat", pick);
			Assert.Contains("m_grid/mate=128=1/Name: Boar Meat", pick);
			// The search is cut to start at the picker panel, so a "River Fish" elsewhere on
			// screen (for example in the inventory text) cannot make the check fail.
			Assert.DoesNotContain("River Fish", pick.Substring(pick.IndexOf("m_obj_Panel_SelectMate")));
			string chosen = p.Do("click m_obj_Panel_SelectMate OnClick_SelectItem mate=128=1", "wait 1");
			Assert.Contains("Recipe_0/m_obj_enable/m_lbl_mate_main_name: Boar Meat (x1)", chosen);
			// Choosing a material closes the picker and writes the choice and its count into the
			// recipe slot.
			Assert.DoesNotContain("m_obj_Panel_SelectMate/", chosen);

			// With zero coins the 5-coin mart shortfall cannot be paid, so the cook is refused and
			// nothing is consumed or counted, as the next two asserts check.
			Memory.Instance.User_Money = 0;
			Assert.Contains("Not enough coins.", p.Do("click Recipe_0 OnClick_Cook", "wait 1"));
			Assert.Equal(1, MainSystem.Load_InvenItem_Count("mate", "128"));
			Assert.Equal(0, Memory.Instance.Record_Cook_Count);
		}
	}

	[Fact]
	public void CookingTakesTheCostsAndShowsGradePointsReviewAndShare()
	{
		using (Play p = new Play())
		{
			OpenCook(p);
			p.Do("click Panel_Cook(Clone) OnClick_Select_Tool tui", "wait 1");
			string result = Cook(p, "Recipe_0", "mate=128=1");
			// The grade's points are random, so the test reads the stored high score for recipe 0
			// and expects that same number everywhere the result shows it.
			string points = MainSystem.Load_HighScore(0);
			Assert.Contains("m_cook_name: Fried Boar Meat", result);
			Assert.Contains("m_cook_point: " + points + " pts", result);
			// Exp starts at 0 and level 1 needs 30, so the bar shows the new points over 30, and
			// User_Exp below equals the points.
			Assert.Contains("m_cook_exp: " + points + "/30", result);
			Assert.Contains("m_panel_review/m_lbl_npc_name: ", result);
			Assert.Contains("m_panel_review/m_lbl_review: ", result);
			// 150 coins at the camp less the 5-coin Wild Herb bought for the recipe leaves 145.
			Assert.Contains("m_lbl_Money: 145", result);
			Assert.Contains("m_lbl_AP: 9+0", result);
			Assert.Contains("m_lbl_highscore_cook: Best: Fried Boar Meat (" + points + " pts)", result);
			Assert.Equal(0, MainSystem.Load_InvenItem_Count("mate", "128"));
			Assert.Equal(1, Memory.Instance.Record_Cook_Count);
			// Exactly one grade counter from 1 to 3 goes up; at fryer Lv.0 grades 4 and 5 are not
			// reached, as GradesFourAndFiveNeedTheRecipesToolLevel shows.
			Assert.Equal(1, Memory.Instance.Record_Cook_grade_1 + Memory.Instance.Record_Cook_grade_2 + Memory.Instance.Record_Cook_grade_3);
			Assert.Contains("|Fried Boar Meat|", Memory.Instance.History_Cook[0]);
			// Each history entry is a pipe-separated record that ends with the points, for example
			// "...|Fried Boar Meat|23".
			Assert.EndsWith("|" + points, Memory.Instance.History_Cook[0]);
			Assert.Equal(int.Parse(points), Memory.Instance.User_Exp);

			string card = p.Do("click Panel_CookResult(Clone) OnClick_TwitterShare", "wait 1");
			Assert.Contains("Panel_SNS(Clone)/m_lbl_cookname: Kitchen Helper Chef cooked Fried Boar Meat for " + points + " pts!", card);
			// The post is recorded as "points pts|dish name" in TwitterManager.Posts, so the share
			// can be checked without any network.
			Assert.Contains(points + " pts|Fried Boar Meat", TwitterManager.Posts);

			string back = p.Do("click Panel_CookResult(Clone) CloseWindow", "wait 1");
			Assert.DoesNotContain("Panel_CookResult", back);
			// Closing the result empties the slot again, which is why the main-material label
			// returns to its "Main: Meat" prompt.
			Assert.Contains("Recipe_0/m_obj_enable/m_lbl_mate_main_name: Main: Meat", back);
			p.Again();
			// After the restart the same points come back, so the high score was written to the
			// save.
			Assert.Equal(points, MainSystem.Load_HighScore(0));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void ExpReachingTheNextLevelLevelsUpWithEffectAndBonus()
	{
		using (Play p = new Play())
		{
			OpenCook(p);
			// One short of the 30 needed: any cook adds at least one point, so this cook reaches
			// the next level.
			Memory.Instance.User_Exp = 29;
			p.Do("click Panel_Cook(Clone) OnClick_Select_Tool tui", "wait 1");
			// The bar shows the cap 30/30, and the asserts after it show the level rising to 2
			// with exp reset to 0.
			Assert.Contains("m_cook_exp: 30/30", Cook(p, "Recipe_0", "mate=128=1"));
			Assert.Equal(2, Memory.Instance.User_Lv);
			Assert.Equal(0, Memory.Instance.User_Exp);

			// The level-up effect appears only after the result window closes; two seconds let its
			// button and the new level label show.
			string fx = p.Do("click Panel_CookResult(Clone) CloseWindow", "wait 2");
			Assert.Contains("FX_LevelUp/m_btn_close [button]", fx);
			Assert.Contains("m_lbl_UserLv: 2", fx);
			Assert.Contains("Level up! / AP +5  Star +1  Coin +50", p.Do("click FX_LevelUp CloseLevelUP", "wait 1"));
			// 150 at the camp, less 5 for the Wild Herb, plus the 50-coin level bonus gives 195.
			Assert.Equal(150 - 5 + 50, Memory.Instance.User_Money);
			Assert.Equal(5, Memory.Instance.User_AP_Bonus);
		}
	}

	[Fact]
	public void UpgradingAToolTakesThePriceKeepsTheLevelAndRefusesWithoutTheItem()
	{
		using (Play p = new Play())
		{
			OpenCook(p);
			// Level 2 opens tool upgrades, but the panel is built on open, so it is closed and
			// reopened to pick the level up; TalkThrough clears the talk that then shows.
			Memory.Instance.User_Lv = 2;
			p.Do("click Panel_Cook(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Cook", "wait 1");
			p.TalkThrough();
			string popup = p.Do("click Panel_Cook(Clone) UpdateTools tui", "wait 1");
			Assert.Contains("m_Panel/m_lbl_name: Fryer Lv.0", popup);
			Assert.Contains("m_Panel/m_lbl_tip: Fryer Lv.1 unlocks: Fried,Secret", popup);
			// Lv.0 to Lv.1 costs 50 coins and no item, so the upgrade below takes 150 to 100.
			Assert.Contains("Btn_Try/m_lbl_price_value: 50", popup);

			string done = p.Do("click Panel_Cook_Upgrade(Clone) OnClick_Try", "wait 1");
			Assert.Contains("Your tool was upgraded!", done);
			Assert.Contains("m_obj_Panel_menu/tui/Sprite_Panel/Label_lv: Lv.1", done);
			Assert.Contains("m_lbl_Money: 100", done);

			string next = p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_Cook(Clone) UpdateTools tui", "wait 1");
			// The next level needs 2 Wild Herb and none are held, shown in red ([ff0000]), so the
			// try is refused.
			Assert.Contains("m_lbl_need_item: [ff0000][Wild Herb] (0/2)", next);
			Assert.Contains("Not enough materials.", p.Do("click Panel_Cook_Upgrade(Clone) OnClick_Try", "wait 1"));
			// Escape closes only the topmost upgrade popup and leaves the cook panel open.
			string closed = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "key escape", "wait 1");
			Assert.DoesNotContain("Panel_Cook_Upgrade", closed);
			Assert.Contains("Panel_Cook(Clone)", closed);

			// After the restart the tool level and the money must match the saved ones; the
			// refused try changed neither.
			p.Again();
			Assert.Equal(1, Memory.Instance.User_Tool_Level["tui"]);
			Assert.Equal(100, Memory.Instance.User_Money);
		}
	}

	[Fact]
	public void MartMaterialsChargeOnlyTheShortfallAndUseWhatIsHeld()
	{
		using (Play p = new Play())
		{
			OpenCook(p);
			// One Wild Herb (129) is held, so Tempura's need of 2 shows 1/2 and only the missing
			// one is charged: 1 × 5 = 5 coins.
			MainSystem.Get_Item("mate", "129", 1);
			string list = p.Do("click Panel_Cook(Clone) OnClick_Select_Tool tui", "wait 1");
			Assert.Contains("Recipe_1/m_obj_enable/m_mate_sub_list_0/Label_MateName: [000000]Wild Herb (1/2)", list);
			Assert.Contains("Recipe_1/m_obj_enable/m_lbl_recipe_coin: 5", list);
			Cook(p, "Recipe_1", "mate=128=1");
			// 150 − 5 = 145, and the held herb is used up by the same cook.
			Assert.Equal(145, Memory.Instance.User_Money);
			Assert.Equal(0, MainSystem.Load_InvenItem_Count("mate", "129"));
		}
	}

	[Fact]
	public void GradesFourAndFiveNeedTheRecipesToolLevel()
	{
		using (Play p = new Play())
		{
			OpenCook(p);
			// Max level, ample AP, coins and 30 of material 130 let 24 cooks run back to back
			// without a level-up or cost stopping them.
			Memory.Instance.User_Lv = Memory.Instance.User_MaxLv;
			Memory.Instance.User_AP = 99;
			Memory.Instance.User_Money = 9999;
			MainSystem.Get_Item("mate", "130", 30);
			p.Do("click Panel_Cook(Clone) OnClick_Select_Tool tui", "wait 1");
			// At fryer Lv.0 all 12 cooks fall into grades 1 to 3.
			CookMany(p, 12);
			Assert.Equal(12, Memory.Instance.Record_Cook_grade_1 + Memory.Instance.Record_Cook_grade_2 + Memory.Instance.Record_Cook_grade_3);

			// Raising the fryer to level 9 opens grades 4 and 5; the test expects at least one of
			// the next 12 cooks to reach them.
			Memory.Instance.User_Tool_Level["tui"] = 9;
			CookMany(p, 12);
			Assert.Equal(24, Memory.Instance.Record_Cook_Count);
			Assert.True(Memory.Instance.Record_Cook_grade_4 + Memory.Instance.Record_Cook_grade_5 > 0);
			Assert.Empty(Engine.Exceptions);
		}
	}

	/// <summary>
	/// Repeats Cook on slot 0 with material 130 and closes the result each time, so the next cook
	/// starts from the cook panel.
	/// </summary>
	static void CookMany(Play p, int a_count)
	{
		for (int i = 0; i < a_count; i++)
		{
			Cook(p, "Recipe_0", "mate=130=1");
			p.Do("click Panel_CookResult(Clone) CloseWindow", "wait 1");
			// Any number of congratulation windows may follow a cook, and each one is closed
			// before the next Cook clicks the slot.
			while (Player.Find("Panel_Congratulation(Clone)") != null)
				p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1");
		}
	}
}
