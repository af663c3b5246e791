/*
 * Fills the share card with the cooking result and copies the reviewing NPC's look and words from
 * the scene's script_obj_cook_review. All labels and sprites are set before the TwitterManager
 * post is called with the cook point and name.
 */
using Myevan;
using UnityEngine;

public class script_obj_SNS : MonoBehaviour
{
    public script_player_avata_UI m_obj_avata;

    public UILabel m_lbl_cookname;

    public UILabel m_lbl_cookgrade;

    public UISprite m_obj_cook_icon;

    public UISprite m_npc_body;

    public UISprite m_npc_head;

    public UISprite m_npc_hat;

    public UILabel m_lbl_npc_name;

    public UILabel m_lbl_review;

    private TwitterManager _getTwitter;

    private bool m_IsAuthenticated;

    /// <summary>
    /// Needs objects named "TwitterManager" and "Sprite_BG" and a script_obj_cook_review in the
    /// scene. The player's class text is looked up as txt_player_class_N, and the post name passes
    /// through Korean.ReplaceJosa before it is shown.
    /// </summary>
    public void Show_SNS_Share(string a_cook_name, string a_grade, string a_cook_point, string a_cook_icon)
    {
        m_obj_avata.ShowAvataImage();
        _getTwitter = GameObject.Find("TwitterManager").GetComponent<TwitterManager>();
        string postName = string.Format(MainSystem.Load_StringFromTextDB("txt_sns_post_name"), MainSystem.Load_StringFromTextDB(string.Format("txt_player_class_{0}", Memory.Instance.User_Class)), Memory.Instance.User_Name, a_cook_point, a_cook_name);
        m_lbl_cookname.text = Korean.ReplaceJosa(postName);
        m_lbl_cookgrade.text = string.Format("{0}!", MainSystem.Load_StringFromTextDB(string.Format("txt_cook_result_grade{0}", a_grade)));
        m_obj_cook_icon.spriteName = a_cook_icon;
        // "_Eng" is added to whatever the background sprite name currently is, so each call adds
        // another suffix.
        string bgSpriteName = base.transform.FindChild("Sprite_BG").GetComponent<UISprite>().spriteName;
        bgSpriteName += "_Eng";
        base.transform.FindChild("Sprite_BG").GetComponent<UISprite>().spriteName = bgSpriteName;
        script_obj_cook_review cookReview = FindObjectOfType<script_obj_cook_review>();
        m_npc_body.spriteName = cookReview.m_npc_body.spriteName;
        m_npc_head.spriteName = cookReview.m_npc_head.spriteName;
        m_npc_hat.spriteName = cookReview.m_npc_hat.spriteName;
        m_lbl_npc_name.text = cookReview.m_lbl_npc_name.text;
        m_lbl_review.text = cookReview.m_lbl_review.text;
        _getTwitter.PostNativeScreenshot(a_cook_point, a_cook_name);
    }
}
