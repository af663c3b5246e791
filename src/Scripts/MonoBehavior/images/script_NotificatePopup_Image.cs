/*
 * Places this popup under "UI Root" at the origin with unit scale, sets its text, hands the
 * texture to the PlayMaker FSM variable "ImageNotifi", and fires the FSM's "view" event.
 */
using UnityEngine;

public class script_NotificatePopup_Image : MonoBehaviour {
	public UILabel m_obj_tex_content;
	public void Show_noti(string a_tex_content, Texture a_tex)
	{
		transform.parent  = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);
		m_obj_tex_content.text = a_tex_content;
	
		gameObject.GetComponent<PlayMakerFSM>().Fsm.Variables.GetFsmTexture("ImageNotifi").Value = a_tex;
		gameObject.GetComponent<PlayMakerFSM>().Fsm.Event("view");
	}

}
