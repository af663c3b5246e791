/*
 * Full-screen colour overlay that the conversation panel uses for page transitions. Each effect
 * picks black or white and tweens the sprite's alpha. IN variants then hide the overlay, and OUT
 * variants tell the conversation panel to advance. Screen_FX shows or hides the overlay by scale
 * instead of deactivating it.
 */
using UnityEngine;

public class script_screen_fx : MonoBehaviour
{
	public script_npc_talk m_main_panel;
	private UISprite m_Sprite;
	
	private Color anime_color = new Color( 1f, 1f, 1f, 1f );
	
	private Color m_Color_Black = new Color( 0f, 0f, 0f );
	private Color m_Color_White = new Color( 1f, 1f, 1f );

	private void Awake()
	{
		// Takes the first conversation panel found in the scene, replacing any value set in the
		// Inspector.
		m_main_panel = FindObjectOfType<script_npc_talk>();
		m_Sprite = GetComponent<UISprite>();
	}

	public void Screen_FX( bool a_show )
	{
		if( a_show )
		{
			transform.localScale = new Vector2( 1f, 1f );
		}
		else
		{
			transform.localScale = new Vector2( 0f, 0f );
		}
	}
	
	public void Fade_IN()
	{
		// IN effects start fully opaque and clear to invisible in 0.3 s, then hide; the _L
		// versions take 3 s.
		m_Sprite.color = m_Color_Black;
		m_Sprite.alpha = 1f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Hide" ) );
	}
	
	public void Fade_OUT()
	{
		m_Sprite.color = m_Color_Black;
		// Alpha is set after color, because the assigned Color carries alpha 1.
		m_Sprite.alpha = 0f;
		
		// OUT effects cover the screen and leave it covered; the next page's ShowLine hides the
		// overlay again.
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Alpha" ) );
	}
	
	public void White_IN()
	{
		m_Sprite.color = m_Color_White;
		m_Sprite.alpha = 1f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Hide" ) );
	}
	
	public void White_OUT()
	{
		m_Sprite.color = m_Color_White;
		m_Sprite.alpha = 0f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 0.3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Alpha" ) );
	}
	
	public void Fade_IN_L()
	{
		m_Sprite.color = m_Color_Black;
		m_Sprite.alpha = 1f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "time", 3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Hide" ) );
	}
	
	public void Fade_OUT_L()
	{
		m_Sprite.color = m_Color_Black;
		m_Sprite.alpha = 0f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Alpha" ) );
	}
	
	public void White_IN_L()
	{
		m_Sprite.color = m_Color_White;
		m_Sprite.alpha = 1f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 1f, "to", 0f, "time", 3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Hide" ) );
	}
	
	public void White_OUT_L()
	{
		m_Sprite.color = m_Color_White;
		m_Sprite.alpha = 0f;
		
		iTween.ValueTo( gameObject, iTween.Hash( "from", 0f, "to", 1f, "time", 3f, "onupdatetarget", gameObject, "onupdate", "OnUpdate_Alpha", "oncompletetarget", gameObject, "oncomplete", "OnComplete_Alpha" ) );
	}
	
	private void OnUpdate_Alpha( float a_value )
	{
		m_Sprite.alpha = a_value;
	}
	
	private void OnComplete_Alpha()
	{
		// A finished fade-out therefore advances the conversation by one page without player
		// input.
		m_main_panel.AutoNextLine();
	}
	
	private void OnComplete_Hide()
	{
		Screen_FX( false );
	}
}
