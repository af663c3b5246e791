// The field: the field list, a run and its result, played through the host from the camp.
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Tests reach the field from the camp and read every screen a run shows; the numbers in the damage
/// tests come from the maps' monsters and the gear the player wears.
/// </summary>
public class FieldTests
{
	// A player at the camp (tutorials done) with the field list open.
	static Play AtFieldList()
	{
		Play p = new Play();
		p.ToCamp();
		p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Field", "wait 1");
		return p;
	}

	// Chooses the map, goes, and watches the run until the result window shows: every screen seen, the result last.
	static string Run(Play p, string a_map, string a_speed = "Speed_1")
	{
		string seen = p.Do("click Panel_FieldList(Clone) OnClick_Map " + a_map, "click m_Field_Info OnClick_GoField", "wait 0.1",
			"click Scene_Field OnClick_GameSpeed " + a_speed);
		// Polls every quarter second, at most 200 times (50 seconds), until the result window
		// exists, keeping every screen so that the order of messages can be checked.
		for (int i = 0; i < 200 && Player.Find("Panel_FieldResult(Clone)") == null; i++)
			seen += p.Do("wait 0.25");
		return seen;
	}

	static List<int> Numbers(string a_screens, string a_label)
	{
		// Picks the number after each indexed label, for example "monster_dmg_0: 10" gives 10;
		// only a one-digit index after the underscore matches.
		return Regex.Matches(a_screens, a_label + @"_\d: (\d+)").Select(m => int.Parse(m.Groups[1].Value)).ToList();
	}

