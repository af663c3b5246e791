// The store: coin and star items, in-app purchases through billing and the API server, the video reward, the offerwall and coupons.
using IgaworksUnityAOS;
using Prime31;
using UnityEngine;
using Xunit;

public class StoreTests
{
	/// <summary>
	/// Product id of the in-app star item `star_1`; `TestPay` needs it to let that slot's purchase
	/// go through.
	/// </summary>
	const string Item1 = "com.syderex.chefkingglobal.item1";

	// A player in the camp with the store open on that tab.
	static Play InStore(string a_tab)
	{
		// Fake billing and the server's receipt list are static and outlive a test, so they are
		// cleared first; otherwise `Receipts[0]` or `Owned` could hold another test's purchase.
		GoogleIAB.TestReset();
		ApiServer.Receipts.Clear();
		Play p = new Play();
		p.ToCamp();
		// `ToCamp` leaves the congratulation window open over the camp, and it must be closed
		// before the top bar's buy button can be tapped.
		p.Do("click Panel_Congratulation(Clone) CloseWindow", "wait 1", "click Panel_Top OnClick_ItemBuy " + a_tab, "wait 1");
		return p;
	}

	/// <summary>
	/// Taps a slot, accepts the confirm window, and returns the screen text that `Do` gives back
	/// after the last wait.
	/// </summary>
	static string Buy(Play p, string a_item)
	{
		p.Do("click Panel_Store(Clone) OnClick_ItemSlot " + a_item, "wait 1");
		return p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 1");
	}

	[Fact]
	public void CoinAndStarItemsAreBoughtAfterTheConfirmAndTooLittleIsRefused()
	{
		using (Play p = InStore("1"))
		{
			string store = p.Screen;
			Assert.Contains("m_obj_ItemList/coin_1/Label_Name: Coin x100", store);
			Assert.Contains("m_obj_ItemList/coin_1/Label_Count: A small pouch", store);
			Assert.Contains("m_obj_ItemList/coin_1/Sprite_Icon <ui_icon_coin>", store);
			Assert.Contains("m_obj_ItemList/coin_2/Sprite_Price_Slot/Label: 8 Star", store);
			Assert.Contains("m_obj_TabMenu/1/Sprite_Slot <ui2_btn_type_1_1>", store);

			// `coin_2` costs 8 stars and the player holds 5, so the confirm leads to a refusal and
			// not a purchase.
			Assert.Contains("Buy this item?", p.Do("click Panel_Store(Clone) OnClick_ItemSlot coin_2", "wait 1"));
			Assert.Contains("Not enough stars.", p.Do("click Panel_Confirm(Clone) OnClick_Ok", "wait 1"));
			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");
			string bought = Buy(p, "coin_1");
			Assert.Contains("Thank you for your purchase!", bought);
			// `coin_1` trades 2 stars for 100 coins: stars 5 to 3, money 150 to 250, matching the
			// log line checked in the next test.
			Assert.Contains("Panel_Top/m_lbl_Star: 3", bought);
			Assert.Contains("Panel_Top/m_lbl_Money: 250", bought);
			Assert.Contains("m_obj_TabMenu/1/Label_Name: Coin 250", bought);

			p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Store(Clone) OnClick_TabMenu 0", "wait 1");
			Assert.Contains("m_obj_ItemList/ap_2/Sprite_Price_Slot/Label: 50 Coin", p.Screen);
			// `ap_2` costs 50 coins, so money drops from 250 to 200 while AP gains 3.
			Assert.Contains("Panel_Top/m_lbl_AP: 10+3", Buy(p, "ap_2"));
			Assert.Contains("Panel_Top/m_lbl_Money: 200", p.Screen);
			Assert.Empty(Engine.Exceptions);
		}
	}

	// A purchase's line goes into the game log, which the app keeps when it closes, loads at the next start and attaches
	// to the support mail.
	[Fact]
	public void PurchaseIsLogged_KeptAcrossAQuit_AndAttachedToTheSupportMail()
	{
		using (Play p = InStore("1"))
		{
			Buy(p, "coin_1");
			p.Do("quit");
			// `Again` restarts the app after the quit, so the single log entry must have come back
			// from storage and not from memory.
			p.Again();
			Assert.EndsWith("/Use Star5>3(-2) | Buy Coin150>250(+100)", Assert.Single(Memory.Instance.GameLog));
			p.Do("click Scene_Title OnClick_GameStart", "wait 3", "click Panel_MainCamp OnClick_CampMenu Btn_Menu", "wait 1",
				"click Panel_Menu(Clone) OnClick_Btn Btn_Option", "wait 1", "click Panel_Option(Clone) OnClick_CS");
			Assert.Contains("log.txt&body=", Application.LastOpenedURL);
		}
	}

