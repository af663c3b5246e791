/*
 * Fills the review panel with a random NPC customer. It draws name parts, head, body and hat from
 * db_npc_name rows grouped by name_type, then picks a review from db_cook_review matching
 * food_grade. Placeholders in the review are filled from the cook data, stars above the grade are
 * hidden, and the panel FSM is told to show.
 */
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
        // The parsed grade sets how many of the five stars stay visible.
        m_star_count = a_cook_data["food_grade"].ToInt();

        #region Name
        Dictionary<int, Dictionary<string, string>> secondNameData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "1");
        Dictionary<int, Dictionary<string, string>> headData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "head");

		// Random.Range with int bounds excludes the maximum, so the index runs from 0 to Count-1.
		// This assumes the row keys are contiguous from 0.
		string npcSecondName = secondNameData[UnityEngine.Random.Range(0, secondNameData.Count)]["value"];
		// One index serves both the face and the first name, so the name always matches the drawn
		// head.
		int npcFaceindex = UnityEngine.Random.Range(0, headData.Count);
		string npcFaceValue = headData[npcFaceindex]["value"];
		string npcFirstName = headData[npcFaceindex]["name"];


		m_lbl_npc_name.text = npcSecondName + " " + npcFirstName;
        #endregion

        #region Face
        Dictionary<int, Dictionary<string, string>> bodyData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "body");
        Dictionary<int, Dictionary<string, string>> hatData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_name", "name_type", "hat");


		string npcHat = hatData[UnityEngine.Random.Range(0, hatData.Count)]["value"];
		string npcBody = bodyData[UnityEngine.Random.Range(0, bodyData.Count)]["value"];

		m_npc_head.spriteName = "head_" + npcFaceValue;
		m_npc_body.spriteName = "cloth_body_" + npcBody;
        // A hat value of "0" means no hat; the hat object is deactivated here and never
        // reactivated by this method.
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
        Dictionary<int, Dictionary<string, string>> reviewData = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_cook_review", "star", a_cook_data["food_grade"]);
        // Literal "/n" sequences in the stored text become real line breaks.
        string reviewText = reviewData[UnityEngine.Random.Range(0,reviewData.Count)]["text"].Replace("/n", Environment.NewLine);
        reviewText = reviewText.Replace("[m]", a_cook_data["mate_txt"]);
        reviewText = reviewText.Replace("[r]", a_cook_data["recipe_txt"]);
        reviewText = reviewText.Replace("[c]", a_cook_data["cook_name"]);
        reviewText = reviewText.Replace("[g]", a_cook_data["genre_txt"]);
        reviewText = reviewText.Replace("[t]", a_cook_data["tool_txt"]);

        // Korean text goes through Myevan.Korean.ReplaceJosa; other languages just have "{0}"
        // markers removed.
        if (Memory.Instance.Device_Language == "Kor")
        {
            m_lbl_review.text = Myevan.Korean.ReplaceJosa(reviewText);
        }
        else
        {
            m_lbl_review.text = reviewText.Replace("{0}", string.Empty);
        }
        

        #endregion

        #region Grade star
        // Expects at least five star children. With a grade of 3, children 3 and 4 are hidden;
        // stars are only ever deactivated here.
        for (int i = 0; i < 5; i++)
        {
            GameObject star = m_grid_stars.transform.GetChild(i).gameObject;

            if (i >= m_star_count)
                star.SetActive(false);
        }

        // Makes the grid relayout the remaining visible stars.
        m_grid_stars.repositionNow = true;
        #endregion

        m_panel_review.Fsm.Event("show");

        Transform nearGradeLabel = m_panel_review.transform.FindChild("Label_subtitle_2");
        // Moves Label_subtitle_2 to y = -100 after the show event, keeping its x and z.
        nearGradeLabel.localPosition = new Vector3(nearGradeLabel.localPosition.x, -100f, nearGradeLabel.localPosition.z);
    }
}
