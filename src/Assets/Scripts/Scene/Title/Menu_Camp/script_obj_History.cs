/*
 * Builds a history popup that attaches itself under "UI Root" and lists the entries of
 * Memory.Instance.History_Cook. Each entry is split on '|' into seven fields and formatted with a
 * template from the text DB. CloseWindow plays a sound and destroys the popup.
 */
using UnityEngine;
using System;

public class script_obj_History : MonoBehaviour 
{
	public UILabel m_lbl_content;

	void Start()
	{
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1f, 1f, 1f);

		Update_Content ();
		// Moves the tip label 15 units to the left and keeps its y position.
		transform.FindChild ("Label_Tip").transform.localPosition = new Vector2 (transform.FindChild ("Label_Tip").transform.localPosition.x - 15, transform.FindChild ("Label_Tip").transform.localPosition.y);
	}

	private void Update_Content()
	{
		if (Memory.Instance.History_Cook.Count <= 0) 
		{
			m_lbl_content.text = MainSystem.Load_StringFromTextDB ("txt_history_no_record");
		}
		else
		{
			string format = MainSystem.Load_StringFromTextDB ("txt_history_content");
			string sum_txt = string.Empty;

			// Only the first 500 entries are formatted. The counter keeps rising, but any further
			// entries are skipped.
			int limitIdx = 0;
			foreach (var v in Memory.Instance.History_Cook) 
			{
				if (limitIdx < 500) 
				{
					// Each entry needs at least seven fields: "a|b|c|d|e|f|g" fills {0} through
					// {6} of the template.
					string[] cookingArr = v.Split ('|');
					string txt = string.Format (format, cookingArr [0], cookingArr [1], cookingArr [2], cookingArr [3], cookingArr [4], cookingArr [5], cookingArr [6]);
					sum_txt += string.Format ("{0}{1}", txt, System.Environment.NewLine);
				}
				limitIdx++;
			}
			// Removes the newline added after the last entry.
			m_lbl_content.text = sum_txt.Substring (0, sum_txt.Length - System.Environment.NewLine.Length);
		}
	}

	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID (0);
		GameObject.Destroy (this.gameObject);
	}
}
