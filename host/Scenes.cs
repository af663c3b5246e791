// The scenes and prefabs that Unity's editor held, as a compact table: named root objects, the game's scripts on them,
// the inspector values they need. Widget and GameObject fields left unset are filled by Builder.Fill.
using System;
using System.Collections.Generic;
using UnityEngine;
using static Builder;

public static partial class Scenes
{
	/// <summary>
	/// Player.Start builds this scene first.
	/// </summary>
	public const string First = "Scene_Syderex";

	// The splash's build switches (inspector values of script_scene_Syderex).
	public static bool PassServerCheck = false;
	/// <summary>
	/// Syderex copies these values into script_scene_Syderex's fields. Program can set TestMode
	/// before Player.Start runs.
	/// </summary>
	public static bool UpdateDB = true;
	public static bool GuestMode = false;
	public static bool TestMode = false;
	public static bool Cheat = false;

	/// <summary>
	/// An unknown scene name throws before anything else is built.
	/// </summary>
	public static void Build(string a_name)
	{
		switch (a_name)
		{
			case "Scene_Syderex": Syderex(); break;
			case "Scene_Update": Update(); break;
			case "Scene_Title": Title(); break;
			case "Scene_Regist": Regist(); break;
			case "Scene_Camp": CampScene(); break;
			case "Scene_Field": FieldScene(); break;
			default: throw new ArgumentException("no scene " + a_name);
		}
		// The area functions run with a null window after the scene objects exist, so cases such
		// as Talk's "Scene_Camp" can find them with Obj.
		Areas(a_name, null);
		Finish();
	}

	// A window prefab, laid out once by the area it belongs to.
	static GameObject Win(string a_name, Type a_script)
	{
		// Made is checked before Prefab makes the window, so its area layout runs only the first
		// time. Later calls get the same laid-out window until Player.Start forgets the prefabs.
		bool isNew = !Made(a_name);
		GameObject win = Prefab(a_name, a_script);
		if (isNew) Areas(a_name, win);
		return win;
	}

	// Each area lays out its own windows and scene objects in its file under host/Areas/: called with a window's
	// prefab when it is made, and with a_win null when a scene is built.
	static void Areas(string a_name, GameObject a_win)
	{
		// Each area is called with every name and keeps only its own through its guard. A partial
		// method with no implementing part makes its call do nothing.
		Start(a_name, a_win);
		Camp(a_name, a_win);
		Talk(a_name, a_win);
		Cook(a_name, a_win);
		Items(a_name, a_win);
		Store(a_name, a_win);
		Npcs(a_name, a_win);
		Letters(a_name, a_win);
		Options(a_name, a_win);
		Field(a_name, a_win);
	}
	static partial void Start(string a_name, GameObject a_win);
	static partial void Camp(string a_name, GameObject a_win);
	static partial void Talk(string a_name, GameObject a_win);
	static partial void Cook(string a_name, GameObject a_win);
	static partial void Items(string a_name, GameObject a_win);
	static partial void Store(string a_name, GameObject a_win);
	static partial void Npcs(string a_name, GameObject a_win);
	static partial void Letters(string a_name, GameObject a_win);
	static partial void Options(string a_name, GameObject a_win);
	static partial void Field(string a_name, GameObject a_win);

	// Managers that live across scenes (DontDestroyOnLoad): made by the first scene that has them, once.
	static void Managers()
	{
		// Each manager is looked up by type, so a later scene does not make a second one.
		if (UnityEngine.Object.FindObjectOfType<script_system_Sound>() == null)
			Obj("SoundSystem", typeof(script_system_Sound)).Size("BGM_LIST", 4).Size("SE_LIST", 20);
		if (UnityEngine.Object.FindObjectOfType<LogManager>() == null)
			Obj("LogManager", typeof(LogManager));
		if (UnityEngine.Object.FindObjectOfType<IGAWManager>() == null)
			Obj("IGAWManager", typeof(IGAWManager), typeof(PushManager));
	}