	[Fact]
	public void InAppItemIsCancelledUnlessBillingPaysThenVerifiedCreditedOnceAndConsumed()
	{
		using (Play p = InStore("2"))
		{
			// Billing has not been told to pay, so the purchase is cancelled, stars stay at 5 and
			// nothing reaches the server.
			string cancelled = Buy(p, "star_1");
			Assert.Contains("The purchase was cancelled.", cancelled);
			Assert.Contains("Panel_Top/m_lbl_Star: 5", cancelled);
			Assert.Empty(ApiServer.Receipts);

			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");
			GoogleIAB.TestPay(Item1);
			string paid = Buy(p, "star_1");
			Assert.Contains("Thank you for your purchase!", paid);
			Assert.Contains("Panel_Top/m_lbl_Star: 15", paid);
			// Stars go from 5 to 15 only after the server has the receipt, and the item is
			// consumed so billing no longer owns it.
			Assert.True(ApiServer.Receipts[0].Consumed);
			Assert.Empty(GoogleIAB.Owned);

			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");
			GoogleIAB.TestPay("com.syderex.chefkingglobal.banner");
			Buy(p, "banner");
			Assert.True(Memory.Instance.IAP_Banner);
			// The no-ads flag is stored under an encrypted key with an encrypted value, so it is
			// read back through the same `SimpleAES`.
			Assert.Equal("True", new SimpleAES().Decrypt(Load.LoadString(new SimpleAES().Encrypt("IAP_DELETE_ADS"))));
			Assert.Equal(2, ApiServer.Receipts.Count);
			Assert.True(ApiServer.Receipts[1].Consumed);
			p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Store(Clone) OnClick_TabMenu 2", "wait 1");
			Assert.Contains("You already own this.", p.Do("click Panel_Store(Clone) OnClick_ItemSlot complete", "wait 1"));
			p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Store(Clone) OnClick_TabMenu 0", "wait 1");
			// Leaving tab 2 and coming back redraws it, which shows the owned item's complete
			// mark.
			Assert.Contains("complete/Sprite_Complete <ui_icon_complete_Eng>", p.Do("click Panel_Store(Clone) OnClick_TabMenu 2", "wait 1"));
			// The banner purchase adds no stars.
			Assert.Contains("Panel_Top/m_lbl_Star: 15", p.Screen);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void StartCreditsPurchasesBillingStillHolds()
	{
		using (Play p = InStore("0"))
		{
			// The item is owned in billing but was never credited or consumed; the next start
			// credits it, taking stars from 5 to 65, and consumes it.
			GoogleIAB.TestOwn("com.syderex.chefkingglobal.item2");
			p.Again();
			Assert.Contains("m_lbl_Star: 65", p.Do("click Scene_Title OnClick_GameStart", "wait 2"));
			Assert.Empty(GoogleIAB.Owned);
		}
	}

	[Fact]
	public void VideoGivesItsRewardOnceThenWaitsItsCooldown()
	{
		using (Play p = InStore("0"))
		{
			p.Do("click Panel_Store(Clone) OnClick_AD", "wait 2");
			string watched = p.Screen;
			Assert.Contains("You got AP!", watched);
			Assert.Contains("Panel_Top/m_lbl_AP: 10+3", watched);
			// Two seconds after watching, the cooldown reads just under ten minutes.
			Assert.Matches("m_lbl_Cooltime_AD: 00:09:5\\d", watched);

			p.Do("click Panel_Alert(Clone) CloseWindow", "wait 1");
			// A second tap during the cooldown shows no video and leaves AP at 10+3.
			Assert.Contains("No video right now. Try later.", p.Do("click Panel_Store(Clone) OnClick_AD", "wait 2"));
			Assert.Contains("Panel_Top/m_lbl_AP: 10+3", p.Screen);
		}
	}

	[Fact]
	public void OfferwallAndCouponGiveOnlyWhatTheServiceHolds()
	{
		using (Play p = InStore("0"))
		{
			p.Do("click Panel_Store(Clone) OnClick_TabMenu 3", "wait 1");
			// Opening the offerwall tab with nothing queued credits nothing.
			Assert.Contains("Panel_Top/m_lbl_Star: 5", p.Screen);
			IgaworksUnityPluginAOS.TestQueueOfferwallReward("Install a game", 7);
			string rewarded = p.Do("click Panel_Store(Clone) OnClick_TabMenu 3", "wait 1");
			Assert.Contains("You got 7 stars!", rewarded);
			Assert.Contains("Panel_Top/m_lbl_Star: 12", rewarded);
			Assert.Contains("m_obj_TabMenu/2/Label_Name: Star 12", rewarded);

			p.Do("click Panel_Alert(Clone) CloseWindow", "click Panel_Store(Clone) CloseWindow", "wait 1");
			p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Coupon", "wait 1");
			Assert.Contains("m_lbl_Star: 12", p.Screen);
			IgaworksUnityPluginAOS.TestQueueCoupon("OK", 1, "Stars", 2000100);
			string coupon = p.Do("click Panel_MainCamp OnClick_CampMenu Btn_Coupon", "wait 1");
			Assert.Contains("Coupon: 100 stars!", coupon);
			// The queued coupon adds 100 stars: 12 + 100 = 112.
			Assert.Contains("m_lbl_Star: 112", coupon);
			Assert.Empty(Engine.Exceptions);
		}
	}

	[Fact]
	public void OfferwallRewardsConfirmedTogetherEachGiveTheirOwnStars()
	{
		using (Play p = InStore("0"))
		{
			IgaworksUnityPluginAOS.TestQueueOfferwallReward("Install a game", 7);
			IgaworksUnityPluginAOS.TestQueueOfferwallReward("Watch a trailer", 3);
			string rewarded = p.Do("click Panel_Store(Clone) OnClick_TabMenu 3", "wait 1");
			Assert.Contains("You got 7 stars!", rewarded);
			// Both queued rewards are credited, 5 + 7 + 3 = 15, though the alert names only the
			// first.
			Assert.Contains("Panel_Top/m_lbl_Star: 15", rewarded);
		}
	}
}
