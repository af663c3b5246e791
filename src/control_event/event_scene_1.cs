/*
 * Plays a narration cutscene. Clouds start drifting, the airplane slides in, and text rows loaded
 * for event_key are typed out one at a time, with NextLine advancing them. Each step is chained
 * through iTween oncomplete callbacks named by string. OnComplete_ShowAirplane starts ShowLine,
 * and OnComplete_CheckTouch unlocks NextLine. After the last row, EndLine flies the plane off, the
 * title zooms in, the screen fades and SceneEnd destroys the object. If an NPC_Talk_Camera
 * UICamera exists, it is disabled for the whole run and re-enabled in SceneEnd.
 */
using UnityEngine;
using System.Collections.Generic;

public class event_scene_1 : MonoBehaviour 
{	
	/// <summary>
	/// Matched against the key column of db_text_event; each returned row is one narration page.
	/// </summary>
	public string event_key;

	public GameObject m_obj_airplane_main;
	public GameObject m_obj_airplane;

	public GameObject m_obj_cursor;

	public GameObject m_obj_narration;
	public UILabel m_lbl_narration;

	public GameObject m_obj_title_main;
	public GameObject m_obj_title;

	public UISprite m_obj_fadeout;



	// db data
	private Dictionary<int, Dictionary<string, string>> m_get_DB = new Dictionary<int, Dictionary<string, string>>();
	/// <summary>
	/// Index of the row being shown. NextLine increments it and ShowLine reads it, so rows are
	/// expected to be keyed 0 to Count-1.
	/// </summary>
	private int m_now_page = 0;
	/// <summary>
	/// True only once the typing tween has finished. NextLine ignores taps while it is false, so a
	/// line cannot be skipped mid-typing.
	/// </summary>
	private bool m_check_touch = false;
	/// <summary>
	/// The fully substituted current line; OnUpdate_ShowNarration reveals growing prefixes of it.
	/// </summary>
	private string m_set_talk = "";
	/// <summary>
	/// Lobby input camera, disabled while the cutscene runs and restored in SceneEnd; it stays null
	/// when no NPC_Talk_Camera exists.
	/// </summary>
	private UICamera m_npc_uicamera = null;
	public script_obj_Cloud[] m_obj_Clouds_Front;
    public script_obj_Cloud[] m_obj_Clouds_Back;

	

	private void Start()
	{
		DeployClouds();
		
		// lobby
		if(GameObject.Find("NPC_Talk_Camera"))
		{
			// Disabling it keeps the lobby NPC UI from taking input underneath the cutscene.
			m_npc_uicamera = GameObject.Find("NPC_Talk_Camera").GetComponent<UICamera>();
			m_npc_uicamera.enabled = false;
		}


		// file load
		m_get_DB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_text_event", "key", event_key );

		// 커서 이동
		iTween.MoveBy(m_obj_cursor, iTween.Hash("y", 20, "islocal", true, "time", 0.5f, "easeType", "easeOutQuad", "looptype", "pingPong") );


		// 비행기 보이기
		iTween.MoveTo(m_obj_airplane_main, iTween.Hash("x", 0, "y", 0, "delay", 0, "time", 3, "easeType", "easeOutQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_ShowAirplane") );


		// title
		UISprite title_sprite = m_obj_title.GetComponent<UISprite>();
		// Switches the title to its _eng sprite variant in every case; MakePixelPerfect then
		// resizes the widget for the new sprite.
		title_sprite.spriteName = string.Format( "{0}_eng", title_sprite.spriteName );
		title_sprite.MakePixelPerfect();
		// The title starts 6x large and far below at y=-550; OnComplete_EndAirplane later shrinks
		// it and moves it into place.
		title_sprite.transform.localScale = new Vector3(6, 6, 0);
		title_sprite.transform.localPosition = new Vector3(0, -550, 0);
	}

	private void OnComplete_ShowAirplane()
	{
		// The inner plane bobs 5 units in a loop while the outer holder stays where it arrived;
		// EndLine stops this bob before the exit flight.
		iTween.MoveBy(m_obj_airplane, iTween.Hash("y", 5, "islocal", true, "time", 1, "easetype", "linear", "looptype", "pingPong") );

		// 보여줌
		m_obj_narration.SetActive(true);


		ShowLine();
	}
	
