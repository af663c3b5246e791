/*
 * Plays the cooking result sequence: a zoom animation of the cooking tool, then a result panel
 * that counts up the score and fills the experience bar. ShowCookResult stores the result
 * dictionary and starts a chain of iTween tweens. Each tween's oncomplete callback names the next
 * method on this object, so every stage starts only after the previous tween ends. Every stage
 * reads the shared m_result_data, which must contain each key it indexes. CloseWindow destroys the
 * window and hands control back to the cook or class-up panel.
 */
using System.Collections.Generic;
using UnityEngine;
using OwlCodeExtensions;

public class script_obj_cook_result : MonoBehaviour
{
    public GameObject m_panel_zzom;
    public GameObject m_ani_tool_nam;
    public GameObject m_ani_tool_tui;
    public GameObject m_ani_tool_pan;
    public GameObject m_ani_tool_oven;
    public GameObject m_zzom_fx1;
    public GameObject m_zzom_fx2;
	public UISprite m_zzom_result_icon;
    public script_obj_ShowString m_zzom_lbl_grade;

    public PlayMakerFSM m_result_panel;
    public UISprite m_cook_icon;
    public UILabel m_cook_name;
    public UILabel m_cook_point;
    public UILabel m_cook_master;
    public UILabel m_cook_exp;
    public UISprite m_cook_exp_bar;
    public GameObject m_cook_highscore;
    public UILabel m_cook_lbl_grade;
    public UILabel m_cook_new_collection;
    public GameObject m_cook_exp_group;
    public GameObject m_btn_okay;
    public GameObject m_btn_SNS;
    public PlayMakerFSM m_shs_block;

    /// <summary>
    /// Keys are read with the indexer and no checks, so a missing key throws KeyNotFoundException
    /// partway through the animation chain.
    /// </summary>
    Dictionary<string, string> m_result_data = new Dictionary<string, string>();
    string m_select_tool = null;

    public void ShowCookResult(Dictionary<string, string> a_result_data, bool a_show_notifi = true)
    {
        // Reparents under "UI Root" and resets local position and scale, so the window appears
        // centred at unit scale wherever it was instantiated.
        transform.parent = GameObject.Find("UI Root").transform;
        transform.localPosition = new Vector2(0, 0);
        transform.localScale = new Vector3(1, 1, 1);

        m_result_data = a_result_data;

        // Everything starts hidden, so only the chosen tool animates. The buttons come back only
        // in Show_NewCollection, which keeps the window from closing mid-sequence.
        m_btn_okay.SetActive(false);
        m_btn_SNS.SetActive(false);
        m_ani_tool_nam.SetActive(false);
        m_ani_tool_tui.SetActive(false);
        m_ani_tool_pan.SetActive(false);
        m_ani_tool_oven.SetActive(false);
        m_zzom_fx1.SetActive(false);
        m_zzom_fx2.SetActive(false);

        GameObject selTool = null;
        // The tool value must be one of these four strings; for any other value selTool stays
        // null.
        switch (m_result_data["tool"])
        {
            case "nam":
                script_system_Sound.PlaySE_ID(14);
                selTool = m_ani_tool_nam;
                break;
            case "tui":
                script_system_Sound.PlaySE_ID(13);
                selTool = m_ani_tool_tui;
                break;
            case "pan":
                script_system_Sound.PlaySE_ID(15);
                selTool = m_ani_tool_pan;
                break;
            case "oven":
                script_system_Sound.PlaySE_ID(16);
                selTool = m_ani_tool_oven;
                break;
        }

        selTool.SetActive(true);

        m_zzom_result_icon.spriteName = m_result_data["cook_icon"];

        // iTween calls the oncomplete method by name on this gameObject, so renaming
        // OnComplete_ZZOM or the later callbacks breaks the chain silently.
        iTween.ScaleTo(selTool, iTween.Hash("x", 2, "y", 2, "time", 3f, "easetype", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "OnComplete_ZZOM"));
    }

    /// <summary>
    /// Second stage: swaps the tool animation for the effects and pops the result icon.
    /// </summary>
    void OnComplete_ZZOM()
    {
        m_ani_tool_nam.SetActive(false);
        m_ani_tool_tui.SetActive(false);
        m_ani_tool_pan.SetActive(false);
        m_ani_tool_oven.SetActive(false);

        m_zzom_fx1.SetActive(true);
        m_zzom_fx2.SetActive(true);

        script_system_Sound.PlaySE_ID(17);
        iTween.ScaleTo(m_zzom_result_icon.gameObject, iTween.Hash("x", 2, "y", 2, "time", 0.3f, "easetype", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "OnComplete_ZZOM_IconShow"));
    }

    void OnComplete_ZZOM_IconShow()
    {
        // The text key is built by appending the grade, so a food_grade of "3" loads
        // "txt_cook_result_grade3".
        m_zzom_lbl_grade.AnimationString(MainSystem.Load_StringFromTextDB("txt_cook_result_grade" + m_result_data["food_grade"]), 0.3f);
        // This small 2 to 2.1 scale over 2 seconds acts as a hold while the grade text animates,
        // before the result panel opens.
        iTween.ScaleTo(m_zzom_result_icon.gameObject, iTween.Hash("x", 2.1f, "y", 2.1f, "time", 2, "oncompletetarget", gameObject, "oncomplete", "OnComplete_ZZOM_IconEnd"));
    }

    void OnComplete_ZZOM_IconEnd()
    {
        m_panel_zzom.SetActive(false);
        // Fires the panel FSM's "show" event first, then fills in its contents.
        m_result_panel.Fsm.Event("show");
        ShowCookResultComplete();
    }

