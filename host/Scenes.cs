// The scenes and prefabs that Unity's editor held, as a compact table: named root objects, the game's scripts on them,
// the inspector values they need. Widget and GameObject fields left unset are filled by Builder.Fill.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Builder;

public static class Scenes
{
	public const string First = "Scene_Syderex";

	// The splash's build switches (inspector values of script_scene_Syderex).
	public static bool PassServerCheck = false;
	public static bool UpdateDB = true;
	public static bool GuestMode = false;
	public static bool TestMode = false;
	public static bool Cheat = false;

	public static void Build(string a_name)
	{
		switch (a_name)
		{
			case "Scene_Syderex": Syderex(); break;
			case "Scene_Update": Update(); break;
			case "Scene_Title": Title(); break;
			case "Scene_Regist": Regist(); break;
			case "Scene_Camp": Camp(); break;
			case "Scene_Field": Field(); break;
			default: throw new ArgumentException("no scene " + a_name);
		}
		Finish();
	}

	// Managers that live across scenes (DontDestroyOnLoad): made by the first scene that has them, once.
	static void Managers()
	{
		if (UnityEngine.Object.FindObjectOfType<script_system_Sound>() == null)
			Obj("SoundSystem", typeof(script_system_Sound)).Size("BGM_LIST", 4).Size("SE_LIST", 20);
		if (UnityEngine.Object.FindObjectOfType<LogManager>() == null)
			Obj("LogManager", typeof(LogManager));
		if (UnityEngine.Object.FindObjectOfType<IGAWManager>() == null)
			Obj("IGAWManager", typeof(IGAWManager));
	}

	static void Syderex()
	{
		Managers();
		Obj("Scene_Syderex", typeof(script_scene_Syderex))
			.Set("m_app_version", "1.0.0")
			.Set("m_check_patch_folder", "1.0.0")
			.Set("m_check_patch_version", "1.0.0")
			.Set("m_pass_server_check", PassServerCheck)
			.Set("m_guestmode", GuestMode)
			.Set("m_testmode", TestMode)
			.Set("m_update_db", UpdateDB)
			.Set("m_cheat", Cheat);
	}

	static void Update()
	{
		Managers();
		Common();
		Obj("Logo", typeof(script_scene_Logo), typeof(VersionChecker), typeof(AssetBundleLoader));
		if (UnityEngine.Object.FindObjectOfType<IAPManager>() == null)
			Obj("IAPManager", typeof(IAPManager));
	}

	static void Title()
	{
		Common();
		Obj("Scene_Title", typeof(script_scene_Title), typeof(ServerTime))
			.Set("m_init_GamePlayService", Prefab("GooglePlayManager", typeof(GooglePlayManager)));
		Obj("FirebaseManager", typeof(FirebaseManager));
		Obj("UI Root/Title_GameTitle").AddComponent<UISprite>().spriteName = "title";
		GameObject title = Obj("Scene_Title");
		foreach (string npc in new[] { "m_npc_banx", "m_npc_zen", "m_npc_jang", "m_npc_fung", "m_npc_barim", "m_npc_mang", "m_npc_bird", "m_npc_yankee", "m_image_Notice" })
			title.transform.Find(npc).gameObject.SetActive(false);
	}

	static void Regist()
	{
		Common();
		Obj("Scene_Regist", typeof(script_scene_Regist), typeof(ServerTime));
	}

	static void Camp()
	{
		Common();
		Obj("ServerTime", typeof(ServerTime));
		Obj("FirebaseManager", typeof(FirebaseManager));
		Obj("IGAWDAManager", typeof(IGAWDAManager));
		Obj("UI Root/Panel_Top", typeof(script_obj_Menu_Top)).Size("m_btn_AddCoast", 3);
		Obj("UI Root/Panel_MainCamp", typeof(script_obj_Menu_Camp))
			.Set("m_obj_UserAvata", Obj("UI Root/Panel_MainCamp/m_obj_UserAvata", typeof(script_player_avata_UI)));
		Obj("UI Root/Panel_CampNpc", typeof(script_obj_NpcMenu));
		Obj("UI Root/Panel_CampMenu");
		Obj("UI Root/Panel_Dorong");
		Obj("UI Root/Panel_DailyEvent", typeof(script_obj_DailyEvent));
		Obj("Player_Avata", typeof(script_player_avata));
		Obj("Scene_Camp", typeof(script_scene_Camp))
			.Set("m_obj_Menu_Camp", Obj("UI Root/Panel_MainCamp").GetComponent<script_obj_Menu_Camp>());
	}

