/*
 * Shows or hides the four tool upgrade buttons depending on whether the player has reached the
 * level in setting_toolupgrade_lv, checked once on Start. When unlocked, the cook_3 tutorial talk
 * plays the first time. Button presses pass the tool name on to the cook-upgrade window.
 */
using System;
using OwlCodeExtensions;
using UnityEngine;

public class script_obj_tool_upgrade : MonoBehaviour
{
    public GameObject m_Panel_Level;

    public UILabel m_lbl_condition_level;

    public GameObject m_obj_tui;

    public GameObject m_obj_nam;

    public GameObject m_obj_pan;

    public GameObject m_obj_oven;

    private void Start()
    {
        this.CheckSystemOpen();
    }

    private void CheckSystemOpen()
    {
        int openLevel = MainSystem.Load_SettingDB("setting_toolupgrade_lv").ToInt();
        // Below the required level every button is hidden and the label states the level needed.
        if (Memory.Instance.User_Lv < openLevel)
        {
            this.m_obj_tui.SetActive(false);
            this.m_obj_nam.SetActive(false);
            this.m_obj_pan.SetActive(false);
            this.m_obj_oven.SetActive(false);
            this.m_lbl_condition_level.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_tool_upgrade_lv"), openLevel);
        }
        else
        {
            this.m_obj_tui.SetActive(true);
            this.m_obj_nam.SetActive(true);
            this.m_obj_pan.SetActive(true);
            this.m_obj_oven.SetActive(true);
            this.m_lbl_condition_level.text = MainSystem.Load_StringFromTextDB("txt_cook_tool_upgrade_txt2");
            // The flag is saved right after the talk is shown, so it appears only once per save.
            if (!Load.LoadBool("TUTORIAL_cook_3"))
            {
                SceneControl.ShowNpcTalk("cook_3", null, null);
                Save.SaveBool("TUTORIAL_cook_3", true);
            }
        }
    }

    private bool LoadLocalData()
    {
        string savedValue = Load.LoadString(new SimpleAES().Encrypt("User_ToolUpgradeSystemOpen"));
        return !string.IsNullOrEmpty(savedValue) && new SimpleAES().Decrypt(savedValue) == "True";
    }

    public void UpdateTools(string a_btn_name)
    {
        SceneControl.ShowCookUpgrade(a_btn_name);
    }
}
