/*
 * Shows a modal two-button dialog and routes its answer back to a caller by method name. Each Show
 * variant does the same setup: it parents the window under "UI Root" and fills the body and button
 * labels, taken either as raw text or as text-DB ids. It optionally shows a cost icon and amount,
 * stores the callback target and names, and scales the panel in. OK, Cancel and the Escape key
 * send the stored name to the target with SendMessage, shrink the panel and destroy the window.
 * Memory.Instance.OpenWindow[1] is raised on every show and lowered only when the window is
 * destroyed, and Update relies on it.
 */
using System;
using UnityEngine;

public class script_obj_WindowConfrim : MonoBehaviour {
	public GameObject m_obj_Panel;
	public UILabel m_lbl_Text;
	public UILabel m_lbl_Button_A;
	public UILabel m_lbl_Button_B;
	/// <summary>
	/// Cost row: hidden by the plain variants, shown with an icon and amount by the two cost
	/// variants.
	/// </summary>
	public GameObject m_obj_Coast;
	/// <summary>
	/// Must be set by one of the Show methods before any button or Escape press, since the click
	/// handlers call SendMessage on it directly.
	/// </summary>
	GameObject m_SendMsgObject;
	string m_method_confirm;
	string m_method_cancel;
	
	//-------------------------------------------------------------
	// ShowWindow String
	//-------------------------------------------------------------	
	public void ShowWindow_String(string a_str, string a_btn_A, string a_btn_B, 
		GameObject a_send_obj, string a_method_confirm, string a_method_cancel)
	{
		// Marks the confirm window as open; Update's Escape handling checks this flag, and
		// OnComplete_Destory clears it.
		Memory.Instance.OpenWindow[1] = true;
	
		m_obj_Coast.SetActive(false);
	
		m_SendMsgObject = a_send_obj;
		m_method_confirm = a_method_confirm;	// 확인 버튼 누른 후 메시지 전달할 함수 이름
		m_method_cancel = a_method_cancel;		// 취소 버튼 누른 후 메시지 전달할 함수 이름
	
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);		

		m_lbl_Text.text = a_str;
		m_lbl_Button_A.text = a_btn_A;
		m_lbl_Button_B.text = a_btn_B;
		
		script_system_Sound.PlaySE_ID(3);
		
		// Grows the panel to full size over 0.3 s; all five variants share this animation.
		iTween.ScaleTo(m_obj_Panel, 
			iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType","easeOutQuad"));	
	}	// public void ShowWindow_String(string a_str, string a_btn_A, string a_btn_B, 
		//	GameObject a_send_obj, string a_method_confirm, string a_method_cancel)
	
	//-------------------------------------------------------------
	// ShowWindow MessageID
	//-------------------------------------------------------------	
	public void ShowWindow(string a_str_id, string a_btn_A_id, string a_btn_B_id, 
		GameObject a_send_obj, string a_method_confirm, string a_method_cancel)
	{
		Memory.Instance.OpenWindow[1] = true;
	
		m_obj_Coast.SetActive(false);
	
		m_SendMsgObject = a_send_obj;
		m_method_confirm = a_method_confirm;
		m_method_cancel = a_method_cancel;
	
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);		

		// All three texts are text-DB ids here, unlike ShowWindow_String, which takes them raw.
		m_lbl_Text.text = MainSystem.Load_StringFromTextDB(a_str_id);
		m_lbl_Button_A.text = MainSystem.Load_StringFromTextDB(a_btn_A_id);
		m_lbl_Button_B.text = MainSystem.Load_StringFromTextDB(a_btn_B_id);

		script_system_Sound.PlaySE_ID(3);
		
		iTween.ScaleTo(m_obj_Panel, 
			iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType","easeOutQuad"));	
	}	// public void ShowWindow(string a_str_id, string a_btn_A_id, string a_btn_B_id, 
		//	GameObject a_send_obj, string a_method_confirm, string a_method_cancel)

	//-------------------------------------------------------------
	// ShowWindow MessageID + BtnMessage String
	//-------------------------------------------------------------	
	public void ShowWindowString(string a_str, string a_btn_A_id, string a_btn_B_id, 
		GameObject a_send_obj, string a_method_confirm, string a_method_cancel)
	{
		Memory.Instance.OpenWindow[1] = true;
	
		m_obj_Coast.SetActive(false);
	
		m_SendMsgObject = a_send_obj;
		m_method_confirm = a_method_confirm;
		m_method_cancel = a_method_cancel;
	
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);		

		// The body is raw text while the button labels come from the text DB.
		m_lbl_Text.text = a_str;
		m_lbl_Button_A.text = MainSystem.Load_StringFromTextDB(a_btn_A_id);
		m_lbl_Button_B.text = MainSystem.Load_StringFromTextDB(a_btn_B_id);
		
		script_system_Sound.PlaySE_ID(3);
		
		iTween.ScaleTo(m_obj_Panel, 
			iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType","easeOutQuad"));	
	}	// public void ShowWindowString(string a_str, string a_btn_A_id, string a_btn_B_id, 
		//	GameObject a_send_obj, string a_method_confirm, string a_method_cancel)
			
