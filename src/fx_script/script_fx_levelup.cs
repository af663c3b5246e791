/*
 * Animates a level-up banner. ShowLevelUP resets every part, scales the root to 1, fills two
 * stripe sprites, then slides three text pieces in one after another. Each piece's arrival
 * callback fires a burst on its matching splash sprite, and the third also reveals the glow
 * objects and the close button. CloseLevelUP hides the root by scaling it to 0, resets the parts
 * for the next show and may open a reward popup. m_show_reward carries the reward flag from show
 * to close.
 */
using UnityEngine;

public class script_fx_levelup : MonoBehaviour 
{
	public UISprite m_line_black;
	public UISprite m_line_red;

	public GameObject m_level_up_1;
	public GameObject m_level_up_2;
	public GameObject m_level_up_3;

	public UISprite m_splash_1;
	public UISprite m_splash_2;
	public UISprite m_splash_3;

	public GameObject m_grow_1;
	public GameObject m_grow_2;

	public GameObject m_btn_close;


	/// <summary>
	/// Set by ShowLevelUP and read by CloseLevelUP to decide whether the bonus popup appears.
	/// </summary>
	private bool m_show_reward;

	/// <summary>
	/// Restores the state the animation starts from, so the banner can be shown again; it is called
	/// both before showing and after closing.
	/// </summary>
	private void ResetObjects()
	{
		m_btn_close.SetActive(false);

		m_grow_1.SetActive(false);
		m_grow_2.SetActive(false);
		
		// Start positions for the three text pieces; ShowLevelUP tweens them to their final spots.
		m_level_up_1.transform.localPosition = new Vector2(-764, 538);
		m_level_up_2.transform.localPosition = new Vector2(-518, 575);
		m_level_up_3.transform.localPosition = new Vector2(-197, 622);
		
		m_splash_1.transform.localPosition = new Vector2(1.2f, 1.2f);
		m_splash_2.transform.localPosition = new Vector2(1.4f, 1.4f);
		m_splash_3.transform.localPosition = new Vector2(1.6f, 1.6f);
		m_splash_1.transform.localScale = new Vector2(1.2f, 1.2f);
		m_splash_2.transform.localScale = new Vector2(1.4f, 1.4f);
		m_splash_3.transform.localScale = new Vector2(1.6f, 1.6f);
		
		// Splashes start invisible and only flash during their burst.
		m_splash_1.alpha = 0;
		m_splash_2.alpha = 0;
		m_splash_3.alpha = 0;
		
		// Stripes start empty; ShowLevelUP's ValueTo tweens fill them to 1.
		m_line_black.fillAmount = 0;
		m_line_red.fillAmount = 0;


		
		// Devices whose language is not Kor use the _eng sprite variants.
		if( Memory.Instance.Device_Language != "Kor" )
		{
			// This check stops the suffix from being added again on later resets, which would turn
			// name_eng into name_eng_eng. Only the first piece is checked, so all three are
			// switched together.
			if( m_level_up_1.GetComponent<UISprite>().spriteName.Contains("eng") == false )
			{
				// for eng
				UISprite sprite = m_level_up_1.GetComponent<UISprite>();
				sprite.spriteName = string.Format( "{0}_eng", sprite.spriteName );
				sprite.MakePixelPerfect();


				sprite = m_level_up_2.GetComponent<UISprite>();
				sprite.spriteName = string.Format( "{0}_eng", sprite.spriteName );
				sprite.MakePixelPerfect();

				sprite = m_level_up_3.GetComponent<UISprite>();
				sprite.spriteName = string.Format( "{0}_eng", sprite.spriteName );
				sprite.MakePixelPerfect();
				
				
				Vector3 labelscale = new Vector3(2.3f, 2.6f, 1);
				m_level_up_1.transform.localScale = labelscale;
				m_level_up_2.transform.localScale = labelscale;
				m_level_up_3.transform.localScale = labelscale;
			}
		}
	}

	/// <summary>
	/// a_reward decides whether closing shows the bonus popup.
	/// </summary>
	public void ShowLevelUP(bool a_reward)
	{
		script_system_Sound.PlaySE_ID(12);

		m_show_reward = a_reward;
		ResetObjects();
		
		// Scale 1 makes the banner visible; CloseLevelUP hides it again with scale 0.
		this.gameObject.transform.localScale = new Vector2(1, 1);
		
		// 배경
		iTween.ValueTo( m_line_black.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 0, "time", 0.1, "easetype", "easeInQuad", "onupdatetarget", this.gameObject, "onupdate", "Update_Line_Black") );
		// The red stripe starts 0.1 seconds after the black one, once the black stripe has filled.
		iTween.ValueTo( m_line_red.gameObject, iTween.Hash("from", 0, "to", 1, "delay", 0.1, "time", 0.1, "easetype", "easeInQuad", "onupdatetarget", this.gameObject, "onupdate", "Update_Line_Red") );

