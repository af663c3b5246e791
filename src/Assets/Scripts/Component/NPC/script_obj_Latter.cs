/*
 * Shows one NPC letter by typing its text out character by character and closes on a tap only
 * after the text is complete. ShowLatter takes the first row of "db_latter" with the matching id.
 * ShowLine starts an iTween value from 0 to the text length at speed 80, and each update displays
 * that many characters. The completion callback sets m_check_touch, which gates CloseWindow.
 */
using UnityEngine;
using System.Collections.Generic;

public class script_obj_Latter : MonoBehaviour {
	public UISprite m_obj_npc;
	public UILabel m_obj_talk;

	string m_set_talk;
	bool m_check_touch;
	Dictionary<string, string> m_get_DB = new Dictionary<string, string> ();


	public void ShowLatter (string a_id) {
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2 (0, 0);
		transform.localScale = new Vector3 (1, 1, 1);

		// Uses the first matching row. Any other rows with the same id are ignored.
		m_get_DB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData ("db_latter", "id", a_id) [0];

		ShowLine ();
	}

	void ShowLine () {
		m_obj_npc.spriteName = m_get_DB ["npc_sprite"];
		m_set_talk = m_get_DB ["npc_talk"].Replace ("/n", System.Environment.NewLine);

		// Reset before the animation starts, so taps during typing do nothing.
		m_check_touch = false;
		iTween.ValueTo (gameObject, iTween.Hash ("from",0,"to",m_set_talk.Length,"speed",80,"onupdatetarget",gameObject,"onupdate","OnUpdate_ShowText","oncompletetarget",gameObject,"oncomplete","OnComplete_CheckTouch"));
	}

	void OnUpdate_ShowText (int arg_Result) {
		// Shows the first arg_Result characters of the prepared text.
		m_obj_talk.text = m_set_talk.Substring (0, arg_Result);
	}

	void OnComplete_CheckTouch () {
		m_check_touch = true;
	}

	public void CloseWindow () {
		if(m_check_touch) {
			script_system_Sound.PlaySE_ID (0);
			Destroy (gameObject);
		}
	}
}