	//-------------------------------------------------------------
	// ShowWindow MessageID + Coast
	//-------------------------------------------------------------	
	public void ShowWindow_Coast(string a_str_id, string a_btn_A_id, string a_btn_B_id, 
		GameObject a_send_obj, string a_method_confirm, string a_method_cancel, 
		string a_coast_type, string a_coast_value)
	{
		Memory.Instance.OpenWindow[1] = true;
	
		m_obj_Coast.SetActive(true);
		// The icon name is "ui_icon_" plus the type, so type "gold" selects "ui_icon_gold"; the
		// value is shown as given.
		m_obj_Coast.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = 
			string.Format("ui_icon_{0}", a_coast_type);
		m_obj_Coast.transform.FindChild("Label").GetComponent<UILabel>().text = a_coast_value;
	
		m_SendMsgObject = a_send_obj;
		m_method_confirm = a_method_confirm;
		m_method_cancel = a_method_cancel;
	
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);		

		m_lbl_Text.text = MainSystem.Load_StringFromTextDB(a_str_id);
		m_lbl_Button_A.text = MainSystem.Load_StringFromTextDB(a_btn_A_id);
		m_lbl_Button_B.text = MainSystem.Load_StringFromTextDB(a_btn_B_id);
		
		script_system_Sound.PlaySE_ID(3);
		
		iTween.ScaleTo(m_obj_Panel, 
			iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType","easeOutQuad"));	
	}	// public void ShowWindow_Coast(string a_str_id, string a_btn_A_id, string a_btn_B_id, 
		//	GameObject a_send_obj, string a_method_confirm, string a_method_cancel, 
		//	string a_coast_type, string a_coast_value)
	
	//-------------------------------------------------------------
	// ShowWindow String + Coast
	//-------------------------------------------------------------	
	public void ShowWindow_Coast_String(string a_str, string a_btn_A_id, string a_btn_B_id, 
		GameObject a_send_obj, string a_method_confirm, string a_method_cancel, 
		string a_coast_type, string a_coast_value)
	{
		Memory.Instance.OpenWindow[1] = true;
	
		m_obj_Coast.SetActive(true);
		m_obj_Coast.transform.FindChild("Icon").GetComponent<UISprite>().spriteName = 
			string.Format("ui_icon_{0}", a_coast_type);
		m_obj_Coast.transform.FindChild("Label").GetComponent<UILabel>().text = a_coast_value;
	
		m_SendMsgObject = a_send_obj;
		m_method_confirm = a_method_confirm;
		m_method_cancel = a_method_cancel;
	
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1, 1, 1);		

		m_lbl_Text.text = a_str;
		m_lbl_Button_A.text = MainSystem.Load_StringFromTextDB(a_btn_A_id);
		m_lbl_Button_B.text = MainSystem.Load_StringFromTextDB(a_btn_B_id);
		
		script_system_Sound.PlaySE_ID(3);
		
		iTween.ScaleTo(m_obj_Panel, 
			iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType","easeOutQuad"));	
	}	// public void ShowWindow_Coast_String(string a_str, string a_btn_A_id, string a_btn_B_id, 
		//	GameObject a_send_obj, string a_method_confirm, string a_method_cancel, 
		//	string a_coast_type, string a_coast_value)


	//-------------------------------------------------------------
	// OnClick_Ok
	//-------------------------------------------------------------	
	public void OnClick_Ok()
	{
		// With DontRequireReceiver, a missing or misnamed method is ignored rather than reported.
		// The message goes out before the close animation starts, so the handler runs while the
		// window is still on screen.
		script_system_Sound.PlaySE_ID(0);
		
		// A버튼 눌렀을 떄 보낼 메시지
		m_SendMsgObject.SendMessage(m_method_confirm, SendMessageOptions.DontRequireReceiver);
	
		CloseWindow();
	}	// public void OnClick_Ok()

		
	//-------------------------------------------------------------
	// OnClick_Cancel
	//-------------------------------------------------------------
	public void OnClick_Cancel()
	{
		// Same flow as OK but with the cancel method name; the Escape key also lands here.
		script_system_Sound.PlaySE_ID(0);
		
		// B버튼 눌렀을 때 보낼 메시지
		m_SendMsgObject.SendMessage(m_method_cancel, SendMessageOptions.DontRequireReceiver);
	
		CloseWindow();
	}	//	public void OnClick_Cancel()

		
	//-------------------------------------------------------------
	// CloseWindow
	//-------------------------------------------------------------
	public void CloseWindow()
	{		
		// Shrinks the panel over 0.1 s, and only then destroys the window.
		iTween.ScaleTo(m_obj_Panel, 
			iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easeType","easeOutQuad", 
			"oncompletetarget", gameObject,
			"oncomplete", "OnComplete_Destory"));	
	}	// public void CloseWindow()
	
	//-------------------------------------------------------------
	// OnComplete_Destory
	//-------------------------------------------------------------
	void OnComplete_Destory()
	{
		// Cleared here rather than in CloseWindow, so the window counts as open until the shrink
		// animation ends.
		Memory.Instance.OpenWindow[1] = false;
	
		GameObject.Destroy(gameObject);
	}	// void OnComplete_Destory()
	
	void Update()
	{
		// Escape acts as Cancel only while the window is marked open and no server connection is
		// in progress.
		if(Input.GetKeyDown(KeyCode.Escape) && Memory.Instance.OpenWindow[1] && !Memory.Instance.SVConnecting)
		{
				// cancle_action
				OnClick_Cancel();
		}
	}
	

}
