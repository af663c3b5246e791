/*
 * Drives one character slot of a conversation scene. Each page, the talk panel calls SetTalker,
 * ShowSprite and SetColor in that order. These set the slot's talk offset, choose an NPC sprite,
 * the player avatar or nothing, and apply a tint plus a PlayMaker effect. The alpha tweens at the
 * bottom share anime_color and write it to the NPC sprite and every avatar part at once.
 */
using UnityEngine;

public class script_npc_control : MonoBehaviour
{
	public GameObject m_effect;
	public GameObject m_TalkPos;
	public UISprite m_npc_sprite;
	public GameObject m_player;
	public UISprite m_avata_hat;
	public UISprite m_avata_face;
	public UISprite m_avata_body;
	public ParticleSystemRenderer m_fx_heart;
	
	/// <summary>
	/// Fetched in Awake from this object. SetEffect sends it "reset" before any other event.
	/// </summary>
	private PlayMakerFSM m_playmaker;
	
	private Color anime_color = new Color( 1f, 1f, 1f, 1f );
	
	public void SetTalker( string a_talker )
	{
		Vector2 set_pos = new Vector2( 0f, 0f );
		
		// Only "1" raises the talk anchor to y 5; any other value, including "-", puts it back at
		// the origin.
		if( a_talker == "1" )
		{
			set_pos.y = 5f;
		}
		
		m_TalkPos.transform.localPosition = set_pos;
	}
	
	public void ShowSprite( string a_sprite )
	{
		// Both are hidden first, so each page starts from an empty slot; "-" leaves it empty and
		// "[p]" shows only the player avatar.
		m_player.SetActive( false );
		m_npc_sprite.gameObject.SetActive( false );
		if( a_sprite == "-" )
		{
			return;
		}

		if( a_sprite == "[p]" )
		{
			m_player.SetActive( true );
			return;
		}

		
		m_npc_sprite.gameObject.SetActive( true );
		m_npc_sprite.spriteName = a_sprite;
		m_npc_sprite.MakePixelPerfect();
		
		// A sprite name beginning with "x2" is shrunk to half scale after MakePixelPerfect.
		string set_flag = a_sprite.Substring( 0, 2 );
		if( set_flag == "x2" )
		{
			m_npc_sprite.transform.localScale = new Vector2( 0.5f, 0.5f );
		}
	}
	
	public void SetColor( string a_type )
	{
		// Unrecognised types such as "-" or "heart" keep full white, which clears any earlier
		// tint; the same string is then passed on as the effect name.
		Color set_color = new Color( 1f, 1f, 1f, 1f );
		if( a_type == "opacity" )
		{
			set_color.a = 0.5f;
		}
		else if( a_type == "dark" )
		{
			set_color.r = 0.5f;
			set_color.g = 0.5f;
			set_color.b = 0.5f;
		}
		else if( a_type == "black" )
		{
			set_color.r = 0f;
			set_color.g = 0f;
			set_color.b = 0f;
		}
		
		m_npc_sprite.color = set_color;
		// The hat part may be unassigned, so it is checked for null; face and body are expected to
		// be set.
		if( m_avata_hat != null )
		{
			m_avata_hat.color = set_color;
		}
		m_avata_face.color = set_color;
		m_avata_body.color = set_color;
		SetEffect( a_type );
	}
	
	private void SetEffect( string a_type )
	{
		m_playmaker.Fsm.Event( "reset" );
		m_fx_heart.enabled = false;
		
		if( a_type == "-" )
		{
			return;
		}
		else if( a_type == "heart" )
		{
			m_fx_heart.enabled = true;
			return;
		}
		else if( a_type == "rotate" )
		{
			// Rotate adds to the current rotation, so two "rotate" pages in a row leave the effect
			// at -180 degrees.
			m_effect.transform.Rotate( new Vector3( 0, 0, -90 ) );
			return;
		}
		else if( a_type == "rotate_front" )
		{
			m_effect.transform.Rotate( new Vector3( 0, 0, 90 ) );
			return;
		}
		
		// Any other type, including the tint names "opacity", "dark" and "black", is forwarded as
		// an FSM event name.
		m_playmaker.Fsm.Event( a_type );
	}
	
	private void Awake()
	{
		m_playmaker = GetComponent<PlayMakerFSM>();
	}
	
	private void Effect_In()
	{
		// Starts every part fully transparent, then fades them to opaque over 0.5 s through
		// OnUpdate_Alpha.
		anime_color.a = 0f;
		m_npc_sprite.color = anime_color;
		if( m_avata_hat != null )
		{
			m_avata_hat.color = anime_color;
		}
		m_avata_face.color = anime_color;
		m_avata_body.color = anime_color;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 0.5f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha" ) );
	}
	private void Effect_Hit()
	{
		// Waits 0.5 s, then fades from opaque to invisible in 0.1 s.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "delay", 0.5f, "time", 0.1f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha" ) );
	}
	
	private void Effect_Out()
	{
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "time", 0.5f, "easeType", "easeOutQuad", "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha" ) );
	}
	
	private void OnUpdate_Alpha( float a_value )
	{
		// RGB stays white here, so these tweens also replace any tint applied by SetColor.
		anime_color.a = a_value;
		m_npc_sprite.color = anime_color;
		if( m_avata_hat != null )
		{
			m_avata_hat.color = anime_color;
		}
		m_avata_face.color = anime_color;
		m_avata_body.color = anime_color;
	}
}