		// 텍스트
		if( Memory.Instance.Device_Language != "Kor" )
		{
			// English sprites use different end positions than Korean ones, but the timing is the
			// same: the pieces land at 0.9, 1.1 and 1.3 seconds.
			iTween.MoveTo(m_level_up_1, iTween.Hash("x", -331, "y", 40, "delay", 0.7, "time", 0.2, "easeType", "easeInQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_LevelUP1") );
			iTween.MoveTo(m_level_up_2, iTween.Hash("x", -119, "y", 39, "delay", 0.9, "time", 0.2, "easeType", "easeInQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_LevelUP2") );
		}
		else
		{
			iTween.MoveTo(m_level_up_1, iTween.Hash("x", -306, "y", -54, "delay", 0.7, "time", 0.2, "easeType", "easeInQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_LevelUP1") );
			iTween.MoveTo(m_level_up_2, iTween.Hash("x", -67, "y", -14, "delay", 0.9, "time", 0.2, "easeType", "easeInQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_LevelUP2") );
		}
		// The third piece has the same target in both languages. It lands at 1.3 seconds, which
		// reveals the close button, so the banner cannot be closed before then.
		iTween.MoveTo(m_level_up_3, iTween.Hash("x", 254, "y", 33, "delay", 1.1, "time", 0.2, "easeType", "easeInQuad", "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_LevelUP3") );
	}
	
	public void CloseLevelUP()
	{
		this.gameObject.transform.localScale = new Vector2(0, 0);
		
		ResetObjects();
		
		// The popup formats three settings values into the txt_system_levelup text, in the order
		// AP bonus, star bonus, coin bonus.
		if( m_show_reward == true )
		{
			script_system_Sound.PlaySE_ID(4);
			SceneControl.ShowCongratulation(null, "txt_system_ok", string.Format(MainSystem.Load_StringFromTextDB("txt_system_levelup"), MainSystem.Load_SettingDB("setting_level_up_bonus_ap"), MainSystem.Load_SettingDB("setting_level_up_bonus_star"), MainSystem.Load_SettingDB("setting_level_up_bonus_coin")));
		}
	}
	
	
	
	
	private void Update_Line_Black(float a_value)
	{
		m_line_black.fillAmount = a_value;
	}
	
	private void Update_Line_Red(float a_value)
	{
		m_line_red.fillAmount = a_value;
	}
	
	
	private void OnComplete_LevelUP1()
	{
		// Burst: slide 60 units left, grow from 1.2 to 1.4 and fade alpha from 1 to 0, all in 0.3
		// seconds. The second and third splashes grow from 1.4 to 1.6 and from 1.6 to 1.8.
		iTween.MoveBy(m_splash_1.gameObject, iTween.Hash("x", -60, "time", 0.3, "easetype", "easeInQuad", "space", "local") );
		iTween.ScaleTo(m_splash_1.gameObject, iTween.Hash("x", 1.4, "y", 1.4, "time", 0.3, "easetype", "easeInQuad") );
		iTween.ValueTo( m_splash_1.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3, "easetype", "easeInQuad", "onupdatetarget", this.gameObject, "onupdate", "Update_Splash1") );
	}
	
	private void OnComplete_LevelUP2()
	{
		iTween.MoveBy(m_splash_2.gameObject, iTween.Hash("x", -60, "time", 0.3, "easetype", "easeInQuad", "space", "local") );
		iTween.ScaleTo(m_splash_2.gameObject, iTween.Hash("x", 1.6, "y", 1.6, "time", 0.3, "easetype", "easeInQuad") );
		iTween.ValueTo( m_splash_2.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3, "easetype", "easeInQuad", "onupdatetarget", this.gameObject, "onupdate", "Update_Splash2") );
	}
	
	private void OnComplete_LevelUP3()
	{
		m_grow_1.SetActive(true);
		m_grow_2.SetActive(true);

		m_btn_close.SetActive(true);



		iTween.MoveBy(m_splash_3.gameObject, iTween.Hash("x", -60, "time", 0.3, "easetype", "easeInQuad", "space", "local") );
		iTween.ScaleTo(m_splash_3.gameObject, iTween.Hash("x", 1.8, "y", 1.8, "time", 0.3, "easetype", "easeInQuad") );
		iTween.ValueTo( m_splash_3.gameObject, iTween.Hash("from", 1, "to", 0, "time", 0.3, "easetype", "easeInQuad", "onupdatetarget", this.gameObject, "onupdate", "Update_Splash3") );
	}
	
	private void Update_Splash1(float a_value)
	{
		m_splash_1.alpha = a_value;
	}
	
	private void Update_Splash2(float a_value)
	{
		m_splash_2.alpha = a_value;
	}
	
	private void Update_Splash3(float a_value)
	{
		m_splash_3.alpha = a_value;
	}

}
