/*
 * Places this toast under "UI Root" and fills its label either from a text-DB id or from raw text
 * with "/n" turned into newlines. It then passes the display time to the PlayMaker FSM and fires
 * "view".
 */
using UnityEngine;

public class script_obj_WindowNotificate : MonoBehaviour {
	public UILabel m_lbl_Text;
	public void ShowWindow(string a_str_id, bool a_type, float a_time)
	{
		transform.parent  = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);
		if(a_type){
			m_lbl_Text.text = MainSystem.Load_StringFromTextDB(a_str_id);
		}
		else{
			m_lbl_Text.text = a_str_id.Replace("/n", System.Environment.NewLine);
		}
		gameObject.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmFloat("time").Value = a_time;
		gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("view");
	}

}
