// The camp: top bar and AP, camp menu and its windows, the content check, daily reward, review, exit, ads, connecting, sound.
using System;
using System.IO;
using UnityEngine;
using Xunit;
using OwlCodeExtensions;

public class CampTests
{
	/// <summary>
	/// Writes a save entry the way the game stores it, with the key and the value both encrypted,
	/// so the game finds it on the next load.
	/// </summary>
	static void SaveEncrypted(string a_key, string a_value)
	{
		Save.SaveString(new SimpleAES().Encrypt(a_key), new SimpleAES().Encrypt(a_value));
	}

	[Fact]
	public void TopBarShowsTheCountsAndItsPlusButtonsOpenTheStoreOnTheirTab()
	{
		using (Play p = Play.InCamp())
		{
			string camp = p.Screen;
			// The AP label reads "AP+bonus AP"; the day 2 reward later shows as 10+3.
			Assert.Contains("Panel_Top/m_lbl_AP: 10+0", camp);
			Assert.Contains("Panel_Top/m_lbl_Money: 150", camp);
			Assert.Contains("Panel_Top/m_lbl_Star: 5", camp);
			Assert.Contains("Panel_Top/m_lbl_highscore_cook: Best: None yet (0 pts)", camp);

			// Only the chosen tab gets the _1 sprite. Opening on tab 2 marks tab 2 with
			// ui2_btn_type_1_1 and leaves tab 0 on ui2_btn_type_1_0.
			string store = p.Do("click Panel_Top OnClick_ItemBuy 2", "wait 1");
			Assert.Contains("Panel_Store(Clone)/m_obj_TabMenu/2/Sprite_Slot <ui2_btn_type_1_1>", store);
			Assert.Contains("Panel_Store(Clone)/m_obj_TabMenu/0/Sprite_Slot <ui2_btn_type_1_0>", store);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void SpentAPComesBackOnePerChargeTimeWithItsCountdown()
	{
		using (Play p = Play.InCamp())
		{
			// Spending 3 of 10 leaves 7 and starts a five-minute countdown. After 300 s one point
			// is back (8) and the countdown starts over at 04:59.
			script_obj_Menu_Top.Change_AP(3, false);
			string camp = p.Do("wait 1");
			Assert.Contains("m_lbl_AP: 7+0", camp);
			Assert.Contains("m_lbl_Time: 04:59", camp);
			camp = p.Do("wait 300");
			Assert.Contains("m_lbl_AP: 8+0", camp);
			Assert.Contains("m_lbl_Time: 04:59", camp);
		}
	}

	[Fact]
	public void APComesBackForTheTimeTheGameWasClosed()
	{
		using (Play p = Play.InCamp())
		{
			script_obj_Menu_Top.Change_AP(3, false);
			p.Do("wait 1");
			// closed for eleven minutes: two charges, the rest counts toward the next
			SaveEncrypted("ChargeAP_TIME", (MainSystem.Load_AP_Time() - 660).ToString());
			// Restarts from the save. The camp is reached again only through the title's start
			// button.
			p.Again();
			string camp = p.Do("click Scene_Title OnClick_GameStart", "wait 2");
			Assert.Contains("m_lbl_AP: 9+0", camp);
			// Only the leading 0 is checked, because the exact countdown depends on the carried 60
			// s and the time the restart takes.
			Assert.Contains("m_lbl_Time: 0", camp);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void DailyRewardPaysEachDayOnceInOrder()
	{
		using (Play p = new Play())
		{
			// The first camp entry pays day 1. Slot sprite post_1 marks a day as paid and post_0
			// an unpaid one. Coins go from the new save's 100 to 150.
			string first = p.ToCamp();
			Assert.Contains("Panel_Congratulation(Clone)/m_obj_Panel/m_lbl_Text: You got today's reward!", first);
			Assert.Contains("m_obj_grid/0/day: Day 1", first);
			Assert.Contains("m_obj_grid/0/Slot <ui2_slot_post_1>", first);
			Assert.Contains("m_obj_grid/1/Slot <ui2_slot_post_0>", first);
			Assert.Contains("m_lbl_Money: 150", first);
			Assert.Equal(1, Memory.Instance.Record_Login_Count);

			// the same day again: nothing more
			p.Again();
			string again = p.Do("click Scene_Title OnClick_GameStart", "wait 2");
			Assert.DoesNotContain("Panel_Congratulation", again);
			Assert.DoesNotContain("m_obj_grid", again);
			Assert.Contains("m_lbl_Money: 150", again);

			// the next day: day 2 gives bonus AP
			SaveEncrypted("Daily_time", ServerTime.m_DateTime.AddDays(-1).ToString("yyyyMMdd"));
			p.Again();
			string next = p.Do("click Scene_Title OnClick_GameStart", "wait 2");
			Assert.Contains("m_obj_grid/1/Slot <ui2_slot_post_1>", next);
			Assert.Contains("m_lbl_AP: 10+3", next);
			Assert.Contains("You got today's reward!", next);
			Assert.Equal(2, Memory.Instance.Record_Login_Count);

			// the bonus is spent before the AP itself
			script_obj_Menu_Top.Change_AP(2, false);
			// The bonus goes first. Spending 2 takes the bonus from 3 to 1 and leaves AP at 10.
			// Spending 3 then uses the last bonus point and 2 AP, giving 8+0.
			Assert.Contains("m_lbl_AP: 10+1", p.Do("wait 1"));
			script_obj_Menu_Top.Change_AP(3, false);
			Assert.Contains("m_lbl_AP: 8+0", p.Do("wait 1"));

			// a new calendar version starts again from day 1
			SaveEncrypted("Daily_time", ServerTime.m_DateTime.AddDays(-1).ToString("yyyyMMdd"));
			// A calendar version different from the current one restarts the calendar. Day 2's
			// slot is unpaid again, and day 1 pays its coins again: 150 to 200.
			SaveEncrypted("Daily_Ver", "0");
			p.Again();
			string renewed = p.Do("click Scene_Title OnClick_GameStart", "wait 2");
			Assert.Contains("m_obj_grid/1/Slot <ui2_slot_post_0>", renewed);
			Assert.Contains("m_lbl_Money: 200", renewed);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void CampMenuShowsThePlayerAndEachButtonOpensItsWindow()
	{
		using (Play p = Play.InCamp())
		{
			string camp = p.Screen;
			Assert.Contains("Panel_MainCamp/m_lbl_UserClass: [Class 1]", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserTitle: Kitchen Helper", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserLv: 1", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserExp: 0/30", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserName: Chef", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserHp: [ff7777]30[ffffff]", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserAtk: [ff7777]6[ffffff]+[778fff]0", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserDef: [ff7777]1[ffffff]+[778fff]0", camp);
			Assert.Contains("Panel_MainCamp/m_lbl_UserOption: None", camp);

			// The order matters: the Btn_Menu row opens Panel_Menu, which the rows after it click
			// into.
			string[,] opens = {
				{ "click Panel_MainCamp OnClick_CampMenu Btn_Cook", "Panel_Cook(Clone)" },
				{ "click Panel_MainCamp OnClick_CampMenu Btn_Inven", "Panel_Inven(Clone)" },
				{ "click Panel_MainCamp OnClick_CampMenu Btn_Equip", "Panel_Equipment(Clone)" },
				{ "click Panel_MainCamp OnClick_CampMenu Btn_Field", "Panel_FieldList(Clone)" },
				{ "click Panel_MainCamp OnClick_CampMenu Btn_Mail", "Panel_Mail(Clone)" },
				{ "click Panel_MainCamp OnClick_CampMenu Btn_Menu", "Panel_Menu(Clone)" },
				{ "click Panel_Menu(Clone) OnClick_Btn Btn_Record", "Panel_Record(Clone)" },
				{ "click Panel_Menu(Clone) OnClick_Btn Btn_History", "Panel_History(Clone)" },
				{ "click Panel_Menu(Clone) OnClick_Btn Btn_StoryList", "Panel_Latter_List(Clone)" },
				{ "click Panel_Menu(Clone) OnClick_Btn Btn_Collections", "Panel_CollectionBook(Clone)" },
				{ "click Panel_Menu(Clone) OnClick_Btn Btn_Option", "Panel_Option(Clone)" },
			};
			for (int i = 0; i < opens.GetLength(0); i++)
				Assert.Contains(opens[i, 1], p.Do(opens[i, 0], "wait 1"));

			// Coupon, achievements and leaderboard open no panel here; they are seen only by what
			// they write to Console.Error. The finally block puts the error writer back so later
			// output is not captured.
			StringWriter log = new StringWriter();
			TextWriter err = Console.Error;
			Console.SetError(log);
			try
			{
				p.Do("click Panel_Menu(Clone) OnClick_Btn Btn_Coupon", "click Panel_Menu(Clone) OnClick_Btn Btn_Achieve",
					"click Panel_Menu(Clone) OnClick_Btn Btn_Rank_LB_1", "wait 1");
			}
			finally { Console.SetError(err); }
			Assert.Contains("IGAW.Coupon", log.ToString());
			Assert.Contains("PlayGameServices.showAchievements", log.ToString());
			Assert.Contains("PlayGameServices.showLeaderboard", log.ToString());
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void NewerContentOnTheServerOffersTheWayBackToTheTitle()
	{
		using (Play p = Play.InCamp())
		{
			// The content file is written first but is not yet served. The first click must
			// therefore offer nothing.
			string server = Path.Combine(p.SaveDir, "server");
			Directory.CreateDirectory(Path.Combine(server, "AssetBundles_ENG", "Android", "live"));
			File.WriteAllText(Path.Combine(server, "AssetBundles_ENG", "Android", "live", "content.cfg"), "<version value=\"2\"/>");
			string same = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Mail", "wait 1");
			Assert.DoesNotContain("Panel_Confirm", same);

			string live = Servers.Map[Memory.Instance.Server_Resource];
			// The resource server entry points at the local folder, so the camp sees version 2 as
			// newer. Servers.Map is static, so the live entry is put back before anything else
			// runs.
			Servers.Map[Memory.Instance.Server_Resource] = "file://" + server;
			string offer = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Mail", "wait 1");
			Assert.Contains("Panel_Confirm(Clone)/m_obj_Panel/m_lbl_Text: New content is ready. / Go back to the title to update.", offer);
			Assert.Contains("m_lbl_Button_A: To title", offer);
			Servers.Map[Memory.Instance.Server_Resource] = live;
			// Twelve seconds give the title scene time to load.
			Assert.Contains("Scene_Title", p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 12"));
		}
	}

	[Fact]
	public void EscapeBringsTheExitWhoseButtonsCloseQuitOrGoToTheTitle()
	{
		using (Play p = Play.InCamp())
		{
			// with an alert open, Escape closes the alert and brings no exit dialog
			SceneControl.ShowAlert("txt_regist_alert1", "txt_system_ok");
			string alert = p.Do("wait 1", "key escape", "wait 1");
			Assert.DoesNotContain("Panel_Alert", alert);
			Assert.DoesNotContain("Panel_Exit", alert);

			Assert.Contains("Panel_Exit(Clone)/m_Panel/m_lbl_title: Quit", p.Do("key escape", "wait 1"));
			Assert.DoesNotContain("Panel_Exit", p.Do("click Panel_Exit(Clone) CloseWindow", "wait 1"));

			Assert.Contains("Scene_Title", p.Do("key escape", "wait 1", "click Panel_Exit(Clone) Goto_Title", "wait 12"));
			Assert.Empty(Engine.Exceptions);
		}
		// A second session is needed because Quit_Game ends the first.
		using (Play p = Play.InCamp())
		{
			p.Do("key escape", "wait 1", "click Panel_Exit(Clone) Quit_Game", "wait 2");
			Assert.True(Application.QuitRequested);
		}
	}

	[Fact]
	public void ReviewPromptAfterPlayTimeOpensTheReviewLinkOnce()
	{
		using (Play p = new Play())
		{
			p.ToCamp();
			// the player looks at the calendar for five minutes, then closes it: the review prompt comes
			string review = p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 300", "click Panel_DailyEvent CloseWindow", "wait 1");
			// The prompt appears only after the daily calendar is closed.
			Assert.Contains("Panel_Review(Clone)/m_obj_Panel/m_btn_GoReview [button]", review);

			Assert.DoesNotContain("Panel_Review", p.Do("click Panel_Review(Clone) OnClick_GoReview", "wait 1"));
			// The link is the one from the setting table. Saving ReviewState as true is what keeps
			// the prompt from coming back.
			Assert.Equal(MainSystem.Load_SettingDB("setting_url_review_aos"), Application.LastOpenedURL);
			Assert.True(Load.LoadBool("ReviewState"));
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void InterstitialComesEveryFewCampEntries()
	{
		StringWriter log = new StringWriter();
		TextWriter err = Console.Error;
		Console.SetError(log);
		try
		{
			using (Play p = new Play())
			{
				// The count is set one below the threshold. This entry raises it to the threshold
				// without an ad; only the entry after that shows one.
				Memory.Instance.AD_COUNT = MainSystem.Load_SettingDB("setting_interstitial_count").ToInt() - 1;
				p.ToCamp();
				Assert.DoesNotContain("Show Interstitial", log.ToString());
				Assert.Equal(MainSystem.Load_SettingDB("setting_interstitial_count").ToInt(), Memory.Instance.AD_COUNT);

				// the count lives in memory: after the restart it is set back as it was, then one entry more brings
				// the ad (AdMob, the only network switched on) and the count starts again
				p.Again();
				Memory.Instance.AD_COUNT = MainSystem.Load_SettingDB("setting_interstitial_count").ToInt();
				p.Do("click Scene_Title OnClick_GameStart", "wait 2");
				Assert.Contains("Show Interstitial : admob", log.ToString());
				Assert.Contains("AdMobAndroid.requestInterstital", log.ToString());
				Assert.Equal(0, Memory.Instance.AD_COUNT);
			}
		}
		finally { Console.SetError(err); }
	}

	[Fact]
	public void ConnectingPanelGivesUpAfterTwentySeconds()
	{
		using (Play p = Play.InCamp())
		{
			SceneControl.ShowConnect();
			// At 19 s the panel is still up. By 21 s it has given up, and the 12 s after that let
			// the title load.
			Assert.Contains("Panel_Connecting(Clone)", p.Do("wait 19"));
			string gone = p.Do("wait 2", "wait 12");
			Assert.DoesNotContain("Panel_Connecting", gone);
			Assert.Contains("Scene_Title", gone);

			// no longer connecting: Escape closes an alert again
			SceneControl.ShowAlert("txt_regist_alert1", "txt_system_ok");
			Assert.DoesNotContain("Panel_Alert", p.Do("wait 1", "key escape", "wait 1"));
		}
	}

	[Fact]
	public void SoundsPlayOnTheirChannelsAtTheSetVolume()
	{
		using (Play p = Play.InCamp())
		{
			SoundManager sound = SoundManager.GetSingleton();
			int main = Memory.Instance.MainBGM_Chanel;
			// Background music loops on its own channel at VolumeBGM. Button sounds use channel 0
			// without looping and take VolumeSE as set at play time.
			Assert.True(sound.Channels[main].Playing && sound.Channels[main].Loop);
			Assert.Equal(Memory.Instance.VolumeBGM, sound.Channels[main].Volume);

			Memory.Instance.VolumeSE = 0.5f;
			p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Menu", "wait 1");
			Assert.Equal(0.5f, sound.Channels[0].Volume);
			Assert.False(sound.Channels[0].Loop);
		}
	}
}
