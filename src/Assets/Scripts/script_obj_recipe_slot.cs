/*
 * Drives one recipe row in a cooking list. ShowRecipeInfo takes a recipe record and clears the
 * chosen main material. UpdateSlot then fills the labels, checks recipe ownership and player
 * class, and works out which sub materials will be used and how many coins the missing
 * store-bought items cost. Picking a main material goes out to whichever cook or class-up panel is
 * open and comes back through GetSelectMainMaterial, which refreshes the slot. OnClick_Cook relies
 * on the flags, price and sub-material list left by the latest UpdateSlot. It re-checks stock,
 * rolls a food grade, scores the dish, updates experience, records, achievements and inventory,
 * then hands a result dictionary to a result screen.
 */
using System;
using System.Collections.Generic;
using OwlCodeExtensions;
using UnityEngine;

public class script_obj_recipe_slot : MonoBehaviour
{
    public GameObject m_obj_enable;

    public GameObject m_obj_disable;

    public GameObject m_btn_cook;

    public UISprite m_obj_cook_icon;

    public UILabel m_lbl_recipe_class;

    public UILabel m_lbl_recipe_title;

    public UILabel m_lbl_recipe_prob;

    public UILabel m_lbl_recipe_genre;

    public GameObject[] m_mate_sub_list = new GameObject[5];

    public UILabel m_lbl_mate_main_name;

    public UILabel m_lbl_recipe_coin;

    public UILabel m_lbl_recipe_ap;

    /// <summary>
    /// Recipe record keyed by column name; keys read include icon, name, genre, id, use_ap,
    /// m_mate1, m_mate2, s_mate1 to s_mate5, class, tool, tool_lv_1 and point, and a "-" value
    /// marks an empty material slot.
    /// </summary>
    private Dictionary<string, string> m_RecipeData = new Dictionary<string, string>();

    /// <summary>
    /// Id of the main material picked through the selector; null until one is chosen, and reset to
    /// null when a new recipe is shown or the chosen material has run out.
    /// </summary>
    private string m_set_main_mate;

    private string m_set_main_mate_name;

    /// <summary>
    /// Point value of the chosen main material, fed into the cook score in OnClick_Cook; 0 when
    /// none is chosen.
    /// </summary>
    private float m_set_main_mate_point;

    /// <summary>
    /// False when no main material is chosen; set by UpdateSlot and tested first in OnClick_Cook.
    /// </summary>
    private bool m_check_main_mate = true;

    /// <summary>
    /// Coins needed to buy the missing units of store-bought sub materials, summed in UpdateSlot.
    /// </summary>
    private int m_set_price;

    /// <summary>
    /// Sub materials to take from inventory on cooking, each an item-data dictionary from
    /// Load_ItemDB with need_count added as the amount to use.
    /// </summary>
    private List<Dictionary<string, string>> m_sub_mate_list;

    /// <summary>
    /// False when some non-store sub material is short; store items never clear it because their
    /// shortfall is paid in coins.
    /// </summary>
    private bool m_check_sub_mate = true;

    public void ShowRecipeInfo(Dictionary<string, string> a_RecipeData)
    {
        // Clearing the main-material fields makes UpdateSlot rebuild the main-material label and
        // mark the slot as lacking a main material.
        this.m_RecipeData = a_RecipeData;
        this.m_set_main_mate = null;
        this.m_set_main_mate_name = null;
        this.m_set_main_mate_point = 0f;
        this.UpdateSlot();
    }

