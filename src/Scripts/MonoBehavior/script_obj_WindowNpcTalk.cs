/*
 * Shows a paged NPC conversation. ShowNpcTalk loads the rows for a key from "db_npc_talk" and
 * slides in the portrait and talk box; when the box arrives, ShowLine types out the current row.
 * When typing finishes, a touch handled by NextLine moves to the next row. Past the last row, or
 * when no rows were found, EndLine sends the optional callback message and destroys the window.
 */
using UnityEngine;
using System.Collections.Generic;

public class script_obj_WindowNpcTalk : MonoBehaviour {
	
	public UISprite m_obj_npc;
	public GameObject m_obj_talkbox;
	public GameObject m_obj_cursor;
	public UILabel m_obj_name;
	public UILabel m_obj_talk;
	
	int m_now_page = 0;
	/// <summary>
	/// Rows are read as m_get_DB[m_now_page], with the page counting up from 0 to Count - 1.
	/// </summary>
	Dictionary<int, Dictionary<string,string>> m_get_DB = new Dictionary<int, Dictionary<string, string>>();
	/// <summary>
	/// False while text is typing, so NextLine ignores touches until the full line is shown.
	/// </summary>
	bool m_check_touch = false;
	string m_set_talk;
	
	GameObject m_SendObject;
	string m_SendMessage;
	
	//대사창 생성
	public void ShowNpcTalk(string a_key, GameObject a_target, string a_method_name){
		//npc key 값을 이용하여 key 값을 이용하여 db 값을 가져온다.
		m_SendObject = a_target;
		m_SendMessage = a_method_name;
			m_get_DB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_npc_talk", "key", a_key);
		//받은 db값이 있으면 대화창을 생성, 없으면 그냥 종료
		if(m_get_DB != null && m_get_DB.Count > 0){
			// The first portrait is set before the slide-in so the NPC appears right away;
			// ShowLine sets it again.
			m_obj_npc.spriteName = m_get_DB[m_now_page]["npc_sprite"];
			transform.parent  = GameObject.Find("UI Root").transform;
			transform.localPosition = new Vector2(0, 0);
			transform.localScale = new Vector3(1, 1, 1);
			
			script_system_Sound.PlaySE_ID(3);
			
			iTween.MoveTo(m_obj_npc.gameObject, iTween.Hash("y", -150, "islocal", true, 
				"time", 0.5f, "easeType","easeOutQuad"));	
			
			iTween.MoveTo(m_obj_talkbox, iTween.Hash("y", -80, "islocal", true, 
				"time", 0.5f, "easeType","easeOutQuad", 
				"oncompletetarget", gameObject,
				"oncomplete", "ShowLine"));	
			
			iTween.MoveTo(m_obj_cursor, iTween.Hash("y", -120, "looptype", "pingPong", "islocal", true));
		}else{
			// No rows: the callback still fires and the window is destroyed without being shown.
			EndLine();
		}
	}
	//대화를 보여줌
	void ShowLine(){
		//커서를 안보이도록
		m_obj_cursor.transform.localScale = new Vector3(0, 0, 0);
		
		//받은 db값을 이용해 sprite, 이름, 텍스트를 설정
		m_obj_npc.spriteName = m_get_DB[m_now_page]["npc_sprite"];
		m_obj_name.text = m_get_DB[m_now_page]["npc_name"];
		// The ValueTo below counts from 0 to the text length at 80 per second, so 160 characters
		// take about two seconds; each update shows the prefix of that length.
		m_set_talk = m_get_DB[m_now_page]["npc_talk"].Replace("/n", System.Environment.NewLine);
		//터치 체크를 해제
		m_check_touch = false;
		//텍스트 보여줌
		iTween.ValueTo(gameObject, iTween.Hash("from", 0, "to",m_set_talk.Length, "speed", 80, 
			"onupdatetarget", gameObject,
			"onupdate", "OnUpdate_ShowText",
			"oncompletetarget", gameObject,
			"oncomplete", "OnComplete_CheckTouch"));
		
	}
	void OnUpdate_ShowText(int arg_Result){
		m_obj_talk.text = m_set_talk.Substring (0,arg_Result);
	}
	//다 보여주면 다음으로 넘어가기 할 수 있도록 허용.
	void OnComplete_CheckTouch(){
		m_check_touch = true;
		m_obj_cursor.transform.localScale = new Vector3(1, 1, 1);
	}
	
	public void NextLine(){
		if(m_check_touch){
			script_system_Sound.PlaySE_ID(0);
		
			m_now_page++;
			// Moving past the last row ends the conversation.
			if(m_now_page < m_get_DB.Count){
				ShowLine();
			}else{
				EndLine();
			}
		}
	}
	//다 보여주면 모든 컨텐츠를 끝낸다.
	void EndLine(){
		
		// The callback is optional; both the target and the method name must be set for it to be
		// sent.
		if(m_SendObject != null && m_SendMessage != null){
			m_SendObject.SendMessage(m_SendMessage, SendMessageOptions.DontRequireReceiver);
		}
		GameObject.Destroy(gameObject);
	}
}
