/*
 * Plays a scripted conversation loaded as a table of pages. ShowNpcTalk switches off the main UI
 * camera, stores a callback, dresses the avatar slots and shows page 0. ShowLine applies each
 * row's screen effect, music, sound, four character slots, name, background and text, and reveals
 * the text through an iTween value tween. m_check_touch blocks NextLine until the reveal finishes.
 * NextLine and AutoNextLine advance m_now_page, and EndLine restores music and camera, fires the
 * callback and destroys the panel.
 */
using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;

public class script_npc_talk : MonoBehaviour
{
	public GameObject m_btn_NoText;
	
	public GameObject m_obj_TextGroup;
	public GameObject m_obj_talkbox;
	public GameObject m_obj_cursor;
	public UILabel m_obj_name;
	public UILabel m_obj_talk;
	
	public GameObject m_obj_narration;
	public UILabel m_lbl_narration;
	
	public tk2dSprite m_background;
	
	public UISprite[] m_obj_head;
	public UISprite[] m_obj_equip_body;
	public UISprite[] m_obj_equip_head;
	
	public script_npc_control[] m_npc_sprite;
	
	public float m_set_npc_pos = -110f;
	
	/// <summary>
	/// Maps page index to column name to cell value. ShowLine reads start_event, bgm, se,
	/// talker1-4, npc1-4, effect1-4, name, bg, talk and mode, and the advance methods read
	/// end_event.
	/// </summary>
	private Dictionary<int, Dictionary<string, string>> m_get_DB = new Dictionary<int, Dictionary<string, string>>();
	
	public script_screen_fx m_screen_fx;
	
	/// <summary>
	/// Current page, starting at 0. Rows are read as m_get_DB[m_now_page] and compared against
	/// Count, so row keys are expected to run from 0 to Count - 1.
	/// </summary>
	private int m_now_page;
	
	/// <summary>
	/// True once the current page's text is fully shown or the page has no text; NextLine ignores
	/// input while it is false.
	/// </summary>
	private bool m_check_touch;
	
	private string m_set_talk;
	
	private GameObject m_SendObject;
	private string m_SendMessage;
	
	private UICamera m_main_uicamera;
	
	/// <summary>
	/// Channel returned by PlayBGM_Sub; a value above 0 means page music was started over the main
	/// track.
	/// </summary>
	private int set_bgm_chanel;
	
	public void ShowNpcTalk( string a_key, GameObject a_target, string a_method_name  )
	{
		// The main UI camera is turned off so only this panel takes input; EndLine turns it back
		// on.
		if ( GameObject.Find("UI_Camera") )
		{
			m_main_uicamera = GameObject.Find("UI_Camera").GetComponent<UICamera>();
			m_main_uicamera.enabled = false;
		}

		m_SendObject = a_target;
		m_SendMessage = a_method_name;
		
		m_get_DB = OwlDataAssetManager.Instance.FindData( "db_npc_talk", "key", a_key );
		
		m_btn_NoText.SetActive( false );
		m_obj_TextGroup.SetActive( false );
		
		SetAvataImage();
		
		// Bobs the continue cursor 20 units for the panel's whole life. ShowLine hides it by
		// scaling it to zero until the text completes.
		iTween.MoveBy( m_obj_cursor, iTween.Hash( "y", 20, "islocal", true, "time", 0.5f, "easeType", "easeOutQuad", "looptype", "pingPong" ) );
		
		Complete_ShowTextBox();
	}
	
