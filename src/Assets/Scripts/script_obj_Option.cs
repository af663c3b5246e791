/*
 * Backs the options window: ShowOptionPanel fills the sliders, toggles and labels from Memory and
 * saved prefs, and the change handlers write user edits back to both. The backup button's sprite
 * name doubles as its state: CheckBackupButton sets it, OnClick_SaveCloudData reads it back, and
 * rest_time carries the cooldown between them. A confirmed backup runs CompleteSaveCloudData, then
 * a one-second iTween, then BackupFirebase, which calls Complete_BackupData or Failed_BackupData
 * by name. OnChange_Admin edits player stats and then saves and refreshes the menus.
 */
using System;
using IgaworksUnityAOS;
using Myevan;
using OwlCodeExtensions;
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_obj_Option : MonoBehaviour
{
    public UISlider m_btn_Sound;

    public UISlider m_btn_BGM;

    public UIToggle m_btn_Push;

    public UIToggle m_btn_TouchFx;

    public UILabel m_lbl_version;

    public UILabel m_lbl_account;

    public UILabel m_lbl_backup;

    public UIGrid m_left_grid;

    public UIGrid m_right_grid;

    public Transform m_btn_cheat;

    public GameObject m_btn_backup;

    public UISprite m_btn_backup_sprite;

    /// <summary>
    /// Starts as an empty array, so the hiding loop in ShowOptionPanel runs zero times when nothing
    /// is assigned.
    /// </summary>
    public GameObject[] m_obj_admin = new GameObject[0];

    /// <summary>
    /// Time left until the next backup is allowed. CheckBackupButton sets it and the cooldown alert
    /// in OnClick_SaveCloudData reads it.
    /// </summary>
    private TimeSpan rest_time;

    /// <summary>
    /// Looked up lazily in CheckBackupButton and used by BackupFirebase; CloseWindow clears it.
    /// </summary>
    private FirebaseManager m_firebase;

    /// <summary>
    /// Must be called after the prefab is created: it attaches the window to the scene's UI root
    /// and resets its local position and scale before filling in the controls.
    /// </summary>
    public void ShowOptionPanel()
    {
        transform.parent = GameObject.Find("UI Root").transform;
        transform.localPosition = new Vector2(0f, 0f);
        transform.localScale = new Vector3(1f, 1f, 1f);
        // Without the dev cheat flag the cheat button is shrunk to zero scale rather than
        // deactivated, so it stays in the grid but cannot be seen or clicked.
        if (!Memory.Instance.Dev_Cheat)
        {
            m_btn_cheat.localScale = new Vector3(0f, 0f, 0f);
        }

        m_btn_Sound.value = Memory.Instance.VolumeSE;
        m_btn_BGM.value = Memory.Instance.VolumeBGM;
        // Push and touch-effect prefs are stored inverted (disable/hide), so the toggles show the
        // negation; OnClick_Push and OnClick_TouchFx store them the same way.
        m_btn_Push.value = !Load.LoadBool("PushSettingDisable");
        m_btn_TouchFx.value = !Load.LoadBool("TouchFxHide");
        string versionText = string.Format("Client ver {0}", Memory.Instance.AppVersion);
        versionText = versionText + Environment.NewLine + string.Format("Contents {0}", MainSystem.Load_SettingDB("setting_game_version"));
        m_lbl_version.text = versionText;
        // The admin objects stay visible only when the resource server is exactly this address;
        // with any other value each one is deactivated.
        if (Memory.Instance.Server_Resource != "http://203.0.113.10:14001")
        {
            for (int i = 0; i < m_obj_admin.Length; i++)
            {
                m_obj_admin[i].SetActive(false);
            }
        }

        m_lbl_account.text = string.Format(MainSystem.Load_StringFromTextDB("txt_option_account"), MainSystem.ShowPID(Memory.Instance.User_PID));
        // Guests get neither the backup button nor its label; every other account goes through
        // CheckBackupButton.
        if (Memory.Instance.User_PID == "GUEST")
        {
            m_btn_backup.SetActive(false);
            m_lbl_backup.gameObject.SetActive(false);
        }
        else
        {
            CheckBackupButton();
        }

        // Requested after visibility changes above so both grids lay out only the children left
        // shown.
        m_left_grid.repositionNow = true;
        m_right_grid.repositionNow = true;
    }

    /// <summary>
    /// Sets the backup button to the disabled sprite "ui2_btn_type_1_2" or the enabled
    /// "ui2_btn_type_1_1" and writes the last-backup label. The button is disabled when backup is
    /// turned off in settings, when tutorial 6 is not done, or while the cooldown runs. Example:
    /// limit "24", last backup 10:00, server time 20:30 gives rest_time 13h30m, so the button is
    /// disabled.
    /// </summary>
    private void CheckBackupButton()
    {
        if (MainSystem.Load_SettingDB("setting_data_backup_use") == "0" || !Load.LoadBool("TUTORIAL_tuto_6"))
        {
            m_btn_backup_sprite.spriteName = "ui2_btn_type_1_2";
            return;
        }

        m_btn_backup_sprite.spriteName = "ui2_btn_type_1_1";
        if (!MainSystem.Check_BackupTime())
        {
            if (m_firebase == null)
            {
                m_firebase = FindObjectOfType<FirebaseManager>();
            }

            m_lbl_backup.text = MainSystem.Load_StringFromTextDB("txt_option_none_backup");
        }
        else
        {
            DateTime lastBackupTime = MainSystem.Load_BackupTime();
            DateTime nextBackupTime = lastBackupTime.AddHours(OwlStringExtensions.ToDouble(MainSystem.Load_SettingDB("setting_data_backup_limit")));
            // A zero or negative rest_time means the cooldown is over and the enabled sprite set
            // above stays.
            rest_time = nextBackupTime - ServerTime.m_DateTime;
            if (rest_time.TotalSeconds <= 0.0)
            {
                if (m_firebase == null)
                {
                    m_firebase = FindObjectOfType<FirebaseManager>();
                }
            }
            else
            {
                m_btn_backup_sprite.spriteName = "ui2_btn_type_1_2";
            }

            // The label depends on the saved backup state, not on the time check, so a stored time
            // with a false state still reads as no backup.
            if (!MainSystem.Load_BackupState())
            {
                m_lbl_backup.text = MainSystem.Load_StringFromTextDB("txt_option_none_backup");
            }
            else
            {
                m_lbl_backup.text = string.Format(MainSystem.Load_StringFromTextDB("txt_option_last_backup"), lastBackupTime.Year, lastBackupTime.Month, lastBackupTime.Day, lastBackupTime.Hour, lastBackupTime.Minute);
            }
        }
    }

    public void CloseWindow()
    {
        script_system_Sound.PlaySE_ID(0);
        m_firebase = null;
        Destroy(gameObject);
    }

    /// <summary>
    /// Receives the button's current sprite name. The disabled sprite shows the cooldown alert
    /// instead of backing up. Hours come from (int)TotalHours, which truncates, and minutes from
    /// the Minutes component: 13.5 hours shows as 13 and 30.
    /// </summary>
    public void OnClick_SaveCloudData(string a_btn_sprite)
    {
        script_system_Sound.PlaySE_ID(0);
        if (a_btn_sprite == "ui2_btn_type_1_2")
        {
            SceneControl.ShowMsg(string.Format(MainSystem.Load_StringFromTextDB("txt_option_save_alert"), MainSystem.Load_SettingDB("setting_data_backup_limit"), (int)rest_time.TotalHours, rest_time.Minutes), MainSystem.Load_StringFromTextDB("txt_system_ok"));
            return;
        }

        string warningText = string.Format(MainSystem.Load_StringFromTextDB("txt_option_save_warning"), MainSystem.Load_SettingDB("setting_data_backup_limit"));
        // The confirm dialog calls back by method name on this object: OK runs
        // CompleteSaveCloudData and cancel runs Cancel_Backup.
        SceneControl.ShowConfirmString(warningText, "txt_system_ok", "txt_system_cancel", base.gameObject, "CompleteSaveCloudData", "Cancel_Backup");
    }

    /// <summary>
    /// Named as the cancel handler in OnClick_SaveCloudData; cancelling changes nothing here.
    /// </summary>
    private void Cancel_Backup()
    {
    }

    /// <summary>
    /// Shows the connecting indicator, then tweens 0 to 1 over one second. Delay_Backup receives
    /// each step and BackupFirebase runs when the tween ends, so the upload starts one second
    /// later.
    /// </summary>
    private void CompleteSaveCloudData()
    {
        SceneControl.ShowConnect();
        iTween.ValueTo(base.gameObject, iTween.Hash("from", 0, "to", 1, "time", 1, "onupdatetarget", base.gameObject, "onupdate", "Delay_Backup", "oncompletetarget", base.gameObject, "oncomplete", "BackupFirebase"));
    }

    private void BackupFirebase()
    {
        // The result comes back by method name: Complete_BackupData on success, Failed_BackupData
        // on failure.
        m_firebase.SetUserData(base.gameObject, "Complete_BackupData", "Failed_BackupData");
    }

    /// <summary>
    /// Receives the per-frame tween value from CompleteSaveCloudData; the tween is used only for
    /// its delay.
    /// </summary>
    private void Delay_Backup(int a_value)
    {
    }

    /// <summary>
    /// Saves the backup state and server time that CheckBackupButton reads on the next open, then
    /// closes the indicator and destroys the window.
    /// </summary>
    private void Complete_BackupData()
    {
        MainSystem.Save_BackupState(true);
        MainSystem.Save_BackupTime(ServerTime.m_DateTime.ToString());
        MainSystem.SaveRecord("Record_Backup_Count");
        SceneControl.ShowAlert("txt_option_save_complete", "txt_system_ok");
        SceneControl.CloseConnect();
        CloseWindow();
    }

    /// <summary>
    /// On failure the window stays open and no backup time is saved, so the button state is
    /// unchanged.
    /// </summary>
    private void Failed_BackupData()
    {
        SceneControl.ShowAlert("txt_option_save_failed", "txt_system_ok");
        SceneControl.CloseConnect();
    }

    public void OnClick_CS()
    {
        script_system_Sound.PlaySE_ID(0);

        // A CS link setting of "-" means the mail path; any other value is a URL format string
        // that gets the shown PID.
        if (MainSystem.Load_SettingDB("setting_cs_link") == "-")
        {
            string mailAddress = MainSystem.Load_SettingDB("setting_cs_mail");
            string subject = MyEscapeURL(MainSystem.Load_StringFromTextDB("txt_option_cs_mail_subtitle"));
            // Example: PID "123" and version "1.2" give "123], [ver 1.2", which is placed into the
            // mail text template.
            string playerInfo = string.Format("{0}], [ver {1}", MainSystem.ShowPID(Memory.Instance.User_PID), Memory.Instance.AppVersion);
            string mailText = string.Format(MainSystem.Load_StringFromTextDB("txt_option_cs_mail_text"), playerInfo);
            string body = MyEscapeURL(mailText);
            // The log file is attached only if a LogManager exists and its file exists after
            // SaveAllLog flushes it; otherwise the mail goes without an attachment.
            if (FindObjectOfType<LogManager>())
            {
                LogManager logHandler = FindObjectOfType<LogManager>();
                logHandler.SaveAllLog();
                if (ES2.Exists(logHandler.m_log_filename))
                {
                    string attachment = MyEscapeURL(Application.persistentDataPath + "/" + logHandler.m_log_filename);
                    Debug.Log("AAAA " + attachment);
                    Application.OpenURL("mailto:" + mailAddress + "?subject=" + subject + "&attachment=" + attachment + "&body=" + body);
                }
                else
                {
                    Debug.Log("BBBB");
                    Application.OpenURL("mailto:" + mailAddress + "?subject=" + subject + "&body=" + body);
                }
            }
            else
            {
                Debug.Log("CCCC");
                Application.OpenURL("mailto:" + mailAddress + "?subject=" + subject + "&body=" + body);
            }
        }
        else
        {
            Application.OpenURL(string.Format(MainSystem.Load_SettingDB("setting_cs_link"), MainSystem.ShowPID(Memory.Instance.User_PID)));
        }
    }

    private string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    public void OnClick_Staff()
    {
        script_system_Sound.PlaySE_ID(0);
        SceneControl.ShowStaff();
    }

    public void OnClick_GoTitle()
    {
        script_system_Sound.PlaySE_ID(0);
        SceneManager.LoadSceneAsync("Scene_Update");
    }

    public void OnClick_CheckNewVersion()
    {
        script_system_Sound.PlaySE_ID(0);
        Application.OpenURL(MainSystem.Load_SettingDB("setting_url_store_aos"));
    }

    /// <summary>
    /// Turns the push service on or off right away and stores the inverse as PushSettingDisable.
    /// </summary>
    public void OnClick_Push(bool a_value)
    {
        script_system_Sound.PlaySE_ID(0);
        IgaworksUnityPluginAOS.LiveOps.enableService(a_value);
        Save.SaveBool("PushSettingDisable", !a_value);
    }

    public void OnClick_TouchFx(bool a_value)
    {
        script_system_Sound.PlaySE_ID(0);
        Memory.Instance.HideTouchFX = !a_value;
        Save.SaveBool("TouchFxHide", Memory.Instance.HideTouchFX);
    }

    /// <summary>
    /// A zero or negative value is raised to 0.001, so the stored volume is never zero. Only the
    /// value is stored here; unlike BGM, no channel is updated.
    /// </summary>
    public void OnChange_Sound(float a_value)
    {
        if (a_value <= 0f)
        {
            a_value = 0.001f;
        }

        Memory.Instance.VolumeSE = a_value;
        Save.SaveFloat("VolumeSE", Memory.Instance.VolumeSE);
    }

    public void OnChange_BGM(float a_value)
    {
        if (a_value <= 0f)
        {
            a_value = 0.001f;
        }

        Memory.Instance.VolumeBGM = a_value;
        Save.SaveFloat("VolumeBGM", Memory.Instance.VolumeBGM);
        // BGM changes are also applied to the playing main BGM channel right away.
        script_system_Sound.SetVolume(Memory.Instance.MainBGM_Chanel, Memory.Instance.VolumeBGM);
    }

    /// <summary>
    /// Handles admin buttons by name, keeping bounds: level from 1 to User_MaxLv, stars and money
    /// at least 0, class from 1 to 11. Any name, even one with no matching case, still runs the
    /// save and refresh steps below. These need an object named "Panel_MainCamp" to exist.
    /// </summary>
    public void OnChange_Admin(string a_name)
    {
        switch (a_name)
        {
            case "level_up":
                if (Memory.Instance.User_Lv < Memory.Instance.User_MaxLv)
                {
                    // The level-up effect plays only when a level is actually added.
                    SceneControl.FxLevelUp(false);
                    Memory.Instance.User_Lv++;
                }

                break;
            case "level_dn":
                if (Memory.Instance.User_Lv > 1)
                {
                    Memory.Instance.User_Lv--;
                }

                break;
            case "star_up":
                Memory.Instance.User_Star += 10;
                break;
            case "star_dn":
                Memory.Instance.User_Star -= 10;
                if (Memory.Instance.User_Star < 0)
                {
                    Memory.Instance.User_Star = 0;
                }

                break;
            case "ap_up":
                script_obj_Menu_Top.Change_AP(1);
                break;
            case "ap_dn":
                script_obj_Menu_Top.Change_AP(1, false);
                break;
            case "coin_up":
                Memory.Instance.User_Money += 10;
                break;
            case "coin_dn":
                Memory.Instance.User_Money -= 10;
                if (Memory.Instance.User_Money < 0)
                {
                    Memory.Instance.User_Money = 0;
                }

                break;
            case "class_up":
                if (Memory.Instance.User_Class < 11)
                {
                    Memory.Instance.User_Class++;
                }

                break;
            case "class_dn":
                if (Memory.Instance.User_Class > 1)
                {
                    Memory.Instance.User_Class--;
                }

                break;
        }

        // Max AP is recalculated before the save, so the saved data reflects any level or class
        // change.
        MainSystem.SetMaxAP();
        MainSystem.Save_UserDataToLocal();
        MainSystem.Calc_UserStatus();
        script_obj_Menu_Top.ViewMenuTop_Info();
        GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();
    }
}
