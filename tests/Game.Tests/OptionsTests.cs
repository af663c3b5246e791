// The option window, cloud backup and restore, the game log, sound and push.
using System.IO;
using IgaworksUnityAOS;
using UnityEngine;
using Xunit;

/// <summary>
/// Most tests open the option window from a new player in the camp; backup tests then wipe the
/// local save and start again to see what the shared database gives back.
/// </summary>
public class OptionsTests
{
	// A player in the camp with the option window open.
	static string InOptions(Play p)
	{
		p.ToCamp();
		return p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Option", "wait 1");
	}

	[Fact]
	public void OptionsSaveSoundPushAndTouchAndTheNextTitleReadsThemBack()
	{
		using (Play p = new Play())
		{
			string option = InOptions(p);
			Assert.Contains("m_lbl_version: Client ver 1.0.0 / Contents 1", option);
			// The account line shows the player id split into groups of five with dashes.
			Assert.Contains("m_lbl_account: Account: g1234-56789-01234-56789", option);
			Assert.Contains("m_btn_Push [toggle: on]", option);
			// The admin buttons are hidden outside test mode.
			Assert.DoesNotContain("level_up", option);

			// Each slider and toggle takes effect at once on set, as the checks that follow read
			// it back.
			p.Do("set m_btn_BGM 0.5", "set m_btn_Sound 0", "set m_btn_Push off", "set m_btn_TouchFx off");
			Assert.Equal(0.5f, SoundManager.GetSingleton().Channels[Memory.Instance.MainBGM_Chanel].Volume);
			// A sound volume of 0 is kept as 0.001, the same floor the main BGM gets during the
			// staff roll.
			Assert.Equal(0.001f, Memory.Instance.VolumeSE);
			Assert.True(Memory.Instance.HideTouchFX);
			// Turning push off disables the LiveOps service of the Igaworks plugin.
			Assert.False(IgaworksUnityPluginAOS.LiveOps.ServiceEnabled);

			p.Do("click Panel_Option(Clone) OnClick_CheckNewVersion", "click Panel_Option(Clone) OnClick_Staff", "wait 1");
			Assert.Equal("https://play.google.com/store/apps/details?id=com.syderex.chefkingglobal", Application.LastOpenedURL);
			Assert.NotNull(Player.Find("Panel_Staff(Clone)"));

			// Push is turned back on by hand, so the next check shows the title start applies the
			// saved off again.
			IgaworksUnityPluginAOS.LiveOps.enableService(true);
			string title = p.Do("click Panel_Option(Clone) OnClick_GoTitle", "wait 14");
			Assert.Contains("m_btn_GameStart [button]", title);
			Assert.False(IgaworksUnityPluginAOS.LiveOps.ServiceEnabled);
			// The slider and toggles now come from the save, read again on this start.
			option = p.Do("click Scene_Title OnClick_GameStart", "wait 3", "click Panel_MainCamp OnClick_CampMenu Btn_Option", "wait 1");
			Assert.Contains("m_btn_BGM [slider: 0.5]", option);
			Assert.Contains("m_btn_Push [toggle: off]", option);
			Assert.Contains("m_btn_TouchFx [toggle: off]", option);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void AdminButtonsOnTheTestServerChangeThePlayer()
	{
		// TestMode is static, so it is reset in finally to keep it from leaking into later tests,
		// which run one at a time.
		Scenes.TestMode = true;
		try
		{
			using (Play p = new Play())
			{
				Assert.Contains("m_obj_admin/level_up [button]", InOptions(p));
				// Five admin changes in order; the camp then shows level and stars raised, coins
				// 10 below 150, and class 2 after a step down and a step up.
				p.Do("click Panel_Option(Clone) OnChange_Admin level_up", "click Panel_Option(Clone) OnChange_Admin star_up",
					"click Panel_Option(Clone) OnChange_Admin coin_dn", "click Panel_Option(Clone) OnChange_Admin class_dn", "click Panel_Option(Clone) OnChange_Admin class_up");
				string camp = p.Screen;
				Assert.Contains("m_lbl_UserLv: 2", camp);
				Assert.Contains("m_lbl_Star: 15", camp);
				Assert.Contains("m_lbl_Money: 140", camp);
				Assert.Contains("m_lbl_UserClass: [Class 2]", camp);
			}
		}
		finally
		{
			Scenes.TestMode = false;
		}
	}

	[Fact]
	public void BackupThenRestoreOnAFreshSaveGivesBackTheSamePlayer()
	{
		using (Play p = new Play())
		{
			InOptions(p);
			// The button's sprite name is passed with the click: type_1_1 is the ready state,
			// type_1_2 the state shown after a backup.
			Assert.Contains("Back up your data now?", p.Do("click Panel_Option(Clone) OnClick_SaveCloudData ui2_btn_type_1_1", "wait 1"));
			Assert.Contains("Backup complete.", p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 3"));
			string option = p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Option", "wait 1");
			Assert.Contains("m_lbl_backup: Last backup: ", option);
			Assert.Contains("m_btn_backup <ui2_btn_type_1_2>", option);
			// A second backup at once is refused with the time left before the next.
			Assert.Contains("Wait 11h 59m.", p.Do("click Panel_Option(Clone) OnClick_SaveCloudData ui2_btn_type_1_2", "wait 1"));
			// The player is taken as text before the local save is wiped, to compare after the
			// restore.
			string player = Described();

			Fresh(p, "g1234567890123456789");
			Assert.Contains("Restore your backup?", p.Do("click Scene_Title OnClick_LoadBackupData", "wait 1"));
			Assert.Contains("Your data was restored.", p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 3"));
			// After the restore the game goes back through the splash, hence the wait before the
			// title.
			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 14");
			Assert.Contains("m_lbl_UserName: Chef", p.Do("click Scene_Title OnClick_GameStart", "wait 3"));
			Assert.Equal(player, Described());
			Assert.False(MainSystem.Load_BackupState());
			Assert.Empty(Engine.Exceptions);
		}
	}

	// Players share the one database: a backup writes only its own player's entry.
	[Fact]
	public void BackupKeepsAnotherPlayersBackup()
	{
		// This player backs up first under another id, so the later backup by the second player
		// must leave it in place.
		using (Play p = new Play("g9876543210987654321"))
		{
			InOptions(p);
			p.Do("click Panel_Option(Clone) OnClick_SaveCloudData ui2_btn_type_1_1", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 3");
			Fresh(p, "g1234567890123456789");
			InOptions(p);
			Assert.Contains("Backup complete.", p.Do("click Panel_Option(Clone) OnClick_SaveCloudData ui2_btn_type_1_1", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 3"));
			Fresh(p, "g9876543210987654321");
			p.Do("click Scene_Title OnClick_LoadBackupData", "wait 1");
			Assert.Contains("Your data was restored.", p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 3"));
		}
	}

	// A new start on this device for that player, with only the database left.
	static void Fresh(Play p, string a_player)
	{
		foreach (string file in Directory.GetFiles(p.SaveDir))
			if (Path.GetFileName(file) != "firebase.json") File.Delete(file);
		// The local player id is switched before the restart, so the title reads the new player.
		PlayGameServices.LocalPlayerId = a_player;
		p.Again();
	}

	[Fact]
	public void RestoreWithNoBackupSaysSoAndAGuestHasNoBackupButton()
	{
		using (Play p = new Play())
		{
			// This save never backed up, so the restore finds nothing.
			p.Do("wait 12", "click Scene_Title OnClick_LoadBackupData", "wait 1");
			Assert.Contains("No backup was found.", p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 3"));
		}
		// A null player id means no signed-in player, so the title offers only guest play.
		using (Play p = new Play(null))
		{
			// The tutorials are marked done in the save, as ToCamp does.
			for (int i = 1; i <= 7; i++) Save.SaveBool("TUTORIAL_tuto_" + i, true);
			p.Do("wait 12", "click Scene_Title OnClick_GuestModePlay", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 3");
			p.TalkThrough();
			p.Do("set m_input_name Guest", "click Panel_Regist_Player(Clone) OnClick_RegistConfirm", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 2");
			p.TalkThrough();
			string option = p.Do("wait 2", "click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_MainCamp OnClick_CampMenu Btn_Option", "wait 1");
			Assert.Contains("m_lbl_account: Account: GUEST", option);
			Assert.DoesNotContain("m_btn_backup", option);
		}
	}

	[Fact]
	public void GameLogIsKeptInEasySaveAcrossRunsAndGoesWithTheSupportMail()
	{
		using (Play p = new Play())
		{
			InOptions(p);
			// The line is logged before the support mail opens, so the mail carries it.
			MainSystem.GameLog("Use Coin150>100(-50)");
			p.Do("click Panel_Option(Clone) OnClick_CS");
			Assert.StartsWith("mailto:support@example.com?subject=Chef%20King%20support&attachment=", Application.LastOpenedURL);
			p.Again();
			// After the restart the log holds that one entry, its text after a prefix and a slash.
			Assert.EndsWith("/Use Coin150>100(-50)", Assert.Single(Memory.Instance.GameLog));
		}
	}

	// The player as the save holds it: user data, inventory, gear, records, collection book, field boxes.
	static string Described()
	{
		// Fields are joined with bars and lists with commas, so equal strings mean the restore
		// brought every listed field back.
		Memory m = Memory.Instance;
		return string.Join("|", m.User_Name, m.User_Lv, m.User_Class, m.User_Money, m.User_Star, m.User_Avata, m.User_Equip_Main, string.Join(",", m.User_Inven),
			string.Join(",", m.User_InvenEquipment), string.Join(",", m.User_Dogam_Mate), string.Join(",", m.User_FieldBox), m.Record_First_Login, m.Record_Login_Count);
	}
}