	public void SetAvataImage()
	{
		// Fills the four avatar slots. An equipment id of "100" or "0" means nothing is equipped:
		// the body gets the default sprite and the head gear object is removed.
		for( int count = 0; count < 4; count++ )
		{
			m_obj_head[count].spriteName = string.Format( "head_{0}", Memory.Instance.User_Avata );
		
			if( Memory.Instance.User_Equip_Body == "100" || Memory.Instance.User_Equip_Body == "0" )
			{
				m_obj_equip_body[count].spriteName = "cloth_body_100";
			}
			else
			{
				m_obj_equip_body[count].spriteName = MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Body );
			}
			
			if( Memory.Instance.User_Equip_Head == "100" || Memory.Instance.User_Equip_Head == "0" )
			{
				Destroy( m_obj_equip_head[count].gameObject );
			}
			else
			{
				m_obj_equip_head[count].spriteName = MainSystem.Load_ImageEquipSprite( Memory.Instance.User_Equip_Head );
			}
		}
	}
	
	private void Complete_ShowTextBox()
	{
		for( int i = 0; i < 4; i++ )
		{
			// Puts all four character slots at the same height, m_set_npc_pos (-110 by default).
			Vector3 set_pos = m_npc_sprite[i].transform.localPosition;
			set_pos.y = m_set_npc_pos;
			m_npc_sprite[i].transform.localPosition = set_pos;
		}
		
		ShowLine();
	}
	
	private void ShowLine()
	{
		m_check_touch = false;
		
		m_obj_cursor.transform.localScale = new Vector3( 0, 0, 0 );
		
		// The overlay is hidden before every page, because a finished fade-out leaves it opaque
		// and would otherwise cover a page with no screen effect.
		m_screen_fx.Screen_FX( false );
		
		if( m_get_DB[m_now_page]["start_event"] == "fade_in" )
		{
			m_screen_fx.Fade_IN();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "fade_out" )
		{
			m_screen_fx.Fade_OUT();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "white_in" )
		{
			m_screen_fx.White_IN();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "white_out" )
		{
			m_screen_fx.White_OUT();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "fade_in_long" )
		{
			m_screen_fx.Fade_IN_L();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "fade_out_long" )
		{
			m_screen_fx.Fade_OUT_L();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "white_in_long" )
		{
			m_screen_fx.White_IN_L();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] == "white_out_long" )
		{
			m_screen_fx.White_OUT_L();
			m_screen_fx.Screen_FX( true );
		}
		else if( m_get_DB[m_now_page]["start_event"] != "-" && m_get_DB[m_now_page]["start_event"] != "auto_end" )
		{
			SceneControl.ShowEvent( m_get_DB[m_now_page]["start_event"].ToInt() );
		}
		
		if( m_get_DB[m_now_page]["bgm"] == "stop" )
		{
			// "stop" only acts if page music was started earlier.
			if( set_bgm_chanel > 0 )
			{
				script_system_Sound.StopBGM_Sub();
				script_system_Sound.PlayBGM_ResumeMain();
			}
		}
		else if( m_get_DB[m_now_page]["bgm"] != "-" )
		{
			// Main music is turned down and any older page track is stopped, so only one page
			// track plays; its channel replaces set_bgm_chanel.
			script_system_Sound.SetVolume( Memory.Instance.MainBGM_Chanel, 0.001f, 1f );
			if( set_bgm_chanel > 0 )
			{
				script_system_Sound.StopBGM_Sub();
			}
			
			set_bgm_chanel = script_system_Sound.PlayBGM_Sub( m_get_DB[m_now_page]["bgm"].ToInt() );
		}
		
		if( m_get_DB[m_now_page]["se"] != "-" )
		{
			script_system_Sound.PlaySE_ID( m_get_DB[m_now_page]["se"].ToInt() );
		}
		
		// Each slot N (1 to 4) gets talkerN, npcN and effectN, in the call order the slot control
		// expects.
		for( int i = 0; i < 4; i++ )
		{
			m_npc_sprite[i].SetTalker( m_get_DB[m_now_page][string.Format("talker{0}", i + 1 )] );
			m_npc_sprite[i].ShowSprite( m_get_DB[m_now_page][string.Format("npc{0}", i + 1 )] );
			m_npc_sprite[i].SetColor( m_get_DB[m_now_page][string.Format("effect{0}", i + 1 )] );
		}
		
		if( m_get_DB[m_now_page]["name"] == "-" )
		{
			m_obj_name.text = string.Empty;
		}
		else if( m_get_DB[m_now_page]["name"] == "[p]" )
		{
			m_obj_name.text = Memory.Instance.User_Name;
		}
		else
		{
			m_obj_name.text = m_get_DB[m_now_page]["name"];
		}
		
		if( m_get_DB[m_now_page]["bg"] == "-" )
		{
			m_background.SetSprite( "1001_B" );
			m_background.color = new Color( 0f, 0f, 0f, 0.5f );
		}
		else if( m_get_DB[m_now_page]["bg"] == "black" )
		{
			m_background.SetSprite( "1001_B" );
			m_background.color = new Color( 0f, 0f, 0f, 1f );
		}
		else
		{
			m_background.SetSprite( m_get_DB[m_now_page]["bg"] );
			m_background.color = new Color( 1f, 1f, 1f, 1f );
		}
		
		if( m_get_DB[m_now_page]["start_event"] == "auto_end" )
		{
			// auto_end ends the whole conversation after 2 s through EndLine, not just this page.
			// OnUpdate_Timer only serves as the required update target.
			iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", 1, "time", 2, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Timer", "oncompletetarget", gameObject, "oncomplete", "EndLine" ) );
		}
		
		if( m_get_DB[m_now_page]["talk"] == "-" )
		{
			// "-" means no text: input is allowed at once, the no-text button is shown and the
			// talk box slides down to y -300.
			m_check_touch = true;
			m_btn_NoText.SetActive( true );
			m_obj_TextGroup.SetActive( false );
	
			iTween.MoveTo( m_obj_talkbox, iTween.Hash( "y", -300, "islocal", true, "time", 0.5f, "easeType", "easeOutQuad" ) );
		}
		else
		{
			m_btn_NoText.SetActive( false );
			m_obj_TextGroup.SetActive( true );
			
			if( m_get_DB[m_now_page]["mode"] == "0" )
			{
				m_obj_narration.SetActive( false );
				m_obj_talkbox.SetActive( true );
				
				// "/n" markers become line breaks and [p] becomes the player name before the
				// length is taken, so the reveal counts the final characters.
				m_set_talk = m_get_DB[m_now_page]["talk"].Replace( "/n", System.Environment.NewLine );
				m_set_talk = m_set_talk.Replace( "[p]", Memory.Instance.User_Name );
				m_set_talk = Myevan.Korean.ReplaceJosa( m_set_talk );
		
				iTween.MoveTo( m_obj_talkbox, iTween.Hash( "y", -50, "islocal", true, "time", 0.5f, "easeType", "easeOutQuad" ) );
		
				// At speed 80, iTween reveals about 80 characters per second, so a 40-character
				// line takes 0.5 s. On completion, input is enabled and the cursor is shown.
				iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", m_set_talk.Length, "speed", 80, "onupdatetarget", gameObject, "onupdate", "OnUpdate_ShowText", "oncompletetarget", gameObject, "oncomplete", "OnComplete_CheckTouch" ) );
			}
			else
			{
				m_obj_narration.SetActive( true );
				m_obj_talkbox.SetActive( false );
				
				m_set_talk = m_get_DB[m_now_page]["talk"].Replace( "/n", System.Environment.NewLine );
				m_set_talk = m_set_talk.Replace( "[p]", Memory.Instance.User_Name );
				m_set_talk = Myevan.Korean.ReplaceJosa( m_set_talk );
				
				iTween.ValueTo( gameObject, iTween.Hash( "from", 0, "to", m_set_talk.Length, "speed", 80, "onupdatetarget", gameObject, "onupdate", "OnUpdate_ShowNarration", "oncompletetarget", gameObject, "oncomplete", "OnComplete_CheckTouch" ) );
			}
		}
	}
	
	private void OnUpdate_Timer( int arg_Result )
	{
		
	}
	
	private void OnUpdate_ShowText( int arg_Result )
	{
		// arg_Result is the number of characters revealed so far, from 0 up to the full length.
		m_obj_talk.text = m_set_talk.Substring( 0, arg_Result );
	}
	
	private void OnUpdate_ShowNarration( int arg_Result )
	{
		m_lbl_narration.text = m_set_talk.Substring( 0, arg_Result );
	}
	
	private void OnComplete_CheckTouch()
	{
		m_check_touch = true;
		m_obj_cursor.transform.localScale = new Vector3( 1, 1, 1 );
	}
	
	public void NextLine()
	{
		// Input that arrives before the reveal completes is dropped, not queued.
		if( m_check_touch )
		{
			if( m_get_DB[m_now_page]["end_event"] != "-" && m_get_DB[m_now_page]["end_event"] != "auto_end" )
			{
				SceneControl.ShowEvent( m_get_DB[m_now_page]["end_event"].ToInt() );
			}
			else
			{
				// Without an end event, sound effect 0 plays instead.
				script_system_Sound.PlaySE_ID( 0 );
			}
			
			m_now_page++;
			if( m_now_page < m_get_DB.Count )
			{
				ShowLine();
			}
			else
			{
				EndLine();
			}
		}
	}
	
	/// <summary>
	/// Same advance as NextLine, but with no input check and no default sound. The screen overlay
	/// calls it when a fade-out finishes.
	/// </summary>
	public void AutoNextLine()
	{
		if( m_get_DB[m_now_page]["end_event"] != "-" && m_get_DB[m_now_page]["end_event"] != "auto_end" )
		{
			SceneControl.ShowEvent( m_get_DB[m_now_page]["end_event"].ToInt() );
		}
		
		m_now_page++;
		if( m_now_page < m_get_DB.Count )
		{
			ShowLine();
		}
		else
		{
			EndLine();
		}
	}
	
	private void EndLine()
	{
		if( set_bgm_chanel > 0 )
		{
			script_system_Sound.StopBGM_Sub( set_bgm_chanel );
			script_system_Sound.PlayBGM_ResumeMain();
		}
		
		gameObject.SetActive( false ); // not found any more: the callback may open the next talk
		
		if( m_SendObject != null && m_SendMessage != null )
		{
			// The callback runs after the panel is deactivated and before the UI camera is
			// re-enabled and the panel destroyed.
			m_SendObject.SendMessage( m_SendMessage, SendMessageOptions.DontRequireReceiver );
		}
		
		if( m_main_uicamera )
		{
			m_main_uicamera.enabled = true;
		}
		
		Destroy( gameObject );
	}
}
