/*
 * Starts the Igaworks plugin, keeps this object across scenes, and tracks sessions as the app
 * pauses, resumes and quits. Start registers callbacks for offerwall rewards and coupons. An
 * offerwall reward first arrives in mOnGetRewardInfo, which stores its quantity by reward key and
 * reports the item as given. The plugin's result callback then adds that quantity to the user's
 * stars, saves, and refreshes the store panel. A redeemed coupon's quantity is divided by a
 * setting value and read as digits: the first digit picks the reward type, and the rest give an
 * amount or an item id and count.
 */
using UnityEngine;

using IgaworksUnityAOS;
using OwlCodeExtensions;

using System;
using System.Collections.Generic;

public class IGAWManager : MonoBehaviour {

    /// <summary>
    /// Carries each reward key's quantity from the info callback to its result callback; a repeated
    /// key overwrites the earlier quantity.
    /// </summary>
    private Dictionary<string, int> get_reward = new Dictionary<string, int>();

	// Use this for initialization
	void Awake () {
        // IGAWorks 초기화
        IgaworksUnityPluginAOS.InitPlugin();
        // Init and startApplication run in Awake, before any Start, so the plugin is ready when
        // Start opens the session.
        IgaworksUnityPluginAOS.Common.startApplication();

        // 씬 이동간에도 지속
        DontDestroyOnLoad(gameObject);
    }

    // Use this for initialization
    void Start () {

        // IGAWorks
        IgaworksUnityPluginAOS.Common.startSession();

        //필요 시, 유저 정보 전달
        IgaworksUnityPluginAOS.Common.setUserId(SystemInfo.deviceUniqueIdentifier);
        IgaworksUnityPluginAOS.LiveOps.initialize();
        IgaworksUnityPluginAOS.Common.setClientRewardEventListener();

        IgaworksUnityPluginAOS.OnGetRewardInfo = mOnGetRewardInfo;
        IgaworksUnityPluginAOS.OnDidGiveRewardItemRequestResult = mOnDidGiveRewardItemRequestResult;

        IgaworksUnityPluginAOS.OnClosedOfferwallPage = mOnClosedOfferwallPage;
        IgaworksUnityPluginAOS.Adpopcorn.setAdpopcornOfferwallEventListener();

        IgaworksUnityPluginAOS.LiveOps.setNotificationIconName("icon1");

        IgaworksUnityPluginAOS.OnSendCouponSucceed = mOnSendCouponSucceed;
        IgaworksUnityPluginAOS.OnSendCouponFailed = mOnSendCouponFailed;
    }

    void OnApplicationPause(bool pauseStatus)
    {
        // pauseStatus false means the app is back in the foreground, so the session restarts and
        // LiveOps resumes; true ends the session.
        if (pauseStatus == false) {
            //Application is focused
            IgaworksUnityPluginAOS.Common.startSession();
            IgaworksUnityPluginAOS.LiveOps.resume();
        } else {
            //Application is paused
            IgaworksUnityPluginAOS.Common.endSession();
        }
    }

    void OnApplicationQuit() {
        IgaworksUnityPluginAOS.Common.endSession();
    }

    void mOnClosedOfferwallPage() {
        IgaworksUnityPluginAOS.Common.getClientPendingRewardItems(); // CPS만 해당
    }

    void mOnGetRewardInfo(string campaignkey, string campaignname, string quantity, string cv, string rewardkey) {

        get_reward[rewardkey] = quantity.ToInt();

        // The quantity is stored before reporting because mOnDidGiveRewardItemRequestResult reads
        // it back by the same reward key; for example, quantity "30" stores 30 under that key.
        IgaworksUnityPluginAOS.Common.didGiveRewardItem(cv, rewardkey);
    }

    void mOnDidGiveRewardItemRequestResult(bool isSuccess, string rewardkey) {
        if (isSuccess)
        {
            // 보상지급 성공
            Memory.Instance.User_Star += get_reward[rewardkey];
            MainSystem.Save_UserDataToLocal();

            // Expects the store panel clone to be open, since its script is fetched straight from
            // the found object.
            GameObject.Find("Panel_Store(Clone)").GetComponent<script_obj_Store>().UpdateMenu_UserInfo();
            script_obj_Menu_Top.ViewMenuTop_Info();

            string l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_store_offerwall_get"), get_reward[rewardkey]);
            SceneControl.ShowMsg(l_msg, MainSystem.Load_StringFromTextDB("txt_system_ok"));
        }
        else
        {
            // 보상지급 실패
        }
    }

