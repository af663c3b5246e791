// A game for one test: a fresh save folder, started from the first scene through the host, driven by the player's commands.
using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string SaveDir;
	readonly Player m_player = new Player();

	public Play(string a_player = "g1234567890123456789", params string[] a_map)
	{
		SaveDir = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));
		Player.Setup(SaveDir, a_player, a_map);
		Player.Start();
	}

	// Plays the commands; returns what they printed and then the screen.
	public string Do(params string[] a_lines)
	{
		string printed = string.Concat(a_lines.Select(m_player.Run));
		return printed + Player.Show();
	}

	public string Screen => Player.Show();

	public void Dispose()
	{
		try { Directory.Delete(SaveDir, true); } catch (IOException) { }
	}
}
