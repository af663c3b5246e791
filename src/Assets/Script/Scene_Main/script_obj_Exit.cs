/*
 * Exit dialog. On start it sets OpenWindow[0], disables one UI camera (the NPC talk camera if
 * present, otherwise the main UI camera), and scales the panel in. CloseWindow re-enables
 * whichever camera was disabled. Quit_Game sets a flag, and Update fades an overlay in before
 * quitting.
 */
using UnityEngine;
using System;

public class script_obj_Exit : MonoBehaviour {
	public GameObject m_Panel;
	public GameObject m_btn_Close ;
	public GameObject m_btn_Title ;
	public GameObject m_btn_Quit ;
	public UIGrid m_btn_grid ;
	public UISprite m_obj_fade_out ;

	bool m_game_exit ; 
	UICamera m_main_uicamera ;
	UICamera m_npctalk_camera ;
	// Use this for initialization
	void Start () {
		Memory.Instance.OpenWindow[0]=true;

		// Because of the else-if, at most one camera is disabled and stored; the other field stays
		// null.
		if(GameObject.Find("NPC_Talk_Camera")){
			m_npctalk_camera = GameObject.Find("NPC_Talk_Camera").GetComponent<UICamera>() ;
			m_npctalk_camera.enabled = false ;
		}else if(GameObject.Find("UI_Camera")){
			m_main_uicamera = GameObject.Find("UI_Camera").GetComponent<UICamera>() ;
			m_main_uicamera.enabled = false ;			
		}


		if(!Memory.Instance.IAP_Banner){AdMobAndroid.hideBanner(false);}
		
		m_btn_grid.repositionNow = true;
		script_system_Sound.PlaySE_ID(3);
		iTween.ScaleTo(m_Panel,iTween.Hash("x",1,"y",1,"time",0.3f,"easeType","easeOutQuad"));
	}
	
	public void CloseWindow(){
		m_Panel.SetActive(false) ;
		if(m_npctalk_camera){
			m_npctalk_camera.enabled = true ;
		}
		if(m_main_uicamera){
			m_main_uicamera.enabled = true;
		}

		script_system_Sound.PlaySE_ID(0);
		AdMobAndroid.hideBanner(true);
		Memory.Instance.OpenWindow[0]=false;
		Destroy(this.gameObject);
	}
	public void Goto_Title(){
		script_system_Sound.PlaySE_ID(0);
		m_Panel.SetActive(false) ;
		UnityEngine.SceneManagement.SceneManager.LoadSceneAsync("Scene_Update");
	}

	public void Quit_Game(){
		script_system_Sound.PlaySE_ID(0);
		m_Panel.SetActive(false) ;
		m_game_exit = true ;
	}


	void OnApplicationQuit() {
		Debug.Log("OnApplicationQuit");
		script_obj_Menu_Top.SetPushTime();
	}
	
	// Update is called once per frame
	void Update () {
		if(m_game_exit){
			// With alpha starting at 0, the overlay reaches 1 after about one second of frames.
			m_obj_fade_out.alpha += Time.deltaTime;
			if(m_obj_fade_out.alpha >= 1 ){
				Application.Quit();
				// Clearing the flag stops Update from calling Quit again on later frames.
				m_game_exit = false ;
			}
		}else{
			// Escape closes the dialog only while no fade-out is running.
			if (Input.GetKeyDown (KeyCode.Escape) && Memory.Instance.OpenWindow[0]	&&
			    !Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2] ) {
				CloseWindow ();
			}
		}
	}


}
