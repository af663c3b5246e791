// A game for one test: a fresh save folder, started from the first scene through the host, driven by the player's commands.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Tests run one at a time: the game's singletons and Player's static state are shared, so two
/// games at once would mix.
/// </summary>
public sealed class Play : IDisposable
{
	public readonly string SaveDir;
	readonly Player m_player = new Player();

	public Play(string a_player = "g1234567890123456789", params string[] a_map)
	{
		// A new folder per game keeps saves apart; Again reuses it.
		SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Player.Setup(SaveDir, a_player, a_map);
		Player.Start();
	}

	// Plays the commands; returns what they printed and then the screen.
	public string Do(params string[] a_lines)
	{
		// string.Concat enumerates the Select in order, so the commands run one after another.
		string printed = string.Concat(a_lines.Select(m_player.Run));
		return printed + Player.Show();
	}

	public string Screen => Player.Show();

	// Taps through the talk window until it closes.
	public void TalkThrough()
	{
		// At most 30 taps, so a talk that never closes ends the loop instead of hanging the test.
		for (int i = 0; i < 30 && Player.Find("Panel_NPC_Talk(Clone)") != null; i++)
			Do("click Panel_NPC_Talk(Clone) NextLine", "wait 3");
	}

	// A new player from the splash to the camp: start, the invitation, the name and avatar, the opening talk.
	// With a_tutorials_done the camp's first-time tutorials are marked done, as for a player who has played them.
	public string ToCamp(string a_name = "Chef", bool a_tutorials_done = true)
	{
		// The flags are written before the start, so the camp finds them on arrival.
		if (a_tutorials_done)
			for (int i = 1; i <= 7; i++) Save.SaveBool("TUTORIAL_tuto_" + i, true);
		Do("wait 12", "click Scene_Title OnClick_GameStart", "wait 3");
		TalkThrough();
		Do("set m_input_name " + a_name, "click Panel_Regist_Player(Clone) OnClick_RegistConfirm", "wait 1", "click Panel_Confirm(Clone) OnClick_Ok", "wait 2");
		TalkThrough();
		return Do("wait 2");
	}

	// A new player at the camp, today's reward taken and its calendar closed.
	public static Play InCamp()
	{
		Play p = new Play();
		p.ToCamp();
		p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_DailyEvent CloseWindow", "wait 1");
		return p;
	}

	// The game started again from the splash on the same save, as after closing the app.
	public string Again()
	{
		Player.Start();
		return Do("wait 12");
	}

	public void Dispose()
	{
		// A file still held open leaves the folder behind instead of failing the test.
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