	static void Field()
	{
		Common();
		Obj("ServerTime", typeof(ServerTime));
		Obj("Scene_Field", typeof(script_scene_field));
	}

	// What every scene with windows has: the UI root and cameras, the window factory with its prefabs.
	static void Common()
	{
		Obj("UI Root");
		Obj("UI_Camera");
		Obj("NPC_Talk_Camera");
		Obj("SceneControl", typeof(SceneControl))
			.Set("m_script_Levelup", Obj("FX_LevelUp", typeof(script_fx_levelup)).GetComponent<script_fx_levelup>())
			.Set("m_obj_RegistPlayer", Prefab("Panel_Regist_Player", typeof(script_obj_RegistPlayer)))
			.Set("m_obj_NotificateWindow", Prefab("Panel_Notificate", typeof(script_obj_WindowNotificate)))
			.Set("m_obj_AlertWindow", Prefab("Panel_Alert", typeof(script_obj_WindowAlert)))
			.Set("m_obj_ConfrimWindow", Prefab("Panel_Confirm", typeof(script_obj_WindowConfrim)))
			.Set("m_obj_CongratulationWindow", Prefab("Panel_Congratulation", typeof(script_obj_WindowAlert)))
			.Set("m_obj_ItemInfoWindow", Prefab("Panel_ItemInfo", typeof(script_obj_ItemInfo)))
			.Set("m_obj_StoreWindow", Prefab("Panel_Store", typeof(script_obj_Store)))
			.Set("m_obj_ClassUpWindow", Prefab("Panel_Class_Up", typeof(script_obj_ClassUp)))
			.Set("m_obj_LatterList", Prefab("Panel_Latter_List", typeof(script_obj_LatterList)))
			.Set("m_obj_EquipWindow", Prefab("Panel_Equipment", typeof(script_obj_Equipment)))
			.Set("m_obj_InvenWindow", Prefab("Panel_Inven", typeof(script_obj_Inven)))
			.Set("m_obj_CookWindow", Prefab("Panel_Cook", typeof(script_obj_cook)))
			.Set("m_obj_Hair", Prefab("Panel_Shop_Hair", typeof(script_obj_ShopMart_Avata)))
			.Set("m_obj_Mart", Prefab("Panel_Shop_Mart", typeof(script_obj_ShopMart_Item)))
			.Set("m_obj_FieldList", Prefab("Panel_FieldList", typeof(script_obj_field_list)))
			.Set("m_obj_FieldResult", Prefab("Panel_FieldResult", typeof(script_obj_field_Result)))
			.Set("m_obj_CookResult", Prefab("Panel_CookResult", typeof(script_obj_cook_result)))
			.Set("m_obj_CookUpgrade", Prefab("Panel_Cook_Upgrade", typeof(script_obj_tool_upgrade_info)))
			.Set("m_obj_Option", Prefab("Panel_Option", typeof(script_obj_Option)))
			.Set("m_obj_Record", Prefab("Panel_Record", typeof(script_obj_Record)))
			.Set("m_obj_History", Prefab("Panel_History", typeof(script_obj_History)))
			.Set("m_obj_Menu", Prefab("Panel_Menu", typeof(script_panel_Menu)))
			.Set("m_obj_Mail", Prefab("Panel_Mail", typeof(script_obj_Mail)))
			.Set("m_obj_Tuto", Prefab("Panel_Tuto", typeof(script_obj_tutorial)))
			.Set("m_obj_Dorong", Prefab("Panel_Dorong_Ads", typeof(script_obj_Dorong)))
			.Set("m_obj_Dogam", Prefab("Panel_CollectionBook", typeof(script_obj_collectionbook)))
			.Set("m_obj_NpcTalkWindow", Prefab("Panel_NPC_Talk", typeof(script_npc_talk)))
			.Set("m_obj_Staff", Prefab("Panel_Staff", typeof(script_staff)))
			.Set("m_obj_Review", Prefab("Panel_Review", typeof(script_obj_review)))
			.Set("m_obj_SnsShare", Prefab("Panel_SNS", typeof(script_obj_SNS)))
			.Set("m_obj_Connect", Prefab("Panel_Connecting", typeof(script_obj_Connecting)))
			.Set("m_obj_Quit", Prefab("Panel_Exit", typeof(script_obj_Exit)));
	}
}
