/*
 * Upgrade window for one cooking tool. ShowWindow attaches it under UI Root, loads every
 * db_tool_upgrade row for that tool, and fills the labels through Update_List using the row for
 * the current level. OnClick_Try pays the coin price and any required item, raises the tool level,
 * saves, refreshes the cook panel's tool levels and closes the window.
 * Memory.Instance.OpenWindow[1] marks the window as open while it exists, and Escape closes it.
 */
using System;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;
using UnityEngine;

public class script_obj_tool_upgrade_info : MonoBehaviour
{
    public GameObject m_Panel;

    public UISpriteAnimation m_obj_tool_image;

    public UILabel m_lbl_name;

    public UILabel m_lbl_tip;

    public UILabel m_lbl_need_item;

    public UISprite m_obj_price_icon;

    public UILabel m_lbl_price_value;

    public UILabel m_lbl_try_btn;

    /// <summary>
    /// Upgrade rows for m_tool_name keyed by index; each row has level, price, price_type,
    /// need_cate, need_id and need_count.
    /// </summary>
    private Dictionary<int, Dictionary<string, string>> m_tool_DB = new Dictionary<int, Dictionary<string, string>>();

    private string m_tool_name;

    private int m_max_count;

    private int m_set_price;

    private string need_item_cate;

    private string need_item_id;

    private int need_item_count;

    private script_obj_cook m_cook_panel;

    /// <summary>
    /// Cleared by Update_List when the required item is short, and tested by OnClick_Try.
    /// </summary>
    private bool m_has_need_item = true;

    public void ShowWindow(string a_tool_name)
    {
        script_system_Sound.PlaySE_ID(3);
        Memory.Instance.OpenWindow[1] = true;
        this.m_tool_name = a_tool_name;
        // Parenting under UI Root and resetting position and scale places the window at the root's
        // origin at unit scale before the scale tween runs.
        base.transform.parent = GameObject.Find("UI Root").transform;
        base.transform.localPosition = new Vector2(0f, 0f);
        base.transform.localScale = new Vector3(1f, 1f, 1f);
        this.m_tool_DB = OwlDataAssetManager.Instance.FindData("db_tool_upgrade", "tool", this.m_tool_name);
        this.m_max_count = this.m_tool_DB.Count;
        // m_cook_panel is only looked up when the cook panel exists; OnClick_Try calls into it
        // after an upgrade.
        if (GameObject.Find("Panel_Cook(Clone)"))
        {
            this.m_cook_panel = UnityEngine.Object.FindObjectOfType<script_obj_cook>();
        }
        this.Update_List();
        if (!Memory.Instance.IAP_Banner)
        {
            AdMobAndroid.hideBanner(false);
        }
        iTween.ScaleTo(this.m_Panel, iTween.Hash(new object[]
        {
            "x",
            1,
            "y",
            1,
            "time",
            0.3f,
            "easeType",
            "easeOutQuad"
        }));
    }

    public void CloseWindow()
    {
        script_system_Sound.PlaySE_ID(0);
        Memory.Instance.OpenWindow[1] = false;
        AdMobAndroid.hideBanner(true);
        UnityEngine.Object.Destroy(base.gameObject);
    }

    private void Update()
    {
        // Escape closes the window only when no server call is in progress and window slot 2 is
        // not open.
        if (Input.GetKeyDown(KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2])
        {
            this.CloseWindow();
        }
    }