    private void UpdateSlot()
    {
        this.m_obj_cook_icon.spriteName = this.m_RecipeData["icon"];
        // In Korean the name is shown as stored; other languages drop the {0} placeholder that
        // OnClick_Cook later fills with the main material name.
        if (Memory.Instance.Device_Language == "Kor")
        {
            this.m_lbl_recipe_title.text = this.m_RecipeData["name"];
        }
        else
        {
            this.m_lbl_recipe_title.text = this.m_RecipeData["name"].Replace("{0}", string.Empty);
        }
        this.m_lbl_recipe_prob.text = string.Empty;
        this.m_lbl_recipe_genre.text = string.Format("[{0}]", MainSystem.Load_StringFromTextDB(string.Format("txt_genre_{0}", this.m_RecipeData["genre"])));
        // A recipe not held in the reci inventory is shown locked unless the developer cheat flag
        // is on.
        if (MainSystem.Load_InvenItem_Count("reci", this.m_RecipeData["id"]) <= 0 && !Memory.Instance.Dev_Cheat)
        {
            this.m_obj_cook_icon.gameObject.SetActive(false);
            this.m_lbl_recipe_title.gameObject.SetActive(false);
            this.m_obj_enable.SetActive(false);
            this.m_obj_disable.SetActive(true);
        }
        else
        {
            this.m_obj_cook_icon.gameObject.SetActive(true);
            this.m_lbl_recipe_title.gameObject.SetActive(true);
            // Price and both check flags restart from their defaults on every refresh, so the
            // values worked out below reflect the current inventory only.
            this.m_set_price = 0;
            this.m_check_main_mate = true;
            this.m_check_sub_mate = true;
            this.m_obj_enable.SetActive(true);
            this.m_obj_disable.SetActive(false);
            this.m_lbl_recipe_ap.text = this.m_RecipeData["use_ap"];
            // Builds the list of the two main-material options for the label; once a main material
            // has been picked this branch is skipped and the label keeps its earlier text.
            if (this.m_set_main_mate_name == null)
            {
                string mainMateNames = null;
                if (this.m_RecipeData["m_mate1"] != "-")
                {
                    mainMateNames = MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}", this.m_RecipeData["m_mate1"]));
                }
                if (this.m_RecipeData["m_mate2"] != "-")
                {
                    mainMateNames += string.Format(", {0}", MainSystem.Load_StringFromTextDB(string.Format("txt_item_{0}", this.m_RecipeData["m_mate2"])));
                }
                this.m_lbl_mate_main_name.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_mate_main"), mainMateNames);
            }
            if (this.m_set_main_mate == null)
            {
                this.m_check_main_mate = false;
            }
            // The list is rebuilt from scratch on each refresh, so entries from an earlier
            // inventory state are not consumed.
            this.m_sub_mate_list = new List<Dictionary<string, string>>();
            this.m_check_sub_mate = true;
            for (int i = 1; i <= 5; i++)
            {
                // Each filled slot is "itemId=count"; for example "12=3" gives needCount 3 for
                // item 12.
                if (this.m_RecipeData[string.Format("s_mate{0}", i)] != "-")
                {
                    // Red marks a shortage; it is switched to black below when enough is held or
                    // the item is bought from the store.
                    string colorTag = "[ff0000]";
                    this.m_mate_sub_list[i - 1].SetActive(true);
                    UILabel lblMateName = this.m_mate_sub_list[i - 1].transform.FindChild("Label_MateName").GetComponent<UILabel>();
                    UILabel lblMateCount = this.m_mate_sub_list[i - 1].transform.FindChild("Label_MateCount").GetComponent<UILabel>();
                    string[] mateParts = this.m_RecipeData[string.Format("s_mate{0}", i)].Split(new char[]
                    {
                        '='
                    });
                    int needCount = mateParts[1].ToInt();
                    Dictionary<string, string> mateData = MainSystem.Load_ItemDB("mate", mateParts[0]);
                    mateData.Add("need_count", mateParts[1]);
                    int haveCount = MainSystem.Load_InvenItem_Count("mate", mateParts[0]);
                    // Enough in stock, so the full need_count is queued for use.
                    if (haveCount >= needCount)
                    {
                        colorTag = "[000000]";
                        this.m_sub_mate_list.Add(mateData);
                    }
                    // Store items (mart = 1) never block cooking because what is missing is
                    // bought. Example: need 3, have 1, price 50 gives shortCount 2 and adds 100
                    // coins, and need_count is rewritten to 1 so the held unit is queued. With
                    // none held nothing is queued and all 3 are paid for. With enough held the
                    // item was already queued above and shortCount clamps to 0.
                    if (mateData["mart"] == "1")
                    {
                        colorTag = "[000000]";
                        lblMateCount.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_item_price"), mateData["price"]);
                        int shortCount = needCount - haveCount;
                        if (shortCount <= 0)
                        {
                            shortCount = 0;
                        }
                        else if (haveCount > 0)
                        {
                            mateData["need_count"] = haveCount.ToString();
                            this.m_sub_mate_list.Add(mateData);
                        }
                        this.m_set_price += shortCount * mateData["price"].ToInt();
                    }
                    else
                    {
                        // Non-store items must be fully held; a shortage turns off
                        // m_check_sub_mate so OnClick_Cook refuses.
                        lblMateCount.text = string.Empty;
                        if (haveCount < needCount)
                        {
                            this.m_check_sub_mate = false;
                        }
                    }
                    // Shows, for example, "[ff0000]name (1/3)": colour tag, name, held count,
                    // needed count.
                    lblMateName.text = string.Format("{0}{1} ({2}/{3})", new object[]
                    {
                        colorTag,
                        mateData["name"],
                        haveCount,
                        mateParts[1]
                    });
                }
                else
                {
                    this.m_mate_sub_list[i - 1].SetActive(false);
                }
            }
            this.m_lbl_recipe_coin.text = this.m_set_price.ToString();
            // Recipes above the player's class hide the cook button and show the needed class
            // instead.
            if (Memory.Instance.User_Class < this.m_RecipeData["class"].ToInt())
            {
                this.m_btn_cook.SetActive(false);
                this.m_lbl_recipe_class.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_list_class"), MainSystem.Load_StringFromTextDB(string.Format("txt_item_class_{0}", this.m_RecipeData["class"])));
                this.m_lbl_recipe_class.gameObject.SetActive(true);
            }
            else
            {
                this.m_btn_cook.SetActive(true);
                this.m_lbl_recipe_class.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Opens the main-material selector on the cook panel if present, otherwise on the class-up
    /// panel, and the choice returns through GetSelectMainMaterial, named here as a string; when
    /// neither panel exists nothing happens.
    /// </summary>
    public void OnClick_Select_Main_Mate()
    {
        script_system_Sound.PlaySE_ID(0);
        if (GameObject.Find("Panel_Cook(Clone)"))
        {
            GameObject.Find("Panel_Cook(Clone)").GetComponent<script_obj_cook>().ShowItemSelect(this.m_RecipeData["m_mate1"], this.m_RecipeData["m_mate2"], this.m_lbl_mate_main_name.text, base.gameObject, "GetSelectMainMaterial");
        }
        else if (GameObject.Find("Panel_Class_Up(Clone)"))
        {
            GameObject.Find("Panel_Class_Up(Clone)").GetComponent<script_obj_ClassUp>().ShowItemSelect(this.m_RecipeData["m_mate1"], this.m_RecipeData["m_mate2"], this.m_lbl_mate_main_name.text, base.gameObject, "GetSelectMainMaterial");
        }
    }

    /// <summary>
    /// Receives the chosen material record and turns its point string into a float. UpdateSlot then
    /// runs with m_set_main_mate set, so m_check_main_mate stays true.
    /// </summary>
    private void GetSelectMainMaterial(Dictionary<string, string> a_sel_mate)
    {
        this.m_set_main_mate = a_sel_mate["id"];
        this.m_set_main_mate_name = a_sel_mate["name"];
        this.m_set_main_mate_point = a_sel_mate["point"].ToSingle();
        this.UpdateSlot();
    }

    /// <summary>
    /// Rolls a grade from 5 down to 1 when the tool meets the recipe's tool_lv_1. The tool level is
    /// capped at 9, and the gap above the requirement, plus one and at least 1, multiplies only the
    /// grade 5 and 4 weights. Example: tool level 7 against requirement 5 gives gap 3, so those two
    /// weights are tripled while grades 3 to 1 keep their settings. Grades and weights are paired
    /// by index for ProbCalc2.GetNext.
    /// </summary>
    private string GetFoodGradeStep5(int a_tool_lv, int a_grade_tool_lv)
    {
        string[] grades = new string[5];
        int[] probs = new int[5];
        grades[0] = "5";
        grades[1] = "4";
        grades[2] = "3";
        grades[3] = "2";
        grades[4] = "1";
        if (a_tool_lv > 9)
        {
            a_tool_lv = 9;
        }
        int levelGap = a_tool_lv - a_grade_tool_lv + 1;
        if (levelGap < 1)
        {
            levelGap = 1;
        }
        probs[0] = MainSystem.Load_SettingDB("cook_grade_5_prob").ToInt() * levelGap;
        probs[1] = MainSystem.Load_SettingDB("cook_grade_4_prob").ToInt() * levelGap;
        probs[2] = MainSystem.Load_SettingDB("cook_grade_3_prob").ToInt();
        probs[3] = MainSystem.Load_SettingDB("cook_grade_2_prob").ToInt();
        probs[4] = MainSystem.Load_SettingDB("cook_grade_1_prob").ToInt();
        ProbCalc2 probCalc = new ProbCalc2(grades, probs);
        return probCalc.GetNext();
    }

    /// <summary>
    /// Used when the tool is below the recipe's tool_lv_1: only grades 3, 2 and 1 can come out,
    /// with the base setting weights.
    /// </summary>
    private string GetFoodGradeStep3()
    {
        string[] grades = new string[3];
        int[] probs = new int[3];
        grades[0] = "3";
        grades[1] = "2";
        grades[2] = "1";
        probs[0] = MainSystem.Load_SettingDB("cook_grade_3_prob").ToInt();
        probs[1] = MainSystem.Load_SettingDB("cook_grade_2_prob").ToInt();
        probs[2] = MainSystem.Load_SettingDB("cook_grade_1_prob").ToInt();
        ProbCalc2 probCalc = new ProbCalc2(grades, probs);
        return probCalc.GetNext();
    }

    /// <summary>
    /// Parses a setting of the form "value=weight/value=weight". For example, "1.2=50/1.5=30" gives
    /// values 1.2 and 1.5 with weights 50 and 30, and the value picked by ProbCalc2 is returned as
    /// a float multiplier for the cook score.
    /// </summary>
    private float GetFoodGradePoint(string a_grade_string)
    {
        string[] entries = a_grade_string.Split(new char[]
        {
            '/'
        });
        int count = entries.GetLength(0);
        string[] points = new string[count];
        int[] probs = new int[count];
        for (int i = 0; i < count; i++)
        {
            string[] pair = entries[i].Split(new char[]
            {
                '='
            });
            points[i] = pair[0];
            probs[i] = pair[1].ToInt();
        }
        ProbCalc2 probCalc = new ProbCalc2(points, probs);
        return probCalc.GetNext().ToSingle();
    }

    /// <summary>
    /// Checks run in a fixed order and stop at the first failure: main material chosen, main
    /// material still held, AP plus bonus AP covers use_ap, coins cover m_set_price, and sub
    /// materials sufficient. These use state from the last UpdateSlot, so the slot must have been
    /// refreshed after any inventory change.
    /// </summary>
    public void OnClick_Cook()
    {
        script_system_Sound.PlaySE_ID(0);
        if (!this.m_check_main_mate)
        {
            SceneControl.ShowAlert("txt_cook_mate_alert", "txt_system_ok", null, null);
        }
        else if (MainSystem.Load_InvenItem_Count("mate", this.m_set_main_mate) <= 0)
        {
            // The chosen material has run out since it was selected, so the choice is cleared and
            // the slot refreshed, which makes the player pick again.
            SceneControl.ShowAlert("txt_cook_mate_none", "txt_system_ok", null, null);
            this.m_set_main_mate = null;
            this.m_set_main_mate_name = null;
            this.m_set_main_mate_point = 0f;
            this.UpdateSlot();
        }
        else if (Memory.Instance.User_AP + Memory.Instance.User_AP_Bonus < this.m_RecipeData["use_ap"].ToInt())
        {
            SceneControl.ShowAlert("txt_system_alert_ap", "txt_system_ok", null, null);
        }
        else if (Memory.Instance.User_Money < this.m_set_price)
        {
            SceneControl.ShowAlert("txt_system_alert_coin", "txt_system_ok", null, null);
        }
        else if (!this.m_check_sub_mate)
        {
            SceneControl.ShowAlert("txt_system_alert_mate", "txt_system_ok", null, null);
        }
        else
        {
            bool dogamChanged = false;
            // Every listed sub material is marked in User_Dogam_Mate before cooking. Non-store
            // ones are recounted against live inventory in case it changed since the last refresh.
            for (int i = 1; i <= 5; i++)
            {
                if (this.m_RecipeData[string.Format("s_mate{0}", i)] != "-")
                {
                    string[] mateParts = this.m_RecipeData[string.Format("s_mate{0}", i)].Split(new char[]
                    {
                        '='
                    });
                    Dictionary<string, string> mateData = MainSystem.Load_ItemDB("mate", mateParts[0]);
                    if (!Memory.Instance.User_Dogam_Mate.Contains(mateParts[0]))
                    {
                        Memory.Instance.User_Dogam_Mate.Add(mateParts[0]);
                        dogamChanged = true;
                    }
                    if (mateData["mart"] != "1")
                    {
                        int haveCount = MainSystem.Load_InvenItem_Count("mate", mateParts[0]);
                        if (haveCount < mateParts[1].ToInt())
                        {
                            SceneControl.ShowAlert("txt_system_alert_mate", "txt_system_ok", null, null);
                            this.UpdateSlot();
                            return;
                        }
                    }
                }
            }
            // The collection is saved only when at least one new entry was added.
            if (dogamChanged)
            {
                MainSystem.Save_DogamToLocal("mate");
            }
            float toolLevel = Memory.Instance.User_Tool_Level[this.m_RecipeData["tool"]];
            float basePoint = this.m_RecipeData["point"].ToSingle();
            // Score before grading is base + main + base*main/4 + tool level + equip bonus, where
            // the bonus sums the all, genre and tool option entries. Example: base 10, main 4,
            // tool 3, equip total 2 gives 10 + 4 + 10 + 3 + 2 = 29.
            float cookPoint = basePoint + this.m_set_main_mate_point + basePoint * this.m_set_main_mate_point / 4f;
            cookPoint += toolLevel;
            int equipBonus = Memory.Instance.User_Equip_Option["all"] + Memory.Instance.User_Equip_Option[this.m_RecipeData["genre"]] + Memory.Instance.User_Equip_Option[this.m_RecipeData["tool"]];
            cookPoint += equipBonus;
            string grade = "1";
            // Reaching tool_lv_1 makes grades 4 and 5 possible; below it only 1 to 3 can be
            // rolled.
            if (toolLevel >= this.m_RecipeData["tool_lv_1"].ToSingle())
            {
                grade = this.GetFoodGradeStep5(Memory.Instance.User_Tool_Level[this.m_RecipeData["tool"]], this.m_RecipeData["tool_lv_1"].ToInt());
            }
            else
            {
                grade = this.GetFoodGradeStep3();
            }
            // Grade counts are bumped before SaveRecord. Grades 4 and 5 also grant item 705 or 704
            // in category latter, but only if none is held yet.
            Memory.Instance.Record_Cook_Count++;
            switch (grade)
            {
            case "1":
                Memory.Instance.Record_Cook_grade_1++;
                break;
            case "2":
                Memory.Instance.Record_Cook_grade_2++;
                break;
            case "3":
                Memory.Instance.Record_Cook_grade_3++;
                break;
            case "4":
                Memory.Instance.Record_Cook_grade_4++;
                if (MainSystem.Load_InvenItem_Count("latter", "705") <= 0)
                {
                    MainSystem.Get_Item("latter", "705", 1, true, false, true);
                    MainSystem.Save_UserInvenToLocal();
                }
                break;
            case "5":
                Memory.Instance.Record_Cook_grade_5++;
                if (MainSystem.Load_InvenItem_Count("latter", "704") <= 0)
                {
                    MainSystem.Get_Item("latter", "704", 1, true, false, true);
                    MainSystem.Save_UserInvenToLocal();
                }
                break;
            }
            MainSystem.SaveRecord(null);
            // The rolled grade picks its cook_grade_N_point setting, whose random multiplier
            // scales the score; for example, 29 × 1.5 = 43.5, which Mathf.RoundToInt turns into
            // 44.
            cookPoint *= this.GetFoodGradePoint(MainSystem.Load_SettingDB(string.Format("cook_grade_{0}_point", grade)));
            int finalPoint = Mathf.RoundToInt(cookPoint);
            // The experience bar's start ratio is taken before any experience is added.
            float expStartRatio = (float)Memory.Instance.User_Exp / (float)Memory.Instance.User_ExpNext;
            float expEndRatio = 1f;
            // The recipe name is a format string; {0} becomes the chosen main material name.
            string foodName = string.Format(this.m_RecipeData["name"], this.m_set_main_mate_name);
            script_obj_Menu_Top.Change_AP(this.m_RecipeData["use_ap"].ToInt(), false);
            this.UnlockAchievement(finalPoint);
            PlayGameServices.incrementAchievement(MainSystem.Load_SettingDB(string.Format("setting_achievement_tool_{0}", this.m_RecipeData["tool"])), 1);
            PlayGameServices.incrementAchievement(MainSystem.Load_SettingDB(string.Format("setting_achievement_genre_{0}", this.m_RecipeData["genre"])), 1);
            // Cooks during server hour 21 count toward TimeAttackCooking; from the tenth on, item
            // 701 is granted if none is held.
            if (ServerTime.m_DateTime.Hour == 21)
            {
                Memory.Instance.TimeAttackCooking++;
                if (Memory.Instance.TimeAttackCooking >= 10 && MainSystem.Load_InvenItem_Count("latter", "701") <= 0)
                {
                    MainSystem.Get_Item("latter", "701", 1, true, false, true);
                    MainSystem.Save_UserInvenToLocal();
                }
            }
            // High score slot 0 holds the points and slot 1 the dish name. A new best is also
            // submitted to the leaderboard, and highscore is set to "1" for the result screen.
            string highscore = "0";
            if (finalPoint > MainSystem.Load_HighScore(0).ToInt())
            {
                MainSystem.Save_HighScore(0, finalPoint.ToString());
                MainSystem.Save_HighScore(1, foodName);
                PlayGameServices.submitScore(Memory.Instance.LeaderBoardID_HighPoint, finalPoint);
                PlayGameServices.loadScoresForLeaderboard(Memory.Instance.LeaderBoardID_HighPoint, GPGLeaderboardTimeScope.AllTime, false, true);
                highscore = "1";
            }
            string expStart = Memory.Instance.User_Exp.ToString();
            // At max level no experience is added, though the bar values are still reported.
            if (Memory.Instance.User_Lv < Memory.Instance.User_MaxLv)
            {
                Memory.Instance.User_Exp += finalPoint;
            }
            string expEnd = Memory.Instance.User_Exp.ToString();
            string nextExp = Memory.Instance.User_ExpNext.ToString();
            // On level-up the bar ends full (expEndRatio stays 1 and expEnd shows ExpNext) and
            // experience resets to 0, so any excess above ExpNext is dropped. nextExp was read
            // before the level change.
            if (Memory.Instance.User_Exp >= Memory.Instance.User_ExpNext)
            {
                expEnd = Memory.Instance.User_ExpNext.ToString();
                Memory.Instance.User_Lv++;
                Memory.Instance.User_Exp = 0;
                MainSystem.Level_Bonus();
                MainSystem.Calc_UserStatus();
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience(string.Format("Level_Up_{0}", Memory.Instance.User_Lv));
                IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention(string.Format("Level_Up_{0}", Memory.Instance.User_Lv));
            }
            else
            {
                expEndRatio = (float)Memory.Instance.User_Exp / (float)Memory.Instance.User_ExpNext;
            }
            string upMaster = null;
            // Coins are only deducted here, after all checks have passed. The main material (count
            // 1) and each queued sub material (its need_count) go through Get_Item with the same
            // flag pattern the tool upgrade uses for its cost item.
            Memory.Instance.User_Money -= this.m_set_price;
            MainSystem.Get_Item("mate", this.m_set_main_mate, 1, false, true, false);
            if (this.m_sub_mate_list.Count > 0)
            {
                for (int j = 0; j < this.m_sub_mate_list.Count; j++)
                {
                    MainSystem.Get_Item("mate", this.m_sub_mate_list[j]["id"], this.m_sub_mate_list[j]["need_count"].ToInt(), false, true, false);
                }
            }
            // Both user data and inventory are saved after the changes above.
            MainSystem.Save_UserDataToLocal();
            MainSystem.Save_UserInvenToLocal();
            script_obj_Menu_Top.ViewMenuTop_Info();
            PlayGameServices.unlockAchievement("YOUR_ACHIEVEMENT_ID", true);
            DateTime date = ServerTime.m_DateTime;
            // History line format is month|day|hour|minute|dish|grade text|points, with two-digit
            // time fields; the newest entry goes first.
            string historyEntry = string.Format("{0:D2}|{1:D2}|{2:D2}|{3:D2}|{4}|{5}|{6}", new object[]
            {
                date.Month,
                date.Day,
                date.Hour,
                date.Minute,
                foodName,
                MainSystem.Load_StringFromTextDB(string.Format("txt_cook_result_grade{0}", grade)),
                finalPoint
            });
            Memory.Instance.History_Cook.Insert(0, historyEntry);
            MainSystem.Save_History();
            // Result payload for the result screen; up_master is always null here and new_cook is
            // empty.
            Dictionary<string, string> result = new Dictionary<string, string>();
            result.Add("cook_icon", this.m_RecipeData["icon"]);
            result.Add("cook_name", foodName);
            result.Add("cook_point", finalPoint.ToString());
            result.Add("up_master", upMaster);
            result.Add("exp_prev_start", expStart);
            result.Add("exp_prev", expEnd);
            result.Add("next_prev", nextExp);
            result.Add("exp_start", expStartRatio.ToString());
            result.Add("exp_end", expEndRatio.ToString());
            result.Add("tool", this.m_RecipeData["tool"]);
            result.Add("highscore", highscore);
            result.Add("food_grade", grade);
            result.Add("recipe_txt", this.m_RecipeData["name"]);
            result.Add("mate_txt", this.m_set_main_mate_name);
            result.Add("genre_txt", MainSystem.Load_StringFromTextDB(string.Format("txt_genre_{0}", this.m_RecipeData["genre"])));
            result.Add("tool_txt", MainSystem.Load_StringFromTextDB(string.Format("txt_tool_{0}", this.m_RecipeData["tool"])));
            result.Add("new_cook", string.Empty);
            // The class-up panel shows its own result when it is open; otherwise the scene-level
            // result screen is used.
            if (GameObject.Find("Panel_Class_Up(Clone)"))
            {
                GameObject.Find("Panel_Class_Up(Clone)").GetComponent<script_obj_ClassUp>().ShowCookResult(result);
            }
            else
            {
                SceneControl.ShowCookResult(result);
            }
        }
    }

    /// <summary>
    /// Thresholds are checked from 9 down to 1, and only the highest one reached is unlocked.
    /// Example: with value_9 = 1000 and value_8 = 400, a score of 500 unlocks key_8 and stops; a
    /// score below every threshold unlocks nothing.
    /// </summary>
    private void UnlockAchievement(int a_point)
    {
        for (int i = 9; i >= 1; i--)
        {
            int needPoint = MainSystem.Load_SettingDB(string.Format("setting_achiev_value_{0}", i)).ToInt();
            if (a_point >= needPoint)
            {
                PlayGameServices.unlockAchievement(MainSystem.Load_SettingDB(string.Format("setting_achiev_key_{0}", i)), true);
                break;
            }
        }
    }
}
