// The start: splash, update, title, registration, camp.
using System.IO;
using UnityEngine;
using Xunit;

public class StartTests
{
	[Fact]
	public void NewPlayerRegistersAndReachesTheCamp()
	{
		using (Play p = new Play())
		{
			string screen = p.ToCamp("Chef");
			Assert.Contains("m_lbl_UserName: Chef", screen);
			Assert.Contains("m_lbl_AP: 10+0", screen);
			Assert.Contains("m_lbl_Star: 5", screen);
			Assert.Empty(Engine.Exceptions);
		}
	}
}
