/*
 * Sets this object's text on Start to the setting DB value named by m_setting_id, through a tk2d
 * text mesh or an NGUI label; an empty id leaves the text as it was.
 */
using UnityEngine;

public class script_obj_ShowSetting : MonoBehaviour {

	public string		m_setting_id;
	public bool			m_tk2d_text;

	//==================================================
	private string		m_set_talk;

	void Start () {

		if(!string.IsNullOrEmpty(m_setting_id)) {

			m_set_talk = MainSystem.Load_SettingDB(m_setting_id);

			if(m_tk2d_text == true) {
				this.GetComponent<tk2dTextMesh>().text = m_set_talk;
			}
			else {
				this.GetComponent<UILabel>().text = m_set_talk;
			}
		}
	}
}
