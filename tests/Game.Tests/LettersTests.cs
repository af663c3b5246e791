// Letters, mail, the record window and renaming, the cook history, the staff credits.
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new registered player in the camp, drives the windows with click and wait
/// commands, and ends by requiring Engine.Exceptions to be empty, so a script error anywhere in the
/// flow fails it.
/// </summary>
public class LettersTests
{
	[Fact]
	public void LetterListNamesTheHeldLettersAndPlaysTheirTalk()
	{
		using (Play p = Play.InCamp())
		{
			// Letter 702 is put in the inventory before the menu opens, so the list reads it as
			// held, while 703 is left out to give the locked case.
			MainSystem.Get_Item("latter", "702", 1);
			// The list opens on the NPC panel with no grid, so a category must be picked before
			// any letter is listed.
			string npc = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Menu", "click Panel_Menu(Clone) OnClick_Btn Btn_StoryList", "wait 1");
			Assert.Contains("Panel_Latter_List(Clone)/m_NPC_Panel/latter [button]", npc);
			Assert.DoesNotContain("m_list_grid", npc);

			// Picking the latter category hides the NPC panel and fills m_list_grid: a held letter
			// gets its name and a clickable slot, an unheld one shows ??? and no button.
			string list = p.Do("click Panel_Latter_List(Clone) OnChange_Categori latter", "wait 1");
			Assert.DoesNotContain("m_NPC_Panel", list);
			Assert.Contains("m_list_grid/702/Name: Letter from Banx", list);
			Assert.Contains("m_list_grid/702/Slot [button]", list);
			Assert.Contains("m_list_grid/703/Name: ???", list);
			Assert.DoesNotContain("m_list_grid/703/Slot [button]", list);
			// The count reads held over total for the category: 1 of its 6 letters, from the
			// single item given above.
			Assert.Contains("m_lbl_latter_count: Letters 1/6", list);

			// a locked letter plays nothing; the held one plays its talk
			Assert.DoesNotContain("Panel_NPC_Talk", p.Do("click Panel_Latter_List(Clone) OnClick_Latter 703", "wait 1"));
			// Two seconds let the talk window open on its first line; TalkThrough then closes it
			// so the next category click reaches the list again.
			Assert.Contains("m_lbl_narration: Dear Chef, / thank you for the meal. - Banx", p.Do("click Panel_Latter_List(Clone) OnClick_Latter 702", "wait 2"));
			p.TalkThrough();

			// The tutorial category is counted on its own: letter 702 is not in it and none of its
			// 3 entries is held, so it reads 0/3.
			string tutorials = p.Do("click Panel_Latter_List(Clone) OnChange_Categori tutorial", "wait 1");
			Assert.Contains("m_lbl_latter_count: Letters 0/3", tutorials);
			Assert.Contains("m_list_grid/706/Name: ???", tutorials);
			Assert.DoesNotContain("m_list_grid/702", tutorials);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void MailWindowOpens()
	{
		using (Play p = Play.InCamp())
		{
			// The mail button sits on the camp menu itself, unlike the menu-panel buttons in the
			// other tests; only that the window opens is checked.
			Assert.Contains("Panel_Mail(Clone)", p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Mail", "wait 1"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void RecordShowsTheStatsAndRenamesThePlayerForItsPrice()
	{
		using (Play p = Play.InCamp())
		{
			// The records are written straight into Memory before the window opens, since a fresh
			// save would show them as zero.
			Memory.Instance.Record_Best_DMG = 42;
			Memory.Instance.Record_Best_DMG_Monster = "Boar";
			Memory.Instance.Record_Battle_Kill_monster = 3;
			string record = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Menu", "click Panel_Menu(Clone) OnClick_Btn Btn_Record", "wait 1");
			Assert.Contains("m_lbl_player_name: Chef", record);
			// The first visit is today's server date because the player registered during this
			// test; the date reads year/month/day.
			Assert.Contains("m_lbl_login_time: First visit: " + ServerTime.m_DateTime.ToString("yyyy/MM/dd"), record);
			Assert.Contains("m_lbl_login_count: Visits: 1", record);
			Assert.Contains("m_lbl_best_dmg: Best hit: 42 on Boar", record);
			Assert.Contains("m_lbl_kill_monster: Monsters beaten: 3", record);
			Assert.Contains("m_lbl_cook_grade5: Perfect dishes: 0", record);
			Assert.Contains("m_lbl_view_ads: Videos watched: 0", record);
			// The rename price is 2 stars, so a new player's 5 stars leave 3 after a rename.
			Assert.Contains("Panel_Record(Clone)/m_obj_price_icon <ui_icon_star>", record);
			Assert.Contains("Panel_Record(Clone)/m_lbl_price: 2", record);

			// an empty or unchanged name is refused
			Assert.Contains("Please enter a name.", p.Do("click Panel_Record(Clone) OnClick_ChangeName", "wait 1"));
			// Each refusal opens an alert, which must be closed before the record panel takes
			// clicks again.
			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");
			Assert.Contains("That is already your name.", p.Do("set m_input_name Chef", "click Panel_Record(Clone) OnClick_ChangeName", "wait 1"));
			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");

			// cancelled: nothing changes
			string confirm = p.Do("set m_input_name Bob", "click Panel_Record(Clone) OnClick_ChangeName", "wait 1");
			// The confirm window repeats the new name and shows the same 2-star cost in
			// m_obj_Coast.
			Assert.Contains("m_lbl_Text: Change your name to Bob?", confirm);
			Assert.Contains("m_obj_Coast/Label: 2", confirm);
			string cancelled = p.Do("click Panel_Confirm(Clone) OnClick_Cancel", "wait 1");
			// Cancelling leaves both the camp name and the 5 stars untouched.
			Assert.Contains("Panel_MainCamp/m_lbl_UserName: Chef", cancelled);
			Assert.Contains("m_lbl_Star: 5", cancelled);

			// m_input_name still holds Bob from before the cancel, so the click goes straight to
			// the confirm again.
			string renamed = p.Do("click Panel_Record(Clone) OnClick_ChangeName", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 1");
			Assert.Contains("Your name was changed.", renamed);
			Assert.Contains("Panel_MainCamp/m_lbl_UserName: Bob", renamed);
			Assert.Contains("Panel_Record(Clone)/m_lbl_player_name: Bob", renamed);
			// 5 stars less the 2-star price give 3.
			Assert.Contains("m_lbl_Star: 3", renamed);

			// Starting again from the splash on the same save shows the new name reached storage
			// and not only Memory.
			p.Again();
			Assert.Contains("Panel_MainCamp/m_lbl_UserName: Bob", p.Do("click Scene_Title OnClick_GameStart", "wait 2"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void HistoryShowsTheLastCooksNewestFirst()
	{
		using (Play p = Play.InCamp())
		{
			// With no cooking in the save, the history shows a placeholder text in place of
			// entries.
			Assert.Contains("Panel_History(Clone)/m_lbl_content: No cooking yet.", p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Menu", "click Panel_Menu(Clone) OnClick_Btn Btn_History", "wait 1"));
			p.Do("click Panel_History(Clone) CloseWindow", "wait 1");

			// The history is put in the save rather than cooked; each entry splits on the bar into
			// month, day, hour, minute, dish, grade and points, as the expected text shows.
			Save.SaveStringArray("COOK_HISTORY", new[] { "12|10|09|30|Boar Stew|Great|120", "12|09|18|05|Fried Boar Meat|Good|80" });
			// The game is started again so the seeded save is read from storage.
			p.Again();
			string history = p.Do("click Scene_Title OnClick_GameStart", "wait 2", "click Panel_MainCamp OnClick_CampMenu Btn_Menu", "click Panel_Menu(Clone) OnClick_Btn Btn_History", "wait 1");
			// Entries are joined with a slash between spaces and the text ends with a newline; the
			// grade sits in brackets and points get a pts suffix.
			Assert.Contains("Panel_History(Clone)/m_lbl_content: 12/10 09:30 Boar Stew [Great] 120 pts / 12/09 18:05 Fried Boar Meat [Good] 80 pts\n", history);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void StaffCreditsRollAndCloseWithALetterForWatchingToTheEnd()
	{
		using (Play p = Play.InCamp())
		{
			SoundManager sound = SoundManager.GetSingleton();
			string staff = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Menu", "click Panel_Menu(Clone) OnClick_Btn Btn_Option", "wait 1", "click Panel_Option(Clone) OnClick_Staff", "wait 1");
			// Names in the staff list keep their colour tags in the label text.
			Assert.Contains("Panel_Staff(Clone)/m_staff_list/m_staff_label: [ffcc00]Chef King[-]", staff);
			// While the credits roll the sub-BGM channel plays and the main BGM is turned down to
			// 0.001 rather than stopped.
			Assert.True(sound.Channels[Memory.Instance.SubBGM_Chanel].Playing);
			Assert.Equal(0.001f, sound.Channels[Memory.Instance.MainBGM_Chanel].Volume);

			// closed early: no letter
			Assert.DoesNotContain("Panel_Staff", p.Do("wait 5", "click Panel_Staff(Clone) OnClick_Close", "wait 1"));
			// Closing stops the sub channel and sets the main channel back to the player's BGM
			// volume setting.
			Assert.False(sound.Channels[Memory.Instance.SubBGM_Chanel].Playing);
			Assert.Equal(Memory.Instance.VolumeBGM, sound.Channels[Memory.Instance.MainBGM_Chanel].Volume);
			// A close after 5 seconds gives no letter 702.
			Assert.Equal(0, MainSystem.Load_InvenItem_Count("latter", "702"));

			// 35 seconds let the roll reach its end, so this close grants letter 702 with a
			// collection notice.
			string end = p.Do("click Panel_Option(Clone) OnClick_Staff", "wait 35", "click Panel_Staff(Clone) OnClick_Close", "wait 1");
			Assert.DoesNotContain("Panel_Staff", end);
			Assert.Contains("New in your collection: Letter from Banx!", end);
			Assert.Equal(1, MainSystem.Load_InvenItem_Count("latter", "702"));
			Assert.Empty(Engine.Exceptions);
		}
	}
}
