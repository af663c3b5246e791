/*
 * Plays the splash animation and then sets up the values that the update scene relies on. One
 * tween fills the black sprite from 0 to 1 over two seconds after a half-second delay. A second
 * tween with the same start and end value serves only as a timer, calling OnComplete_Logo about
 * 5.5 seconds in. That method copies the inspector flags into Memory, picks the servers and
 * language, and loads "Scene_Update".
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class script_scene_Syderex : MonoBehaviour 
{
	public UISprite m_logo_black;

	public string m_app_version;

	public string m_check_patch_folder;
	public string m_check_patch_version;

	public bool m_Delete_Local_Data;
	public bool m_pass_server_check;
	public bool m_guestmode;
	public bool m_testmode;
	public bool m_update_db;
	public bool m_cheat;

	public bool m_consumeAll;
	public bool m_do_not_consume;

	public bool m_user_data_load;
	public string m_user_pid;

	private void Start ()
	{
		iTween.ValueTo( this.gameObject, iTween.Hash("from", 0.0f, "to", 1f, "delay", 0.5f, "time", 2f, "easetype", "easeInOutQuad", "onupdatetarget", this.gameObject, "onupdate", "Update_Sprite_Black") );
		// Going from 1 to 1 changes nothing; this tween only delays the call to OnComplete_Logo.
		iTween.ValueTo( this.gameObject, iTween.Hash("from", 1, "to", 1, "delay", 3.5f, "time", 2f, "onupdatetarget", this.gameObject, "onupdate", "Update_Wait","oncompletetarget", this.gameObject, "oncomplete", "OnComplete_Logo") );
	}
		
	void Update_Sprite_Black( float a_value )
	{
		m_logo_black.fillAmount = a_value;
	}

	void Update_Wait( float a_value )
	{

	}

	void OnComplete_Logo()
	{
		// These inspector values become the Memory settings that script_scene_Logo reads for the
		// version check, the check bypass and the database import.
		Memory.Instance.Check_Client_Version 		= m_check_patch_version;
		Memory.Instance.Check_Client_Version_Folder = m_check_patch_folder;

		Memory.Instance.TestConsumeAll = m_consumeAll;
		Memory.Instance.DoNotConsume = m_do_not_consume;

		Memory.Instance.AppVersion = m_app_version;

		Memory.Instance.Dev_PassSV = m_pass_server_check;
		Memory.Instance.Dev_Cheat = m_cheat;
		Memory.Instance.DB_Update = m_update_db;
		Memory.Instance.GUESTMODE = m_guestmode;

		// Test mode picks "Kor" or "Eng" from the system language and uses the test servers.
		// Otherwise the language is always "Eng".
		if( m_testmode == true )
		{
			if( Application.systemLanguage == SystemLanguage.Korean )
				Memory.Instance.Device_Language = "Kor";
			else
				Memory.Instance.Device_Language = "Eng";

			Memory.Instance.Server_Resource = "http://203.0.113.10:14001";
			Memory.Instance.Server_URL = "http://203.0.113.10:15000";
		}
		else
		{
			Memory.Instance.Server_Resource = "http://resource.gameserver.example:14001";
			Memory.Instance.Server_URL = "http://api.gameserver.example:15000";
			Memory.Instance.Device_Language = "Eng";
		}

		// The data manager gets the language before the next scene loads any data.
		OwlDataAssetComponent.OwlDataAssetManager.Instance.SetDeviceLanguage( Memory.Instance.Device_Language );

		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Update");
	}
}
