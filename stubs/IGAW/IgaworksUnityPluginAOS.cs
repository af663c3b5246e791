// Stand-in for the IGAWorks Unity plug-in (analytics, LiveOps, Adpopcorn offerwall, Adbrix, coupons): logs and keeps what it is given; coupons refused, no offerwall reward unless a test queues one.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace IgaworksUnityAOS
{
	public class IgaworksUnityPluginAOS
	{
		public static Action<string, string, string, string, string> OnGetRewardInfo;	// campaign key, campaign name, quantity, cv, reward key
		public static Action<bool, string> OnDidGiveRewardItemRequestResult;
		public static Action OnClosedOfferwallPage;
		public static Action<string, int, string, long> OnSendCouponSucceed;	// message, item key, item name, quantity
		public static Action<string> OnSendCouponFailed;

		static List<string[]> pendingRewards = new List<string[]>();	// { campaign key, campaign name, quantity, cv, reward key }
		static List<object[]> coupons = new List<object[]>();	// { message, item key, item name, quantity }
		static int rewardCount;

		// Test only: a reward the offerwall holds for the player; handed out when the offerwall page closes.
		public static void TestQueueOfferwallReward(string campaignName, int quantity)
		{
			rewardCount++;
			pendingRewards.Add(new string[] { "campaign" + rewardCount, campaignName, quantity.ToString(), "cv" + rewardCount, "reward" + rewardCount });
		}

		// Test only: the next coupon the player enters is accepted with these values.
		public static void TestQueueCoupon(string message, int itemKey, string itemName, long quantity)
		{
			coupons.Add(new object[] { message, itemKey, itemName, quantity });
		}

		public static void InitPlugin()
		{
			Debug.Log("IGAW.InitPlugin");
		}

		public static class Common
		{
			public static string UserId;
			public static bool InSession;

			public static void startApplication()
			{
				Debug.Log("IGAW.Common.startApplication");
			}

			public static void startSession()
			{
				InSession = true;
				Debug.Log("IGAW.Common.startSession");
			}

			public static void endSession()
			{
				InSession = false;
				Debug.Log("IGAW.Common.endSession");
			}

			public static void setUserId(string userId)
			{
				UserId = userId;
				Debug.Log("IGAW.Common.setUserId: " + userId);
			}

			public static void setClientRewardEventListener()
			{
			}

			// The server answers the give-reward requests only after every pending reward has been told.
			public static void getClientPendingRewardItems()
			{
				giveRequests = new List<string[]>();
				foreach (string[] reward in pendingRewards.ToArray())
				{
					if (OnGetRewardInfo != null)
						OnGetRewardInfo(reward[0], reward[1], reward[2], reward[3], reward[4]);
				}
				List<string[]> requests = giveRequests;
				giveRequests = null;
				foreach (string[] request in requests)
					didGiveRewardItem(request[0], request[1]);
			}

			static List<string[]> giveRequests;	// { cv, reward key } asked while the pending rewards are told

			public static void didGiveRewardItem(string cv, string rewardKey)
			{
				if (giveRequests != null)
				{
					giveRequests.Add(new string[] { cv, rewardKey });
					return;
				}
				int index = pendingRewards.FindIndex(r => r[3] == cv && r[4] == rewardKey);
				if (index >= 0)
					pendingRewards.RemoveAt(index);
				Debug.Log("IGAW.Common.didGiveRewardItem: " + rewardKey + " " + (index >= 0));
				if (OnDidGiveRewardItemRequestResult != null)
					OnDidGiveRewardItemRequestResult(index >= 0, rewardKey);
			}
		}

		public static class LiveOps
		{
			public static bool ServiceEnabled = true;
			public static string NotificationIconName;
			public static List<string> Pushes = new List<string>();	// "seconds: text" of each client push set

			public static void initialize()
			{
				Debug.Log("IGAW.LiveOps.initialize");
			}

			public static void resume()
			{
			}

			public static void setNotificationIconName(string name)
			{
				NotificationIconName = name;
			}

			public static void enableService(bool enable)
			{
				ServiceEnabled = enable;
				Debug.Log("IGAW.LiveOps.enableService: " + enable);
			}

			public static void requestPopupResource()
			{
			}

			public static void showPopUp(string spaceKey)
			{
				Debug.Log("IGAW.LiveOps.showPopUp: " + spaceKey);
			}

			public static void setNormalClientPushEvent(int seconds, string text, int eventId, bool alwaysShow)
			{
				Pushes.Add(seconds + ": " + text);
				Debug.Log("IGAW.LiveOps.setNormalClientPushEvent: in " + seconds + " s: " + text);
			}
		}

		public static class Adpopcorn
		{
			public static void setAdpopcornOfferwallEventListener()
			{
			}

			// The page opens and the player closes it at once.
			public static void openOfferwall()
			{
				Debug.Log("IGAW.Adpopcorn.openOfferwall: " + pendingRewards.Count + " reward(s) pending");
				if (OnClosedOfferwallPage != null)
					OnClosedOfferwallPage();
			}
		}

		public static class Adbrix
		{
			public static void buy(string name)
			{
				Debug.Log("IGAW.Adbrix.buy: " + name);
			}

			public static void firstTimeExperience(string name)
			{
				Debug.Log("IGAW.Adbrix.firstTimeExperience: " + name);
			}

			public static void retention(string name)
			{
				Debug.Log("IGAW.Adbrix.retention: " + name);
			}
		}

		public static class Coupon
		{
			public static void showCouponDialog(bool cancelable)
			{
				if (coupons.Count == 0)
				{
					Debug.Log("IGAW.Coupon: refused");
					if (OnSendCouponFailed != null)
						OnSendCouponFailed("Invalid coupon code.");
					return;
				}
				object[] coupon = coupons[0];
				coupons.RemoveAt(0);
				Debug.Log("IGAW.Coupon: accepted " + coupon[0]);
				if (OnSendCouponSucceed != null)
					OnSendCouponSucceed((string)coupon[0], (int)coupon[1], (string)coupon[2], (long)coupon[3]);
			}
		}
	}
}
