/*
 * Shows a string on a tk2d text mesh or an NGUI label, either at once or as a typewriter effect.
 * Start loads the text DB entry named by m_string_id; AnimationString takes the text directly and
 * follows the same path. For the effect, iTween runs an integer from 0 to the string length over
 * m_msg_time seconds. Each step passes the count to an update method, which shows that many
 * leading characters.
 */
using UnityEngine;

public class script_obj_ShowString : MonoBehaviour {

	public string	m_string_id;
	public bool		m_tk2d_text;
	public bool		m_animate_text;
	/// <summary>
	/// Duration of the typewriter effect in seconds; with 1.5 and a 30-character string, about 20
	/// characters appear per second.
	/// </summary>
	public float	m_msg_time = 1.5f;

	//==================================================
	private tk2dTextMesh	m_tk2dtext;
	private UILabel			m_nguitext;

	/// <summary>
	/// Full text being revealed; the update methods cut prefixes from it.
	/// </summary>
	private string	m_set_talk;

	//==================================================
	void Start () {

		if(!string.IsNullOrEmpty(m_string_id)) {

			m_set_talk = MainSystem.Load_StringFromTextDB(m_string_id);

			//使用TK2D來顯示文字
			if(m_tk2d_text == true) {
				m_tk2dtext = this.GetComponent<tk2dTextMesh>();

				//使用文字漸出效果
				if(m_animate_text == true) {
					m_tk2dtext.text = string.Empty;
					// Int from and to values make iTween pass whole numbers to the callback,
					// ending at the full length.
					iTween.ValueTo(this.gameObject , iTween.Hash("from" , 0 , "to" , m_set_talk.Length , "time" , m_msg_time , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_ShowText_TK2D"));
				}
				else {
					m_tk2dtext.text = m_set_talk;
				}
			}

			//使用NGUI來顯示文字
			else {
				m_nguitext = this.GetComponent<UILabel>();

				//使用文字漸出效果
				if(m_animate_text == true) {
					m_nguitext.text = string.Empty;
					iTween.ValueTo(this.gameObject , iTween.Hash("from" , 0 , "to" , m_set_talk.Length , "time" , m_msg_time , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_ShowText_NGUI"));
				}
				else {
					m_nguitext.text = m_set_talk;
				}
			}
		}
	}

	//TK2D
	private void OnUpdate_ShowText_TK2D (int arg_Result) {
		// Shows the first arg_Result characters; the tween keeps it between 0 and the string
		// length.
		m_tk2dtext.text = m_set_talk.Substring(0 , arg_Result);
	}

	//NGUI
	private void OnUpdate_ShowText_NGUI (int arg_Result) {
		m_nguitext.text = m_set_talk.Substring(0 , arg_Result);
	}

	//==================================================
	public void AnimationString (string a_text , float a_msg_time = 0.0f) {

		// Zero or a negative time keeps the previous m_msg_time.
		if(a_msg_time > 0.0f) {
			m_msg_time = a_msg_time;
		}

		m_set_talk = a_text;

		//使用TK2D來顯示文字
		if(m_tk2d_text == true) {
			// Fetched again here because Start caches the component only when m_string_id is set.
			m_tk2dtext = this.GetComponent<tk2dTextMesh>();

			//使用文字漸出效果
			if(m_animate_text == true) {
				m_tk2dtext.text = string.Empty;
				iTween.ValueTo(this.gameObject , iTween.Hash("from" , 0 , "to" , m_set_talk.Length , "time" , m_msg_time , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_ShowText_TK2D"));
			}
			else {
				m_tk2dtext.text = m_set_talk;
			}
		}

		//使用NGUI來顯示文字
		else {
			m_nguitext = this.GetComponent<UILabel>();
			
			//使用文字漸出效果
			if(m_animate_text == true) {
				m_nguitext.text = string.Empty;
				iTween.ValueTo(this.gameObject , iTween.Hash("from" , 0 , "to" , m_set_talk.Length , "time" , m_msg_time , "onupdatetarget" , this.gameObject , "onupdate" , "OnUpdate_ShowText_NGUI"));
			}
			else {
				m_nguitext.text = m_set_talk;
			}
		}
	}
}