    void ShowCookResultComplete()
    {
        script_system_Sound.PlaySE_ID(9);
        script_system_Sound.PlaySE_ID(11);

        m_cook_highscore.SetActive(false);
        m_cook_new_collection.gameObject.SetActive(false);

        m_select_tool = m_result_data["tool"];
        m_cook_name.text = m_result_data["cook_name"];
        m_cook_icon.spriteName = m_result_data["cook_icon"];
        m_cook_lbl_grade.text = string.Empty;
        m_cook_point.text = string.Empty;
        // Shows the pre-gain experience values at first; OnStart_Point swaps in exp_prev once the
        // count-up begins.
        m_cook_exp.text = string.Format("{0}/{1}", m_result_data["exp_prev_start"], m_result_data["next_prev"]);
        // exp_start is a fill fraction, the same value Show_StartExp tweens from, so the bar does
        // not jump.
        m_cook_exp_bar.fillAmount = m_result_data["exp_start"].ToSingle();

        ShowGradeText();
        iTween.ScaleTo(m_cook_icon.gameObject, iTween.Hash("x", 2, "y", 2, "time", 0.5f, "easetype", "easeInOutBack", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Point"));
    }

    void ShowGradeText()
    {
        m_cook_lbl_grade.text = MainSystem.Load_StringFromTextDB("txt_cook_result_grade" + m_result_data["food_grade"]);
    }

    float m_set_cook_point;
    void OnComplete_Point()
    {
        m_set_cook_point = m_result_data["cook_point"].ToSingle();

        OnStart_Point();
        // Tweens from 0 to the score over 1 second and calls OnUpdate_Point with each intermediate
        // value; Show_StartExp runs when the tween ends.
        iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to", m_set_cook_point, "time", 1f, "easetype", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdate_Point", "oncompletetarget", gameObject, "oncomplete", "Show_StartExp"));
    }

    void OnStart_Point()
    {
        if (m_result_data["highscore"] == "1")
            m_cook_highscore.SetActive(true);

        // Requires a script_obj_cook_review on the same GameObject, which fills the review panel
        // from the same data.
        GetComponent<script_obj_cook_review>().ShowReview(m_result_data);
        m_cook_exp.text = string.Format("{0}/{1}", m_result_data["exp_prev"], m_result_data["next_prev"]);
    }

    void OnUpdate_Point(float a_value)
    {
        // Rounds to the nearest integer (123.6 shows as 124) and inserts it into the text DB
        // template.
        m_cook_point.text = string.Format(MainSystem.Load_StringFromTextDB("txt_cook_result_point"), Mathf.RoundToInt(a_value));
    }

    void Show_StartExp()
    {
        // Animates the bar from exp_start to exp_end, both parsed as 0 to 1 fill fractions.
        iTween.ValueTo(gameObject, iTween.Hash("from", m_result_data["exp_start"].ToSingle(), "to", m_result_data["exp_end"].ToSingle(), "time", 1f, "easetype", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "Show_ExpBar", "oncompletetarget", gameObject, "oncomplete", "Show_NewCollection"));
    }

    void Show_ExpBar(float a_value)
    {
        m_cook_exp_bar.fillAmount = a_value;
    }

    void Show_NewCollection()
    {
        m_btn_okay.SetActive(true);
        m_btn_SNS.SetActive(true);

        // "new" and "master" differ only in their text key; any other value shows no notice.
        if (m_result_data["new_cook"] == "new")
        {
            script_system_Sound.PlaySE_ID(4);
            m_cook_new_collection.gameObject.SetActive(true);
            m_cook_new_collection.text = MainSystem.Load_StringFromTextDB("txt_cook_new_cooking");
            SceneControl.ShowCongratulation("txt_cook_new_cooking", "txt_system_ok");
        }
        else if (m_result_data["new_cook"] == "master")
        {
            script_system_Sound.PlaySE_ID(4);
            m_cook_new_collection.gameObject.SetActive(true);
            m_cook_new_collection.text = MainSystem.Load_StringFromTextDB("txt_cook_master_cooking");
			SceneControl.ShowCongratulation("txt_cook_master_cooking", "txt_system_ok");
        }
    }

    bool m_set_show_notifi = true;
    public void CloseWindow()
    {
        script_system_Sound.PlaySE_ID(0);
        GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();

        // This is a string comparison, so only the exact text "1", a full bar, triggers the
        // level-up effect.
        if(m_result_data["exp_end"] == "1")
        {
            SceneControl.FxLevelUp(true);
        }

        // Unity defers Destroy to the end of the frame, so the rest of this method still runs and
        // can read m_result_data.
        Destroy(gameObject);

        // Runs only the first time: the flag is saved before the follow-up tutorial talk is shown.
        if (!Load.LoadBool("TUTORIAL_tuto_5"))
        {
            Save.SaveBool("TUTORIAL_tuto_5",true);
            SceneControl.ShowNpcTalk("tuto_6");
        }

        // Returns to whichever caller panel exists, checking the cook panel first.
        if (GameObject.Find("Panel_Cook(Clone)"))
        {
            GameObject.Find("Panel_Cook(Clone)").GetComponent<script_obj_cook>().ShowRecipeList(m_select_tool);
        }
        else if (GameObject.Find("Panel_Class_Up(Clone)"))
        {
            GameObject.Find("Panel_Class_Up(Clone)").GetComponent<script_obj_ClassUp>().ShowTestResult(m_result_data);
        }
    }

    public void OnClick_TwitterShare()
    {
        script_system_Sound.PlaySE_ID(0);
        m_shs_block.Fsm.Event("show");
        // Shares the displayed name, the raw grade, the formatted point label and the icon sprite
        // name.
        SceneControl.ShowSnsShare (m_cook_name.text, m_result_data["food_grade"], m_cook_point.text, m_cook_icon.spriteName);
    }
}