    void mOnSendCouponSucceed(string msg, int itemKey, string itemName, long quantity) {

        int use_item = MainSystem.Load_SettingDB("setting_menu_coupon_igawset").ToInt();

        // A setting below 1, including 0, is raised to 1, so the division below never divides by
        // zero and a value of 1 leaves quantity unchanged.
        if(use_item < 1)
        {
            use_item = 1;
        }

        // The quotient's text must have at least seven characters for the Substring calls below.
        // Example: quantity 2000100 with setting 2 gives "1000050", so the type is "1" and the
        // amount digits are "000050".
        string l_convert_result = string.Format("{0}", (int)quantity / use_item);

        Debug.Log(l_convert_result);

        string l_type = l_convert_result.Substring(0, 1);
        int l_reward_value = l_convert_result.Substring(1, 6).ToInt();
        // 앞에서 앞자리 제거 뒤에 6자 읽어내기.
        int l_reward_fix_value = l_convert_result.Substring(1, 4).ToInt();
        // Splits the same six digits into a four-digit item id and a two-digit count; for example,
        // "4012305" (setting 1) gives type "4", item digits "0123" and count digits "05".
        int l_reward_fix_qut = l_convert_result.Substring(5, 2).ToInt();

        string l_msg = string.Empty;
        string l_log = string.Empty;

        // Types 1 to 3 add the amount to money, stars or AP, and 4 to 7 grant mate, gita, weapon
        // or cloth items. Any other type grants nothing but still saves and shows the dialog with
        // an empty message.
        switch (l_type)
        {
            case "1":
                // 코인
                l_log += string.Format("UseCoupon Coin{0}", Memory.Instance.User_Money);
                Memory.Instance.User_Money += l_reward_value;
                l_log += string.Format(">{0}(+{1})", Memory.Instance.User_Money, l_reward_value);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_1"), l_reward_value);
                break;
            case "2":
                // 스타
                l_log += string.Format("UseCoupon Star{0}", Memory.Instance.User_Star);
                Memory.Instance.User_Star += l_reward_value;
                l_log += string.Format(">{0}(+{1})", Memory.Instance.User_Star, l_reward_value);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_2"), l_reward_value);
                break;
            case "3":
                // AP
                l_log += string.Format("UseCoupon AP{0}", Memory.Instance.User_AP_Bonus);
                Memory.Instance.User_AP_Bonus += l_reward_value;
                l_log += string.Format(">{0}(+{1})", Memory.Instance.User_AP_Bonus, l_reward_value);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_3"), l_reward_value);
                break;
            case "4":
                // 재료.
                l_log += string.Format("UseCoupon Item[mate:{0} (x{1})]", l_reward_fix_value, l_reward_fix_qut);
                MainSystem.Get_Item("mate", l_reward_fix_value.ToString(), l_reward_fix_qut, true, true, false);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_4"), MainSystem.Load_ItemDB("mate", l_reward_fix_value.ToString())["name"]);
                l_msg = Myevan.Korean.ReplaceJosa(l_msg);
                break;
            case "5":
                // 조미료.
                l_log += string.Format("UseCoupon Item[gita:{0} (x{1})]", l_reward_fix_value, l_reward_fix_qut);
                MainSystem.Get_Item("gita", l_reward_fix_value.ToString(), l_reward_fix_qut, true, true, false);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_4"), MainSystem.Load_ItemDB("gita", l_reward_fix_value.ToString())["name"]);
                l_msg = Myevan.Korean.ReplaceJosa(l_msg);
                break;
            case "6":
                // 그릇.
                l_log += string.Format("UseCoupon Item[weapon:{0} (x{1})]", l_reward_fix_value, l_reward_fix_qut);
                MainSystem.Get_Item("weapon", l_reward_fix_value.ToString(), l_reward_fix_qut, true, true, false);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_4"), MainSystem.Load_ItemDB("weapon", l_reward_fix_value.ToString())["name"]);
                l_msg = Myevan.Korean.ReplaceJosa(l_msg);
                break;
            case "7":
                // 의상.
                l_log += string.Format("UseCoupon Item[cloth:{0} (x{1})]", l_reward_fix_value, l_reward_fix_qut);
                MainSystem.Get_Item("cloth", l_reward_fix_value.ToString(), l_reward_fix_qut, true, true, false);
                l_msg = string.Format(MainSystem.Load_StringFromTextDB("txt_coupon_result_4"), MainSystem.Load_ItemDB("cloth", l_reward_fix_value.ToString())["name"]);
                l_msg = Myevan.Korean.ReplaceJosa(l_msg);
                break;
            default:
                break;
        }

        // Both user data and inventory are saved, since a coupon can change either one.
        MainSystem.Save_UserDataToLocal();
        MainSystem.Save_UserInvenToLocal();

        script_obj_Menu_Top.ViewMenuTop_Info();

        script_system_Sound.PlaySE_ID(4);

        SceneControl.ShowCongratulation(string.Empty, "txt_system_ok", l_msg);
    }
    void mOnSendCouponFailed(string msg) {

    }
}