	private void DeployClouds()
    {
        for (int i = 0; i < m_obj_Clouds_Front.Length; i++)
        {
            // Front clouds get explicit arguments (100, 200), while back clouds use RideupWind's
            // defaults.
            m_obj_Clouds_Front[i].RideupWind(100, 200);
        }

        for (int i = 0; i < m_obj_Clouds_Back.Length; i++)
        {
            m_obj_Clouds_Back[i].RideupWind();
        }
    }

	private void ShowLine()
	{
		m_check_touch = false;
		m_obj_cursor.transform.localScale = new Vector3(0, 0, 0);
		
		// Rows store line breaks as the literal characters /n. [p] becomes the player's name
		// before ReplaceJosa runs, so ReplaceJosa works on the final text.
		m_set_talk = m_get_DB[m_now_page]["text"].Replace( "/n", System.Environment.NewLine );
		m_set_talk = m_set_talk.Replace( "[p]", Memory.Instance.User_Name );
		m_set_talk = Myevan.Korean.ReplaceJosa(m_set_talk);
		// Tweens an integer from 0 to the text length at speed 80, so a 160-character line takes
		// about 2 seconds. Each update shows that many characters.
		iTween.ValueTo(this.gameObject, iTween.Hash("from", 0, "to", m_set_talk.Length, "speed", 80, "onupdatetarget", this.gameObject, "onupdate", "OnUpdate_ShowNarration", "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_CheckTouch"));
	}
	
	/// <summary>
	/// iTween passes the current tween value, which runs from 0 to Length, so the Substring stays
	/// in range.
	/// </summary>
	private void OnUpdate_ShowNarration(int arg_Result)
	{
		m_lbl_narration.text = m_set_talk.Substring(0, arg_Result);
	}
	
	// 대화를 모두 보여줌
	private void OnComplete_CheckTouch()
	{
		m_check_touch = true;
		// Shows the bobbing cursor as the cue that a tap will now advance.
		m_obj_cursor.transform.localScale = new Vector3(1, 1, 1);
	}
	
	/// <summary>
	/// Entry point for the tap handler; taps that arrive before the line is fully typed do nothing.
	/// </summary>
	public void NextLine()
	{
		if(m_check_touch == true)
		{
			script_system_Sound.PlaySE_ID(0);
				m_now_page += 1;
				// 넥스트
				if(m_now_page < m_get_DB.Count)
				{
					ShowLine();
				}
				// 닫기
				else
				{
					m_obj_narration.SetActive(false);

					EndLine();
				}
		}
	}


	private void EndLine()
	{
		// Stops the idle bob so it does not mix with the exit move.
		iTween.Stop(m_obj_airplane);
		// After a 1-second delay, the plane flies right to x=700 over 2 seconds; its completion
		// starts the title sequence.
		iTween.MoveTo(m_obj_airplane_main, iTween.Hash("x", 700, "y", 0, "delay", 1, "time", 2, "easeType", "easeInQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_EndAirplane") );
	}

	private void OnComplete_EndAirplane()
	{
		// Over 1 second, the title holder rises to y=0 while the title shrinks from 6x to 1x and
		// settles at local y=-114.
		iTween.MoveTo(m_obj_title_main, iTween.Hash("y", 0, "time", 1, "islocal", true, "easeType", "easeInQuad") );
		iTween.ScaleTo(m_obj_title, iTween.Hash("x", 1, "y", 1, "time", 1, "easeType", "easeInQuad", "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_Title") );

		iTween.MoveTo(m_obj_title, iTween.Hash("y", -114, "time", 1, "isLocal", true) );
	}

	private void OnComplete_Title()
	{
		// The slow 6-second shrink to 0.9 overlaps the fade, which waits 3 seconds and then lasts
		// 3, so SceneEnd runs about 6 seconds after the title lands.
		iTween.ScaleTo(m_obj_title, iTween.Hash("x", 0.9, "y", 0.9, "time", 6) );



		// 페이드 아웃
		iTween.ValueTo(m_obj_fadeout.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 3, "time", 3, "onupdatetarget", this.gameObject, "onupdate", "OnUpdate_FadeOut", "oncompletetarget", this.gameObject, "oncomplete", "SceneEnd"));
	}

	private void OnUpdate_FadeOut(float a_value)
	{
		// Raising the fade sprite's alpha from 0 to 1 covers the scene before it is destroyed.
		m_obj_fadeout.alpha = a_value;
	}





	private void SceneEnd()
	{
		if( m_npc_uicamera )
			m_npc_uicamera.enabled = true;
		
		Destroy(this.gameObject);
	}
}