	static void Syderex()
	{
		Managers();
		// Fixed version strings, with the build switches as they stand when the scene is built.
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
		// The Logo object carries three scripts.
		Obj("Logo", typeof(script_scene_Logo), typeof(VersionChecker), typeof(AssetBundleLoader));
		// Like the managers, IAPManager is made only while none exists.
		if (UnityEngine.Object.FindObjectOfType<IAPManager>() == null)
			Obj("IAPManager", typeof(IAPManager));
	}

	static void Title()
	{
		Common();
		// GooglePlayManager is built as a prefab and stored in m_init_GamePlayService.
		Obj("Scene_Title", typeof(script_scene_Title), typeof(ServerTime))
			.Set("m_init_GamePlayService", Prefab("GooglePlayManager", typeof(GooglePlayManager)));
		Obj("FirebaseManager", typeof(FirebaseManager));
		Obj("UI Root/Title_GameTitle").AddComponent<UISprite>().spriteName = "title";
		// The three notice widgets get their components and are stored in Scene_Title's script
		// fields.
		GameObject title = Obj("Scene_Title")
			.Set("m_image_tex", Obj("Scene_Title/m_image_Notice/m_image_tex").AddComponent<UITexture>())
			.Set("m_image_link", Obj("Scene_Title/m_image_Notice/m_image_link").AddComponent<UIButton>().gameObject)
			.Set("m_image_link_text", Obj("Scene_Title/m_image_Notice/m_image_link/m_image_link_text").AddComponent<UILabel>());
		// The eight NPC objects and the notice image start hidden.
		foreach (string npc in new[] { "m_npc_banx", "m_npc_zen", "m_npc_jang", "m_npc_fung", "m_npc_barim", "m_npc_mang", "m_npc_bird", "m_npc_yankee", "m_image_Notice" })
			title.transform.Find(npc).gameObject.SetActive(false);
	}

	static void Regist()
	{
		Common();
		Obj("Scene_Regist", typeof(script_scene_Regist), typeof(ServerTime));
	}

	static void CampScene()
	{
		Common();
		// Here ServerTime is its own object, while Title and Regist put it on their scene object.
		Obj("ServerTime", typeof(ServerTime));
		Obj("FirebaseManager", typeof(FirebaseManager));
		Obj("IGAWDAManager", typeof(IGAWDAManager));
		// The m_btn_AddCoast array is sized to 3, as Talk sizes its arrays before filling them by
		// index.
		Obj("UI Root/Panel_Top", typeof(script_obj_Menu_Top)).Size("m_btn_AddCoast", 3);
		// The avatar script is read back from the object just made and stored in the camp menu.
		Obj("UI Root/Panel_MainCamp", typeof(script_obj_Menu_Camp))
			.Set("m_obj_UserAvata", Obj("UI Root/Panel_MainCamp/m_obj_UserAvata", typeof(script_player_avata_UI)).GetComponent<script_player_avata_UI>());
		Obj("UI Root/Panel_CampNpc", typeof(script_obj_NpcMenu));
		Obj("UI Root/Panel_CampMenu");
		Obj("UI Root/Panel_Dorong");
		Obj("UI Root/Panel_DailyEvent", typeof(script_obj_DailyEvent));
		Obj("Player_Avata", typeof(script_player_avata));
		// Panel_MainCamp was made above, so its menu script can be stored in Scene_Camp.
		Obj("Scene_Camp", typeof(script_scene_Camp))
			.Set("m_obj_Menu_Camp", Obj("UI Root/Panel_MainCamp").GetComponent<script_obj_Menu_Camp>());
	}

	static void FieldScene()
	{
		Common();
		Obj("ServerTime", typeof(ServerTime));
		Obj("Scene_Field", typeof(script_scene_field));
	}

