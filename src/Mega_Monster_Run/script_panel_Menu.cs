/*
 * Opens the camp menu window under the UI root, hides the coupon button when the settings table
 * says "0", and passes each button's name to the camp panel.
 */
using UnityEngine;
using OwlCodeExtensions;
using IgaworksUnityAOS;

public class script_panel_Menu : MonoBehaviour {

	private script_obj_Menu_Camp m_camp_panel;
	
	public GameObject m_btn_coupon;
	public UIGrid m_menu_grid;
	void Start () {
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2(0,0);
		transform.localScale = new Vector3(1,1,1);
		
		script_system_Sound.PlaySE_ID(3);
		
		m_camp_panel = FindObjectOfType<script_obj_Menu_Camp>();
		if (MainSystem.Load_SettingDB("setting_menu_coupon") == "0") {
			m_btn_coupon.SetActive( false );
		}
		// Repositions the grid so the remaining buttons close the gap left by a hidden coupon
		// button.
		m_menu_grid.repositionNow = true;
	}
	
	public void CloseWindow() {
		script_system_Sound.PlaySE_ID(0);
		Destroy(this.gameObject);
	}
	
	public void OnClick_Btn(string a_name) {
		// Uses the camp panel found in Start.
		m_camp_panel.OnClick_CampMenu(a_name);
	}
}
