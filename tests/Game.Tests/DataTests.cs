// The rules under every area: the encrypted save and its load, the tables' look-ups, the weighted pick.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using OwlDataAssetComponent;
using UnityEngine;
using Xunit;

public class DataTests
{
	[Fact]
	public void UserDataAndInventoryComeBackFromTheEncryptedSave()
	{
		using (Play p = new Play())
		{
			// Twelve seconds let a fresh start finish loading, so the asserts read the default
			// user: 100 coins, an empty bag and no main gear.
			p.Do("wait 12");
			Assert.Equal(100, Memory.Instance.User_Money);
			Assert.Empty(Memory.Instance.User_Inven);
			Assert.Equal("0", Memory.Instance.User_Equip_Main);

			Memory.Instance.User_Name = "Chef";
			Memory.Instance.User_Money = 777;
			Memory.Instance.User_Lv = 3;
			MainSystem.Get_Item("mate", "128", 2);
			// A second Get_Item of the same material adds to the first, so the inventory count
			// comes back as 2 + 3 = 5.
			MainSystem.Get_Item("mate", "128", 3);
			MainSystem.Save_UserDataToLocal();
			MainSystem.Save_UserInvenToLocal();
			string prefs = File.ReadAllText(Path.Combine(p.SaveDir, "PlayerPrefs.txt"));
			// Neither the key name nor the value appears in the prefs file in plain text, so both
			// were written encrypted.
			Assert.DoesNotContain("User_Money", prefs);
			Assert.DoesNotContain("777", prefs);

			// The restart drops everything in memory, so the asserts below can only pass if the
			// encrypted save loads back.
			p.Again();
			Assert.Equal("Chef", Memory.Instance.User_Name);
			Assert.Equal(777, Memory.Instance.User_Money);
			Assert.Equal(3, Memory.Instance.User_Lv);
			Assert.Equal(5, MainSystem.Load_InvenItem_Count("mate", "128"));
		}
	}

	[Fact]
	public void FindDataGivesCopiesInFileOrder()
	{
		using (Play p = new Play())
		{
			OwlDataAssetManager db = OwlDataAssetManager.Instance;
			Dictionary<int, Dictionary<string, string>> rows = db.FindData("db_npc_talk", "key", "invite");
			// Matching rows come back keyed 0, 1, … in the order they stand in the table file.
			Assert.Equal(new[] { 0, 1 }, rows.Keys.ToArray());
			Assert.Equal("Hello! You must be the new chef.", rows[0]["talk"]);
			rows[0]["talk"] = "changed";
			rows[0]["type"] = "added";
			// Writing into the returned rows, even adding a column, leaves the table unchanged, so
			// each FindData call hands out copies.
			Assert.Equal("Hello! You must be the new chef.", db.FindData("db_npc_talk", "key", "invite")[0]["talk"]);
			Assert.Empty(db.FindData("db_npc_talk", "key", "no such key"));
			Assert.Equal("Please enter a name.", MainSystem.Load_StringFromTextDB("txt_regist_alert1"));
			// A missing key gives an empty dictionary from FindData, but a missing id gives null
			// from GetDataById.
			Assert.Null(db.GetDataById("db_setting", "value", "no such id"));
		}
	}

	[Fact]
	public void ProbCalc2PicksByWeight()
	{
		// A fixed seed makes the 4000 draws repeat run after run.
		Random.InitState(7);
		ProbCalc2 calc = new ProbCalc2(new[] { "a", "b", "c" }, new[] { 1, 0, 3 });
		Dictionary<string, int> seen = new Dictionary<string, int> { { "a", 0 }, { "b", 0 }, { "c", 0 } };
		for (int i = 0; i < 4000; i++)
			seen[calc.GetNext()]++;
		Assert.Equal(0, seen["b"]);
		// Weights 1 and 3 give c about three times as often as a; the band from 2.6 to 3.4 allows
		// for chance.
		Assert.InRange(seen["c"] / (double)seen["a"], 2.6, 3.4);
	}
}
