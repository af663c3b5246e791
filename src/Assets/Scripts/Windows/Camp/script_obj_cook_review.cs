using System;
using System.Collections.Generic;
using UnityEngine;
using OwlCodeExtensions;

public class script_obj_cook_review : MonoBehaviour
{
    public PlayMakerFSM m_panel_review;
    public UISprite m_npc_body;
    public UISprite m_npc_head;
    public UISprite m_npc_hat;
    public UILabel m_lbl_npc_name;
    public UILabel m_lbl_review;
    public UIGrid m_grid_stars;

    public int m_star_count = 0;

    public void ShowReview(Dictionary<string, string> a_cook_data)
    {
        m_star_count = a_cook_data["food_grade"].ToInt();

        #region Name
        Dictionary<int, Dictionary<string, string>> m_HeadFor = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "1");
        Dictionary<int, Dictionary<string, string>> m_HeadData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "head");

		string npcSecondName = m_HeadFor[UnityEngine.Random.Range(0, m_HeadFor.Count)]["value"];
		int npcFaceindex = UnityEngine.Random.Range(0, m_HeadData.Count);
		string npcFaceValue = m_HeadData[npcFaceindex]["value"];
		string npcFirstName = m_HeadData[npcFaceindex]["name"];


		m_lbl_npc_name.text = npcSecondName + " " + npcFirstName;
        #endregion

        #region Face
        Dictionary<int, Dictionary<string, string>> m_BodyData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "body");
        Dictionary<int, Dictionary<string, string>> m_HatData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "hat");


		string npcHat = m_HatData[UnityEngine.Random.Range(0, m_HatData.Count)]["value"];
		string npcBody = m_BodyData[UnityEngine.Random.Range(0, m_BodyData.Count)]["value"];

		m_npc_head.spriteName = "head_" + npcFaceValue;
		m_npc_body.spriteName = "cloth_body_" + npcBody;
        if (npcHat == "0")
        {
            m_npc_hat.gameObject.SetActive(false);
        }
        else
        {
			m_npc_hat.spriteName = "cloth_head_" + npcHat;
        }
        #endregion

        #region Review
        Dictionary<int, Dictionary<string, string>> m_ReviewData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_cook_review", "star", a_cook_data["food_grade"]);
        string tmpRandomText = m_ReviewData[UnityEngine.Random.Range(0,m_ReviewData.Count)]["text"].Replace("/n", Environment.NewLine);
        tmpRandomText = tmpRandomText.Replace("[m]", a_cook_data["mate_txt"]);
        tmpRandomText = tmpRandomText.Replace("[r]", a_cook_data["recipe_txt"]);
        tmpRandomText = tmpRandomText.Replace("[c]", a_cook_data["cook_name"]);
        tmpRandomText = tmpRandomText.Replace("[g]", a_cook_data["genre_txt"]);
        tmpRandomText = tmpRandomText.Replace("[t]", a_cook_data["tool_txt"]);

        if (Memory.Instance.Device_Language == "Kor")
        {
            m_lbl_review.text = Myevan.Korean.ReplaceJosa(tmpRandomText);
        }
        else
        {
            m_lbl_review.text = tmpRandomText.Replace("{0}", string.Empty);
        }
        

        #endregion

        #region Grade star
        for (int i = 0; i < 5; i++)
        {
            GameObject tmpStar = m_grid_stars.transform.GetChild(i).gameObject;

            if (i >= m_star_count)
                tmpStar.SetActive(false);
        }

        m_grid_stars.repositionNow = true;
        #endregion

        m_panel_review.Fsm.Event("show");

        Transform tmpNearGrade = m_panel_review.transform.FindChild("Label_subtitle_2");
        tmpNearGrade.localPosition = new Vector3(tmpNearGrade.localPosition.x, -100f, tmpNearGrade.localPosition.z);
    }
}
