// Stand-in for Prime31's Google In-App Billing plug-in: answers unpaid (empty inventory, purchases cancelled) unless a test pays.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
	public class GooglePurchase
	{
		public string productId;
		public string orderId;
		public string purchaseToken;

		public override string ToString()
		{
			return string.Format("<GooglePurchase> productId: {0}, orderId: {1}, purchaseToken: {2}", productId, orderId, purchaseToken);
		}
	}

	public class GoogleSkuInfo
	{
	}

	public static class GoogleIABManager
	{
		public static Action billingSupportedEvent;
		public static Action<string> billingNotSupportedEvent;
		public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
		public static Action<string> queryInventoryFailedEvent;
		public static Action<string, string> purchaseCompleteAwaitingVerificationEvent;
		public static Action<GooglePurchase> purchaseSucceededEvent;
		public static Action<string, int> purchaseFailedEvent;
		public static Action<GooglePurchase> consumePurchaseSucceededEvent;
		public static Action<string> consumePurchaseFailedEvent;
	}

	public static class GoogleIAB
	{
		public const int UserCancelled = -1005;
		public static List<GooglePurchase> Owned = new List<GooglePurchase>();	// bought and not consumed: what queryInventory returns
		public static List<GooglePurchase> Issued = new List<GooglePurchase>();	// every purchase made (Google's record, read by ApiServer)
		static List<string> paid = new List<string>();

		// Test only: the player pays for productId, so the next purchaseProduct(productId) succeeds.
		public static void TestPay(string productId)
		{
			paid.Add(productId);
		}

		// Test only: an earlier purchase of productId that was never consumed (the restore path at start-up).
		public static GooglePurchase TestOwn(string productId)
		{
			GooglePurchase purchase = NewPurchase(productId);
			Owned.Add(purchase);
			return purchase;
		}

		// Test only: forget every purchase and payment.
		public static void TestReset()
		{
			Owned.Clear();
			Issued.Clear();
			paid.Clear();
		}

		static GooglePurchase NewPurchase(string productId)
		{
			GooglePurchase purchase = new GooglePurchase();
			purchase.productId = productId;
			purchase.orderId = string.Format("GPA.0000-0000-0000-{0:D5}", Issued.Count + 1);
			purchase.purchaseToken = string.Format("token.{0}.{1}", Issued.Count + 1, productId);
			Issued.Add(purchase);
			return purchase;
		}

		public static void init(string publicKey)
		{
			Debug.Log("GoogleIAB.init");
			// Billing is always reported as supported, and the event fires before init returns; on
			// a device the answer comes later from Google Play and can be
			// billingNotSupportedEvent.
			if (GoogleIABManager.billingSupportedEvent != null)
				GoogleIABManager.billingSupportedEvent();
		}

		public static void queryInventory(string[] skus)
		{
			Debug.Log("GoogleIAB.queryInventory: " + string.Join(",", skus) + " owned " + Owned.Count);
			// The skus argument is only logged: every owned purchase is returned, and the sku
			// details list is always empty, unlike the plug-in, which answers asynchronously with
			// details for the skus asked.
			if (GoogleIABManager.queryInventorySucceededEvent != null)
				GoogleIABManager.queryInventorySucceededEvent(new List<GooglePurchase>(Owned), new List<GoogleSkuInfo>());
		}

		public static void purchaseProduct(string sku)
		{
			if (Owned.Exists(p => p.productId == sku))
			{
				Debug.Log("GoogleIAB.purchaseProduct: " + sku + " already owned");
				if (GoogleIABManager.purchaseFailedEvent != null)
					GoogleIABManager.purchaseFailedEvent("Item Already Owned", 7);
				return;
			}
			if (!paid.Remove(sku))
			{
				Debug.Log("GoogleIAB.purchaseProduct: " + sku + " cancelled");
				if (GoogleIABManager.purchaseFailedEvent != null)
					GoogleIABManager.purchaseFailedEvent("User canceled.", UserCancelled);
				return;
			}
			GooglePurchase purchase = NewPurchase(sku);
			Owned.Add(purchase);
			Debug.Log("GoogleIAB.purchaseProduct: " + purchase);
			if (GoogleIABManager.purchaseSucceededEvent != null)
				GoogleIABManager.purchaseSucceededEvent(purchase);
		}

		public static void consumeProduct(string sku)
		{
			GooglePurchase purchase = Owned.Find(p => p.productId == sku);
			if (purchase == null)
			{
				Debug.Log("GoogleIAB.consumeProduct: " + sku + " not owned");
				if (GoogleIABManager.consumePurchaseFailedEvent != null)
					GoogleIABManager.consumePurchaseFailedEvent("Item not owned: " + sku);
				return;
			}
			Owned.Remove(purchase);
			Debug.Log("GoogleIAB.consumeProduct: " + purchase);
			if (GoogleIABManager.consumePurchaseSucceededEvent != null)
				GoogleIABManager.consumePurchaseSucceededEvent(purchase);
		}

		public static void consumeProducts(string[] skus)
		{
			foreach (string sku in skus)
				consumeProduct(sku);
		}
	}
}
