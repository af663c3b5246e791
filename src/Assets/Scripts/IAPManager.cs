/*
 * Wraps the Prime31 Google billing plugin for in-app purchases. Start initializes billing, the
 * public methods forward purchase, consume and inventory requests, and OnEnable/OnDisable attach
 * and detach the plugin's result events. CheckInAppItem stores a callback and queries inventory
 * for every store row of type 2. The success handler then grants rewards for owned purchases,
 * saves, unlocks achievements and requests consumption before running that callback. Live purchase
 * results are passed to the store panel's script while that panel is open.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31;
using OwlDataAssetComponent;
using OwlCodeExtensions;

public class IAPManager : MonoBehaviour {

	public delegate void delegate_Result();

	/// <summary>
	/// Holds one pending callback; calling CheckInAppItem again before the query returns replaces
	/// the earlier one.
	/// </summary>
	private delegate_Result m_dlg_Return;

    void Start()
    {
        string key = string.Empty;

        key = "YOUR_GOOGLE_PLAY_LICENSE_KEY";

        Debug.Log("TEST : BUILD_TYPE_GLOBAL");

        // Billing must be initialized here before any purchase, consume or query call below
        // reaches the plugin.
        GoogleIAB.init(key);
		DontDestroyOnLoad(gameObject);
	}

    public void purchaseProduct(string a_sku)
    {
        GoogleIAB.purchaseProduct(a_sku);
    }

    public void ConsumeProduct(string a_sku)
    {
        GoogleIAB.consumeProduct(a_sku);
    }

    public void ConsumeProducts(string[] a_sku)
    {
        GoogleIAB.consumeProducts(a_sku);
    }

    public void TestConsumeProducts()
    {
        // Rows of db_store whose type column is "2" are the in-app products, and their coast_value
        // column holds the product id sent to the store.
        Dictionary<int, Dictionary<string, string>> l_IAPData = OwlDataAssetManager.Instance.FindData("db_store", "type", "2");
        string[] sku = new string[l_IAPData.Count];

        // Reads rows by keys 0 to Count-1, so FindData must key its results that way; for example,
        // three matches fill sku[0], sku[1] and sku[2].
        for (int i = 0; i < l_IAPData.Count; i++)
        {
            sku[i] = l_IAPData[i]["coast_value"];
        }

        GoogleIAB.consumeProducts(sku);
    }

    public void CheckInAppItem(delegate_Result arg_dlg_Return)
    {
		m_dlg_Return = arg_dlg_Return;

        Dictionary<int, Dictionary<string, string>> l_IAPData = OwlDataAssetManager.Instance.FindData("db_store", "type", "2");
        string[] sku = new string[l_IAPData.Count];

        for (int i = 0; i < l_IAPData.Count; i++)
        {
            sku[i] = l_IAPData[i]["coast_value"];
        }

        // Results arrive later through the inventory events, and only queryInventorySucceededEvent
        // runs m_dlg_Return; the failure handler is empty.
        GoogleIAB.queryInventory(sku);
    }

    void OnEnable()
    {
        // Each subscription has a matching removal in OnDisable, so keep both lists in step when
        // adding an event.
        GoogleIABManager.billingSupportedEvent += billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent += billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent += queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent += queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent += purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent += consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent += consumePurchaseFailedEvent;

    }


    void OnDisable()
    {
        GoogleIABManager.billingSupportedEvent -= billingSupportedEvent;
        GoogleIABManager.billingNotSupportedEvent -= billingNotSupportedEvent;
        GoogleIABManager.queryInventorySucceededEvent -= queryInventorySucceededEvent;
        GoogleIABManager.queryInventoryFailedEvent -= queryInventoryFailedEvent;
        GoogleIABManager.purchaseCompleteAwaitingVerificationEvent -= purchaseCompleteAwaitingVerificationEvent;
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
        GoogleIABManager.consumePurchaseSucceededEvent -= consumePurchaseSucceededEvent;
        GoogleIABManager.consumePurchaseFailedEvent -= consumePurchaseFailedEvent;

    }

    void billingSupportedEvent()
    {
    }


    void billingNotSupportedEvent(string error)
    {
    }


    void queryInventorySucceededEvent(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus)
    {
        // With nothing owned, the callback runs at once and nothing is saved or consumed.
        if (purchases.Count == 0)
        {
			m_dlg_Return.Invoke();
            return;
        }

        string l_log = string.Empty;

        List<string> l_panding_consume = new List<string>();

        for (int i = 0; i < purchases.Count; i++)
        {
            // The banner product is never queued for consumption, so it stays owned and sets
            // IAP_Banner again on every inventory query.
            if (purchases[i].productId == "com.syderex.chefkingglobal.banner")
            {
                Memory.Instance.IAP_Banner = true;

                PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_BANNER", true);
            }
            else
            {

                // Every other owned product is queued for consumption so that it can be bought
                // again.
                l_panding_consume.Add(purchases[i].productId);

                // Uses the first db_store row whose coast_value matches the product id. Its
                // get_type picks which Memory value grows by get_value; for example, a "coin" row
                // with get_value 500 raises User_Money by 500. A get_type other than ap, coin or
                // star adds nothing, but the product is still consumed.
                Dictionary<string, string> l_RewardData = OwlDataAssetManager.Instance.FindData("db_store", "coast_value", purchases[i].productId)[0];

                switch (l_RewardData["get_type"])
                {
                    case "ap":
                        l_log += string.Format("Restart Get AP{0}", Memory.Instance.User_AP_Bonus);

                        Memory.Instance.User_AP_Bonus += l_RewardData["get_value"].ToInt();
                        l_log += string.Format(">{0}(+{1})", Memory.Instance.User_AP_Bonus, l_RewardData["get_value"]);

                        break;
                    case "coin":
                        l_log += string.Format("Restart Get Coin{0}", Memory.Instance.User_Money);

                        Memory.Instance.User_Money += l_RewardData["get_value"].ToInt();
                        l_log += string.Format(">{0}(+{1})", Memory.Instance.User_Money, l_RewardData["get_value"]);

                        break;
                    case "star":
                        l_log += string.Format("Restart Get Star{0}", Memory.Instance.User_Star);

                        Memory.Instance.User_Star += l_RewardData["get_value"].ToInt();
                        l_log += string.Format(">{0}(+{1})[{2}]", Memory.Instance.User_Star, l_RewardData["get_value"], purchases[i].orderId);

                        break;
                }

                // Saves after each granted product and before consumption is requested, so the
                // reward is already stored locally when the consume call goes out.
                MainSystem.Save_UserDataToLocal();

                switch (purchases[i].productId)
                {
                    case "com.syderex.chefkingglobal.item1":
                        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_ITEM1", true);
                        break;
                    case "com.syderex.chefkingglobal.item2":
                        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_ITEM2", true);
                        break;
                    case "com.syderex.chefkingglobal.item3":
                        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_ITEM3", true);
                        break;
                    case "com.syderex.chefkingglobal.item4":
                        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_ITEM4", true);
                        break;
                    case "com.syderex.chefkingglobal.item5":
                        PlayGameServices.unlockAchievement("ACHIEVEMENT_ID_ITEM5", true);
                        break;
                }
            }
        }

        // With TestConsumeAll set, every type 2 product is sent for consumption, including ones
        // not queued above; otherwise only the queued ids are.
        if (Memory.Instance.TestConsumeAll == true)
        {
            TestConsumeProducts();
        } else if (l_panding_consume.Count > 0)
        {
            string[] sku = new string[l_panding_consume.Count];

            for (int i = 0; i < l_panding_consume.Count; i++)
            {
                sku[i] = l_panding_consume[i];
            }

            ConsumeProducts(sku);
        }

		// Runs right after the consume request is sent, so the callback does not wait for consume
		// results.
		m_dlg_Return.Invoke ();
    }
    void queryInventoryFailedEvent(string error)
    {
    }

    void purchaseCompleteAwaitingVerificationEvent(string purchaseData, string signature)
    {
    }

    void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // Comparing the found object to true uses Unity's object-to-bool conversion, so the store
        // script is told only while its panel clone exists.
        if (GameObject.Find("Panel_Store(Clone)") == true)
        {
            GameObject.FindObjectOfType<script_obj_Store>().Complete_IAP(purchase);
        }
	}

    void purchaseFailedEvent(string error, int response)
    {
        // Only response -1005 shows the cancel alert; every failure still reaches the store panel
        // below when it is open.
        if (response == -1005)
        {
            SceneControl.ShowAlert("txt_store_buy_cancel", "txt_system_ok");
        }

        if (GameObject.Find("Panel_Store(Clone)") == true)
        {
            GameObject.FindObjectOfType<script_obj_Store>().Failed_IAP();
        }
    }

	void consumePurchaseSucceededEvent(GooglePurchase purchase)
    {
    }

    void consumePurchaseFailedEvent(string error)
    {
    }
}
