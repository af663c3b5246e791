// The option window (script_obj_Option): its sliders and toggles reach their handlers with the value they take,
// the backup button shows its state sprite, and the admin buttons (level, star, AP, coin, class up and down).
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static readonly string[] s_option_admin = { "level_up", "level_dn", "star_up", "star_dn", "ap_up", "ap_dn", "coin_up", "coin_dn", "class_up", "class_dn" };

	static partial void Options(string a_name, GameObject a_win)
	{
		if (a_name != "Panel_Option") return;
		script_obj_Option option = a_win.GetComponent<script_obj_Option>();
		a_win.OnChange<UISlider>("m_btn_Sound", "OnChange_Sound");
		a_win.OnChange<UISlider>("m_btn_BGM", "OnChange_BGM");
		a_win.OnChange<UIToggle>("m_btn_Push", "OnClick_Push");
		a_win.OnChange<UIToggle>("m_btn_TouchFx", "OnClick_TouchFx");
		UnityEngine.Object.DestroyImmediate(option.m_btn_backup_sprite.gameObject);
		option.m_btn_backup_sprite = option.m_btn_backup.GetComponent<UISprite>();
		GameObject[] admin = new GameObject[s_option_admin.Length];
		for (int i = 0; i < admin.Length; i++)
		{
			admin[i] = a_win.transform.Find("m_obj_admin/" + s_option_admin[i]).gameObject;
			admin[i].AddComponent<UIButton>();
		}
		a_win.Set("m_obj_admin", admin);
	}
}
