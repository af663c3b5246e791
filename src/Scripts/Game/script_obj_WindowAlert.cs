/*
 * Shows a one-button alert centered under the UI root. ShowWindow looks its texts up by id,
 * ShowWindow_String takes them as given, and ShowMsgWindow sets no callback. Closing by button or
 * Esc shrinks the panel. When that tween completes, OnComplete_Destory sends the stored method
 * name to the target, clears OpenWindow[2] and destroys the window.
 */
using UnityEngine;

public class script_obj_WindowAlert : MonoBehaviour 
{
	public GameObject m_obj_Panel;
	public UILabel m_lbl_Text;
	public UILabel m_lbl_Button;

	// Memory
	GameObject m_target;
	/// <summary>
	/// Method name sent to m_target when the window closes. ShowMsgWindow leaves both fields unset,
	/// so nothing is sent.
	/// </summary>
	string m_method_confirm;

	// Start_First
	public void ShowWindow_String(string a_str, string a_btn, GameObject a_target, string a_method_confirm)
	{
		Memory.Instance.OpenWindow[2] = true;
		
		m_target = a_target;
		m_method_confirm = a_method_confirm;
		
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1,1,1);
		
		m_lbl_Text.text = a_str;
		m_lbl_Button.text = a_btn;
		
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType", "easeOutQuad"));
	}

	public void ShowWindow(string a_str_id, string a_btn_id, GameObject a_target, string a_method_confirm)
	{
		Memory.Instance.OpenWindow[2] = true;
		
		m_target = a_target;
		m_method_confirm = a_method_confirm;
		
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1,1,1);
		
		m_lbl_Text.text = MainSystem.Load_StringFromTextDB(a_str_id);
		m_lbl_Button.text = MainSystem.Load_StringFromTextDB(a_btn_id);
		
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType", "easeOutQuad"));
	}
	
	public void ShowMsgWindow(string a_str, string a_btn_str)
	{
		Memory.Instance.OpenWindow[2] = true;
		
		transform.parent = GameObject.Find("UI Root").transform;
		transform.localPosition = new Vector2(0, 0);
		transform.localScale = new Vector3(1,1,1);
		
		m_lbl_Text.text = a_str;
		m_lbl_Button.text = a_btn_str;
		
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easeType", "easeOutQuad"));
	}
	
	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		
		// Shrinks to zero over 0.1 seconds, and only then calls OnComplete_Destory on this object.
		iTween.ScaleTo(m_obj_Panel, iTween.Hash("x", 0, "y", 0, "time", 0.1f, "easeType", "easeOutQuad", "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_Destory"));
	}
	
	void Update()
	{
		// Click Esc
		if (Input.GetKeyDown(KeyCode.Escape) && Memory.Instance.OpenWindow[2] && !Memory.Instance.SVConnecting)
		{
			CloseWindow();
		}
	}
	
	void OnComplete_Destory()
	{
		// Click OK_Confirm
		if (m_target != null)
		{
			// DontRequireReceiver means a target without that method raises no error.
			m_target.SendMessage(m_method_confirm, SendMessageOptions.DontRequireReceiver);
		}
		// The flag is cleared after the callback, so the callback still runs with the alert marked
		// as open.
		Memory.Instance.OpenWindow[2] = false;
		Destroy(gameObject);
	}
}
