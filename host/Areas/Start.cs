// The registration window: the avatar list to scroll through (84 apart, as the window reads its offset) and the name input.
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	static partial void Start(string a_name, GameObject a_win)
	{
		if (a_name != "Panel_Regist_Player") return;
		GameObject grid = a_win.transform.Find("m_scroll_view/m_list_grid").gameObject;
		grid.AddComponent<UIGrid>().cellWidth = 84f;
		a_win.Set("m_list_grid", grid);
		for (int i = 0; i < 3; i++)
			grid.transform.Find("avata_" + i + "/UISprite_Face").gameObject.AddComponent<UISprite>();
		a_win.OnChange<UIInput>("m_Panel/m_input_name", "OnChanged_PlayerName");
		a_win.transform.Find("m_Panel/m_btn_RegistConfirm").gameObject.AddComponent<UIButton>();
	}
}
