/*
 * Sets the message text, collapses the box to zero height, makes it opaque and sends "view" to its
 * PlayMaker FSM.
 */
using UnityEngine;

public class script_obj_field_msgbox : MonoBehaviour {
	#region Value - game object

	public UILabel m_lbl_msg_text;
	#endregion
	#region User define Function

	public void ShowMsg(string a_str) {
		m_lbl_msg_text.text = a_str;
		gameObject.transform.localScale = new Vector3(1, 0);
		GetComponent<UIPanel>().alpha = 1f;
		GetComponent<PlayMakerFSM>().Fsm.Event("view");
	}
	#endregion
}
