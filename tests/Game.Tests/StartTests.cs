// The start: splash, update (version check and database download), title, registration, camp.
using System;
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts a new game from the splash and follows it through the update screens to the
/// title, registration or a server error.
/// </summary>
public class StartTests
{
	[Fact]
	public void NewPlayerRegistersAndTheSecondStartGoesStraightToTheCamp()
	{
		using (Play p = new Play())
		{
			// By 6.2 seconds the splash and the database download have finished.
			Assert.Contains("m_lbl_download: Complete!", p.Do("wait 6.2"));
			// Six more seconds reach the title.
			string title = p.Do("wait 6");
			Assert.Contains("m_lbl_Version: Client ver 1.0.0 / Contents 1", title);
			Assert.Contains("m_btn_GameStart [button]", title);
			p.Do("click Scene_Title OnClick_GameStart", "wait 3");
			p.TalkThrough();
			// Confirming with an empty name is refused before registration.
			Assert.Contains("Please enter a name.", p.Do("click Panel_Regist_Player(Clone) OnClick_RegistConfirm", "wait 1"));
			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1", "set m_scroll_view 84", "set m_input_name Chef");
			Assert.Contains("Start with this name?", p.Do("click Panel_Regist_Player(Clone) OnClick_RegistConfirm", "wait 1"));
			p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 2");
			p.TalkThrough();
			string camp = p.Do("wait 2");
			Assert.Contains("m_lbl_UserName: Chef", camp);
			Assert.Contains("m_obj_head <head_102>", camp);
			// A new player starts with 10 AP, no bonus and 5 stars.
			Assert.Contains("m_lbl_AP: 10+0", camp);
			Assert.Contains("m_lbl_Star: 5", camp);

			// A second start skips registration because the name is read from the save.
			p.Again();
			camp = p.Do("click Scene_Title OnClick_GameStart", "wait 2");
			Assert.Contains("m_lbl_UserName: Chef", camp);
			Assert.DoesNotContain("Panel_Regist_Player", camp);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void GuestPlayAsksOnceThenRegisters()
	{
		using (Play p = new Play(null))
		{
			string title = p.Do("wait 12");
			// With no signed-in player the title shows no game start button.
			Assert.DoesNotContain("m_btn_GameStart", title);
			Assert.Contains("Panel_Confirm(Clone)", p.Do("click Scene_Title OnClick_GuestModePlay", "wait 1"));
			Assert.Contains("m_btn_GuestMode [button]", p.Do("click Panel_Confirm(Clone) OnClick_Cancel", "wait 1"));
			// The escape key closes the confirm as Cancel does.
			Assert.Contains("m_btn_GuestMode [button]", p.Do("click Scene_Title OnClick_GuestModePlay", "wait 1", "key escape", "wait 1"));
			p.Do("click Scene_Title OnClick_GuestModePlay", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 3");
			// Confirming sets the player id to GUEST and begins the opening talk.
			Assert.Equal("GUEST", Memory.Instance.User_PID);
			Assert.NotNull(Player.Find("Panel_NPC_Talk(Clone)"));

			p.Again();
			p.Do("click Scene_Title OnClick_GuestModePlay", "wait 3");
			// On the next start guest play goes on without asking again.
			Assert.Null(Player.Find("Panel_Confirm(Clone)"));
			Assert.NotNull(Player.Find("Panel_NPC_Talk(Clone)"));
		}
	}

	[Fact]
	public void TitleShowsTheNoticeImageAndTheNoticeList()
	{
		using (Play p = new Play())
		{
			string title = p.Do("wait 12");
			Assert.Contains("m_image_link_text: See more", title);
			// The notice image texture is loaded by the time the title shows.
			Assert.NotNull(Player.Find("m_image_tex").GetComponent<UITexture>().mainTexture);
			p.Do("click Scene_Title OnClick_NoticeLink");
			Assert.Equal("https://example.com/event", Application.LastOpenedURL);
			// Clicking the image notice closes it.
			Assert.DoesNotContain("m_image_Notice", p.Do("click Scene_Title OnClick_ImageNotice"));
			p.Do("click Scene_Title OnClick_NoticeList");
			Assert.Equal("https://example.com/notice", Application.LastOpenedURL);
		}
	}

	// The resource server answers with another version, is down, or is not there, or its version file is.
	[Theory]
	[InlineData("2.0.0", "A new version is out.", "OnClick_Ok", "store")]
	[InlineData("0", "The server is under maintenance.", "OnClick_Ok", "retry")]
	[InlineData("1", "The server is under maintenance.", "OnClick_Cancel", "quit")]
	[InlineData(null, "Cannot connect to the server.", "CloseWindow", "restart")]
	[InlineData("", "Cannot connect to the server.", "CloseWindow", "restart")]
	public void VersionCheckBranches(string a_version, string a_message, string a_button, string a_then)
	{
		// Each case edits its own copy of the resource server folder, so no case sees another's
		// files.
		string server = Path.Combine(Path.GetTempPath(), "game-server-" + Guid.NewGuid().ToString("N"));
		CopyFolder(Path.Combine(AppContext.BaseDirectory, "resource-server"), server);
		string android = Path.Combine(server, "AssetBundles_ENG", "Android");
		// null deletes path.cfg, the empty string deletes version.cfg, and any other value is
		// written as the live version.
		if (a_version == null) File.Delete(Path.Combine(android, "path.cfg"));
		else if (a_version == "") File.Delete(Path.Combine(android, "live", "1.0.0", "version.cfg"));
		else File.WriteAllText(Path.Combine(android, "live", "1.0.0", "version.cfg"), "<version value=\"" + a_version + "\"/>");
		// The second argument points the resource server's address at the copied folder.
		using (Play p = new Play("g1234567890123456789", "http://resource.gameserver.example:14001=file://" + server))
		{
			string screen = p.Do("wait 6.5");
			Assert.Contains(a_message, screen);
			// A missing file gives an alert; a version answer gives a confirm with OK and Cancel.
			string window = string.IsNullOrEmpty(a_version) ? "Panel_Alert(Clone)" : "Panel_Confirm(Clone)";
			screen = p.Do("click " + window + " " + a_button, "wait 1");
			if (a_then == "store") Assert.Equal("https://play.google.com/store/apps/details?id=com.syderex.chefkingglobal", Application.LastOpenedURL);
			if (a_then == "retry") Assert.Contains(a_message, screen);
			if (a_then == "quit") Assert.True(Application.QuitRequested);
			if (a_then == "restart") Assert.Contains(a_message, p.Do("wait 1"));
			// In no branch does the title appear within six more seconds.
			Assert.DoesNotContain("Scene_Title", p.Do("wait 6"));
		}
		// The copy is removed only after the Play is disposed.
		Directory.Delete(server, true);
	}

	static void CopyFolder(string a_from, string a_to)
	{
		Directory.CreateDirectory(a_to);
		// Files are copied first, then each subfolder by the same method.
		foreach (string f in Directory.GetFiles(a_from)) File.Copy(f, Path.Combine(a_to, Path.GetFileName(f)));
		foreach (string d in Directory.GetDirectories(a_from)) CopyFolder(d, Path.Combine(a_to, Path.GetFileName(d)));
	}
}