	[Fact]
	public void FieldList_ShowsAreasAndMaps_GoingTakesTheAP()
	{
		using (Play p = AtFieldList())
		{
			string list = p.Screen;
			Assert.Contains("m_obj_area_grid/1/Label_name_enable: Green Valley", list);
			Assert.Contains("m_obj_area_grid/2/lock <ui2_field_lock>", list);
			Assert.Contains("m_obj_map_grid/111/Label_no_enable: 1", list);
			// A map that is not yet open is listed under "-" with only its number, and clicking it
			// gives an alert instead of the info.
			Assert.Contains("m_obj_map_grid/-/Label_no_disable: 2", list);
			Assert.Contains("You cannot enter this map yet.", p.Do("click Panel_FieldList(Clone) OnClick_Map -"));
			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");
			Assert.Contains("m_map_name: Blue Coast", p.Do("click Panel_FieldList(Clone) MoveAreaButton Button_Next"));
			p.Do("click Panel_FieldList(Clone) MoveAreaButton Button_Back");

			string info = p.Do("click Panel_FieldList(Clone) OnClick_Map 111");
			Assert.Contains("m_Field_Info/m_lbl_map_name: Camp Woods", info);
			Assert.Contains("m_lbl_reward:  / Treasure box / New map", info);
			// Map 111 costs 2 AP: with 1 the player stays in Scene_Camp, and with 10 the field
			// starts at 8.
			Assert.Contains("m_lbl_use_ap: 2", info);
			Memory.Instance.User_AP = 1;
			Assert.Contains("Not enough AP.", p.Do("click m_Field_Info OnClick_GoField"));
			Assert.Equal("Scene_Camp", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Memory.Instance.User_AP = 10;
			string field = p.Do("click Panel_Alert(Clone) CloseWindow", "click m_Field_Info OnClick_GoField", "wait 1");
			Assert.Contains("m_lbl_AP: 8+0", field);
			Assert.Contains("Panel_Field/MapName/Label: Camp Woods", field);
		}
	}

	[Fact]
	public void Run_MonstersThenBossThenBoxes_TheLetterStartsItsStoryAtTheCamp()
	{
		using (Play p = AtFieldList())
		{
			// Clearing map 111 first gives its "New map" reward, which opens map 112.
			Run(p, "111");
			p.Do("click Panel_FieldResult(Clone) CloseWindow", "wait 2");
			string run = Run(p, "112", "Speed_2");
			Assert.Contains("Speed_2/On <ui_speed_on>", run);
			// Speed_2 sets the field player's speed to 320.
			Assert.Equal(320f, Memory.Instance.Field_Player_speed);
			Assert.NotEmpty(Numbers(run, "monster_dmg"));
			Assert.NotEmpty(Numbers(run, "player_dmg"));
			int boss = run.IndexOf("The boss appears!");
			// The boss shows before any box, and the Spice Jar box before the Torn Letter.
			Assert.True(boss > 0 && boss < run.IndexOf("Got Spice Jar!") && run.IndexOf("Got Spice Jar!") < run.IndexOf("Got Torn Letter!"));
			Assert.Contains("m_lbl_Title: Cleared!", p.Screen);
			Assert.Contains("903", Memory.Instance.User_Dogam_Monster);
			Assert.Equal(1, MainSystem.Load_InvenItem_Count("gita", "301"));
			Assert.Equal(1, MainSystem.Load_InvenItem_Count("field", "121"));

			// The letter's talk may start after the first two seconds at the camp, so the next
			// screen is added before searching.
			string camp = p.Do("click Panel_Congratulation(Clone) CloseWindow", "click Panel_FieldResult(Clone) CloseWindow_GoCamp", "wait 2");
			Assert.Equal("Scene_Camp", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Contains("m_obj_talk: A letter in the ruins...?", camp + p.Do("wait 2"));
		}
	}

	[Fact]
	public void Result_CoinItemsAndRecords_VideoOncePerCooldown_BoxesOnce_BackToTheList()
	{
		using (Play p = AtFieldList())
		{
			int money = Memory.Instance.User_Money;
			string result = Run(p, "111");
			Assert.Contains("Panel_FieldResult(Clone)/m_lbl_map_name: Camp Woods", result);
			// Map 111 pays 10 coins, and the result lists three items separated by commas the
			// first time, as its box is still unfound.
			Assert.Contains("m_lbl_money: 10 coins", result);
			Assert.Equal(3, Regex.Match(result, "m_lbl_Text: (.*)").Groups[1].Value.Split(',').Length);
			Assert.Equal(2, Memory.Instance.Record_Battle_Kill_monster);
			Assert.Equal(3, Memory.Instance.Record_Field_Get_Item);
			// "111=1" records that map 111's box was found; the second run below gets one item
			// fewer because of it.
			Assert.Contains("111=1", Memory.Instance.User_FieldBox);

			Assert.Contains("You got coins!", p.Do("click Panel_FieldResult(Clone) OnClick_AD", "wait 2"));
			// The video bonus adds 50 on top of the run's 10 coins.
			Assert.Equal(money + 10 + 50, Memory.Instance.User_Money);
			string camp = p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_FieldResult(Clone) CloseWindow", "wait 2");
			Assert.Equal("Scene_Camp", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
			Assert.Contains("Panel_FieldList(Clone)/m_map_name: Green Valley", camp);

			Assert.Contains("Treasure box (found)", p.Do("click Panel_FieldList(Clone) OnClick_Map 111"));
			result = Run(p, "111");
			// The box is not given again, so two items are listed, and the video button is gone
			// while its cooldown lasts.
			Assert.Equal(2, Regex.Match(result, "m_lbl_Text: (.*)").Groups[1].Value.Split(',').Length);
			Assert.DoesNotContain("m_btn_AD", p.Screen);
		}
	}

	// The map info leaves with the player: back at the camp after the run, the back key brings the exit window.
	[Fact]
	public void BackKeyAtTheCampAfterARun_ShowsTheExitWindow()
	{
		using (Play p = AtFieldList())
		{
			Run(p, "111");
			p.Do("click Panel_FieldResult(Clone) CloseWindow_GoCamp", "wait 2");
			Assert.Contains("Panel_Exit(Clone)/m_Panel/m_lbl_title: Quit", p.Do("key escape", "wait 1"));
		}
	}

	// Knife (sub weapon, atk 2, def 1, spirit damage +3) against map 112: slimes (spirit) 8+3 plus up to 20 %, boars (beast, def 1) 6,
	// the golem boss (spirit, level 3) 8-0.09+3 = 10; monsters hit the player for at least 1.
	[Fact]
	public void Damage_ByAttackDefenceAndTheGearOptionForTheMonstersKind()
	{
		using (Play p = new Play())
		{
			p.ToCamp();
			MainSystem.Get_Item("weapon", "102", 1);
			// The knife's gear key is found by its stored value and set as the sub weapon;
			// Calc_UserStatus then adds its stats before the run.
			Memory.Instance.User_Equip_Sub = Memory.Instance.User_InvenEquipment.First(kv => kv.Value.StartsWith("weapon_102")).Key;
			// Holding field item 112 lets the run go to map 112 without first clearing 111.
			MainSystem.Get_Item("field", "112", 1);
			MainSystem.Calc_UserStatus();
			p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Field", "wait 1");
			string run = Run(p, "112");
			List<int> dealt = Numbers(run, "monster_dmg");
			Assert.Contains(10, dealt);
			// 6, 10, 11 and 12 are the only values the comment's sums allow, so a stray bonus or a
			// missed option would fail here.
			Assert.All(dealt, d => Assert.Contains(d, new[] { 6, 10, 11, 12 }));
			Assert.All(Numbers(run, "player_dmg"), d => Assert.InRange(d, 1, 2));
		}
	}

	// The Lake Troll (atk 60, level 9) hits for 60 + 0.81 - (def 1 + 0.01) = 59 and the player's 30 HP end the run lost.
	[Fact]
	public void LostRun_WhenThePlayersHpReachesZero()
	{
		using (Play p = new Play())
		{
			p.ToCamp();
			// Field item 121 opens map 121 in the next area, which is reached with Button_Next.
			MainSystem.Get_Item("field", "121", 1);
			p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Field", "wait 1",
				"click Panel_FieldList(Clone) MoveAreaButton Button_Next");
			string run = Run(p, "121");
			Assert.Contains(59, Numbers(run, "player_dmg"));
			Assert.Contains("m_lbl_Title: Defeated...", p.Screen);
			Assert.Equal(1, Memory.Instance.Record_Battle_Kill_player);
			p.Do("click Panel_FieldResult(Clone) CloseWindow", "wait 2");
			// After a lost run, closing the result restores the player's HP to the maximum.
			Assert.Equal(Memory.Instance.User_Mhp, Memory.Instance.User_Hp);
		}
	}

	// Drops and monsters are picked by weight: a zero weight never, the others in proportion.
	[Fact]
	public void Drops_ByWeight()
	{
		ProbCalc2 pick = new ProbCalc2(new[] { "1", "2", "3" }, new[] { 1, 0, 3 });
		// Slot 0 is never used; picks are parsed straight to indices 1 to 3.
		int[] count = new int[4];
		for (int i = 0; i < 4000; i++)
			count[int.Parse(pick.GetNext())]++;
		Assert.Equal(0, count[2]);
		// Weight 3 of a total 4 expects 3000 of 4000 draws; 2800 to 3200 allows for chance, as no
		// seed is set here.
		Assert.InRange(count[3], 2800, 3200);
	}
}