	// What every scene with windows has: the UI root and cameras, the window factory with its prefabs.
	static void Common()
	{
		// The close button of FX_LevelUp starts hidden before SceneControl takes the level-up
		// script.
		Obj("FX_LevelUp/m_btn_close").SetActive(false);
		Obj("TouchFX", typeof(script_obj_touch_fx));
		Obj("UI Root");
		Obj("UI_Camera");
		Obj("NPC_Talk_Camera");
		// SceneControl holds every window. Each Win call lays out its prefab the first time, so
		// the area functions run once per window name. Panel_Congratulation uses the same alert
		// script as Panel_Alert.
		Obj("SceneControl", typeof(SceneControl))
			.Set("m_script_Levelup", Obj("FX_LevelUp", typeof(script_fx_levelup)).GetComponent<script_fx_levelup>())
			.Set("m_obj_RegistPlayer", Win("Panel_Regist_Player", typeof(script_obj_RegistPlayer)))
			.Set("m_obj_NotificateWindow", Win("Panel_Notificate", typeof(script_obj_WindowNotificate)))
			.Set("m_obj_AlertWindow", Win("Panel_Alert", typeof(script_obj_WindowAlert)))
			.Set("m_obj_ConfrimWindow", Win("Panel_Confirm", typeof(script_obj_WindowConfrim)))
			.Set("m_obj_CongratulationWindow", Win("Panel_Congratulation", typeof(script_obj_WindowAlert)))
			.Set("m_obj_ItemInfoWindow", Win("Panel_ItemInfo", typeof(script_obj_ItemInfo)))
			.Set("m_obj_StoreWindow", Win("Panel_Store", typeof(script_obj_Store)))
			.Set("m_obj_ClassUpWindow", Win("Panel_Class_Up", typeof(script_obj_ClassUp)))
			.Set("m_obj_LatterList", Win("Panel_Latter_List", typeof(script_obj_LatterList)))
			.Set("m_obj_EquipWindow", Win("Panel_Equipment", typeof(script_obj_Equipment)))
			.Set("m_obj_InvenWindow", Win("Panel_Inven", typeof(script_obj_Inven)))
			.Set("m_obj_CookWindow", Win("Panel_Cook", typeof(script_obj_cook)))
			.Set("m_obj_Hair", Win("Panel_Shop_Hair", typeof(script_obj_ShopMart_Avata)))
			.Set("m_obj_Mart", Win("Panel_Shop_Mart", typeof(script_obj_ShopMart_Item)))
			.Set("m_obj_FieldList", Win("Panel_FieldList", typeof(script_obj_field_list)))
			.Set("m_obj_FieldResult", Win("Panel_FieldResult", typeof(script_obj_field_Result)))
			.Set("m_obj_CookResult", Win("Panel_CookResult", typeof(script_obj_cook_result)))
			.Set("m_obj_CookUpgrade", Win("Panel_Cook_Upgrade", typeof(script_obj_tool_upgrade_info)))
			.Set("m_obj_Option", Win("Panel_Option", typeof(script_obj_Option)))
			.Set("m_obj_Record", Win("Panel_Record", typeof(script_obj_Record)))
			.Set("m_obj_History", Win("Panel_History", typeof(script_obj_History)))
			.Set("m_obj_Menu", Win("Panel_Menu", typeof(script_panel_Menu)))
			.Set("m_obj_Mail", Win("Panel_Mail", typeof(script_obj_Mail)))
			.Set("m_obj_Tuto", Win("Panel_Tuto", typeof(script_obj_tutorial)))
			.Set("m_obj_Dorong", Win("Panel_Dorong_Ads", typeof(script_obj_Dorong)))
			.Set("m_obj_Dogam", Win("Panel_CollectionBook", typeof(script_obj_collectionbook)))
			.Set("m_obj_NpcTalkWindow", Win("Panel_NPC_Talk", typeof(script_npc_talk)))
			.Set("m_obj_Staff", Win("Panel_Staff", typeof(script_staff)))
			.Set("m_obj_Review", Win("Panel_Review", typeof(script_obj_review)))
			.Set("m_obj_SnsShare", Win("Panel_SNS", typeof(script_obj_SNS)))
			.Set("m_obj_Connect", Win("Panel_Connecting", typeof(script_obj_Connecting)))
			.Set("m_obj_Quit", Win("Panel_Exit", typeof(script_obj_Exit)));
	}
}