    private void Update_List()
    {
        int toolLevel = Memory.Instance.User_Tool_Level[this.m_tool_name];
        int nextLevel = toolLevel + 1;
        this.m_lbl_name.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_tool_title"), MainSystem.Load_StringFromTextDB(string.Format("txt_tool_{0}", this.m_tool_name)), toolLevel);
        this.m_obj_tool_image.namePrefix = string.Format("ui_tool_{0}_", this.m_tool_name);
        Dictionary<string, string> levelData = new Dictionary<string, string>();
        // The row whose level equals the current tool level gives the cost of reaching the next
        // level; the last matching row wins.
        for (int i = 0; i < this.m_tool_DB.Count; i++)
        {
            if (this.m_tool_DB[i]["level"] == toolLevel.ToString())
            {
                levelData = this.m_tool_DB[i];
            }
        }
        this.m_set_price = levelData["price"].ToInt();
        this.m_lbl_price_value.text = levelData["price"];
        this.m_obj_price_icon.spriteName = MainSystem.Load_IconSprite(levelData["price_type"], null, "1");
        this.m_lbl_try_btn.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_tool_upgrade_btn2"), nextLevel);
        string needText = string.Empty;
        // need_cate "-" means no item is required. Otherwise the item's category, id and count are
        // kept for OnClick_Try, and a shortage shows in red.
        if (levelData["need_cate"] != "-")
        {
            int haveCount = MainSystem.Load_InvenItem_Count(levelData["need_cate"], levelData["need_id"]);
            string needItemName = MainSystem.Load_ItemDB(levelData["need_cate"], levelData["need_id"])["name"];
            this.need_item_cate = levelData["need_cate"];
            this.need_item_id = levelData["need_id"];
            this.need_item_count = levelData["need_count"].ToInt();
            if (haveCount >= levelData["need_count"].ToInt())
            {
                needText = string.Format("[000000][{0}] ({1}/{2})", needItemName, haveCount, levelData["need_count"]);
            }
            else
            {
                this.m_has_need_item = false;
                needText = string.Format("[ff0000][{0}] ({1}/{2})", needItemName, haveCount, levelData["need_count"]);
            }
        }
        else
        {
            needText = string.Format("[000000][{0}]", MainSystem.Load_StringFromTextDB("txt_system_none"));
        }
        this.m_lbl_need_item.text = needText;
        // The tip lists recipes whose tool_lv_1 equals the next level and that use this tool, with
        // names stripped of {0} and joined by commas. The trailing comma is then cut off, so
        // "A,B," becomes "A,B".
        Dictionary<int, Dictionary<string, string>> recipes = OwlDataAssetManager.Instance.FindData("db_recipe", "tool_lv_1", nextLevel.ToString());
        if (recipes == null)
        {
            this.m_lbl_tip.text = string.Empty;
        }
        else
        {
            string recipeNames = string.Empty;
            int recipeCount = 0;
            for (int i = 0; i < recipes.Count; i++)
            {
                if (recipes[i]["tool"] == this.m_tool_name)
                {
                    recipeNames += string.Format("{0},", recipes[i]["name"].Replace("{0}", string.Empty).Trim());
                    recipeCount++;
                }
            }
            if (recipeCount <= 0)
            {
                this.m_lbl_tip.text = string.Empty;
            }
            else
            {
                recipeNames = recipeNames.Substring(0, recipeNames.Length - 1);
                this.m_lbl_tip.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_tool_upgrade_tip"), MainSystem.Load_StringFromTextDB(string.Format("txt_tool_{0}", this.m_tool_name)), nextLevel, recipeNames);
            }
        }
    }

    public void OnClick_Try()
    {
        script_system_Sound.PlaySE_ID(0);
        // Coins are checked before the required item; either failure shows an alert and changes
        // nothing.
        if (Memory.Instance.User_Money < this.m_set_price)
        {
            SceneControl.ShowAlert("txt_system_alert_coin", "txt_system_ok", null, null);
        }
        else if (!this.m_has_need_item)
        {
            SceneControl.ShowAlert("txt_system_alert_mate", "txt_system_ok", null, null);
        }
        else
        {
            Memory.Instance.User_Money -= this.m_set_price;
            // need_item_cate stays null when no item was required, so no item is taken.
            if (this.need_item_cate != null)
            {
                MainSystem.Get_Item(this.need_item_cate, this.need_item_id, this.need_item_count, false, true, false);
            }
            // The tool level rises by one, then saving and refreshing the cook panel and top menu
            // follow before the window closes.
            Memory.Instance.User_Tool_Level[this.m_tool_name]++;
            script_system_Sound.PlaySE_ID(4);
            SceneControl.ShowCongratulation("txt_cook_tool_upgrade_success", "txt_system_ok", null);
            MainSystem.Save_UserDataToLocal();
            MainSystem.Save_UserInvenToLocal();
            this.m_cook_panel.UpdateAllToolLv();
            script_obj_Menu_Top.ViewMenuTop_Info();
            this.CloseWindow();
        }
    }
}
