/*
 * Runs one field stage. Awake resets per-scene Memory values, and Start loads the "db_field" row
 * for Memory.Instance.User_Now_Map, sets both backdrop sprites and calls FieldStart. FieldStart
 * spawns the monsters, animates the map name in and out and walks the player in; when the walk
 * ends, the camera is parented to the player, the player starts advancing and the chosen speed
 * applies. CreateBoss, CreateItemBox, the damage label methods and Field_Result are public entry
 * points, and Field_Result pays out items, coins and stars, unlocks follow-up maps on a win and
 * saves.
 */
using UnityEngine;
using OwlCodeExtensions;
using System.Collections.Generic;

public class script_scene_field : MonoBehaviour {
	#region Value - game object

	public script_obj_Menu_Camp m_panel_Menu_Camp;
	public script_player_avata m_obj_Player;
	public script_player_field m_obj_PlayerInfo;
	public script_obj_field_msgbox m_obj_MsgBox;
	public GameObject m_obj_MapName;
	public UILabel m_lbl_MapName;
	public GameObject m_obj_Monster;
	public GameObject m_obj_Boss;
	public GameObject[] m_obj_Box = new GameObject[2];
	public GameObject m_Camera;
	public tk2dTiledSprite m_obj_background;
	public tk2dTiledSprite m_obj_foreground;
	public script_fx_dmg[] m_lbl_player_dmg = new script_fx_dmg[3];
	public script_fx_dmg[] m_lbl_monster_dmg = new script_fx_dmg[3];
	
	public GameObject m_obj_Group_GameSpeed;
	public GameObject m_btn_speed_toggle_1;
	public GameObject m_btn_speed_toggle_2;
	#endregion
	
	#region Value - system internal

	/// <summary>
	/// Shared ground height for spawned monsters, the boss and boxes.
	/// </summary>
	float gen_pos_y = -90f;
	int dmg_index_player;
	int dmg_index_monster;
	/// <summary>
	/// Ensures the boss spawns at most once per scene; create_box does the same for each box.
	/// </summary>
	bool create_boss;
	int dmg_index;
	bool m_field_start;
	
	/// <summary>
	/// Coins and stars collected during the run; they are added to the user only in Field_Result.
	/// </summary>
	public int m_Field_Get_Coin;
	public int m_Field_Get_Star;
	Dictionary<string, string> m_Field_DB = new Dictionary<string, string>();
	/// <summary>
	/// Picked-up items; each row needs "type" and "id" and may carry "box1" or "box2" set to "1".
	/// </summary>
	public List<Dictionary<string, string>> m_Field_Get_Item = new List<Dictionary<string, string>>();
	bool[] create_box = new bool[2];
	#endregion
	#region Cycle of UT

	void Awake() {
		Memory.Instance.NowScene = 2;
		
		if(Memory.Instance.IAP_Banner == false) {
			AdMobAndroid.hideBanner(false);
		}
		
		InmobiManager.LoadInmobiInterstitialAds();
		
		Memory.Instance.Show_story = string.Empty;
		
		// Both speeds stay 0 until SetGameSpeed runs after the entry walk.
		Memory.Instance.Field_Monster_speed = 0f;
		Memory.Instance.Field_Player_speed = 0f;
	}//Awake
	
	void Start () {
		m_panel_Menu_Camp.ViewCampMenu_Info();
		script_obj_Menu_Top.OnOff_AddCoast_Buttons(false);
		
		script_system_Sound.SetVolume(Memory.Instance.MainBGM_Chanel, 0.001f, 1f);
		script_system_Sound.PlayBGM_Sub(1); //bgm - field_main
		
		// Takes the first matching row; a map id with no row makes this throw.
		m_Field_DB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_field", "id", Memory.Instance.User_Now_Map)[0];
		m_obj_PlayerInfo.m_stage_monster_count = m_Field_DB["mon_count"].ToInt();
		
		script_obj_Menu_Top.ViewMenuTop_Info();
		
		m_obj_background.SetSprite(m_Field_DB["bg_img"]);
		m_obj_foreground.SetSprite(m_Field_DB["field_img"]);
		FieldStart();
	}//Start
	
	public void FieldStart() {
		// Prevents a second call from spawning another set of monsters.
		if(m_field_start) return;
		CreateMonster();
		ShowMapName();
		PlayerMoveStartPosition();
		m_field_start = true;
	}//fieldStart
	
	public void OnClick_GameSpeed(string a_str) {
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.Field_Game_Speed = a_str;
		SetGameSpeed();
	}//OnClick_GameSpeed
	
	void SetGameSpeed() {
		// Any other value leaves the speeds and toggles unchanged.
		switch(Memory.Instance.Field_Game_Speed) {
		case "Speed_1": 
			m_btn_speed_toggle_1.SetActive(true);
			m_btn_speed_toggle_2.SetActive(false);
			
			Memory.Instance.Field_Monster_speed = -200f;
			Memory.Instance.Field_Player_speed = 160f;
			
			break;
		case "Speed_2":
			m_btn_speed_toggle_1.SetActive(false);
			m_btn_speed_toggle_2.SetActive(true);
			
			// Speed_2 doubles both speeds of Speed_1.
			Memory.Instance.Field_Monster_speed = -400f;
			Memory.Instance.Field_Player_speed = 320f;
			
			break;
		}
	}//SetGameSpeed
	
	void CreateMonster() {
		int gen_dis = 300;
		int span = 300;
		int range = 0;
		int j = 0;
		int k = 0;
		
		for(int i=0; i<m_Field_DB["mon_count"].ToInt(); i++) {
			j = i+1;
			k = i*2;
			// With range 0, Random.Range(a, a) returns a, so the monsters sit at x = 600, 900,
			// 1200… and z = 70, 68, 66…, each later monster with a smaller z.
			Instantiate(m_obj_Monster, new Vector3(Random.Range(j*span+gen_dis, j*span+gen_dis+range), gen_pos_y, 70-k), Quaternion.identity);
		}
	}//CreateMonster
	
	public bool CreateBoss() {
		if(create_boss) return false;
		
		// "-" means no boss; otherwise it spawns 700 units ahead of the player and counts toward
		// m_stage_monster_count.
		if(m_Field_DB["boss"] != "-") {
			script_system_Sound.PlaySE_ID(8); //battle - boss appear
			Vector3 pos = m_obj_PlayerInfo.transform.position;
			
			Instantiate(m_obj_Boss, new Vector3(pos.x+700f, gen_pos_y, 70), Quaternion.identity);
			m_obj_PlayerInfo.m_stage_monster_count++;
			create_boss = true;
			
			return true;
		}
		
		return false;
	}//CreateBoss
	
	public bool CreateItemBox(int a_box_no) {
		// Box numbers 1 and 2 map to indices 0 and 1; any other number throws
		// IndexOutOfRangeException.
		int l_i = a_box_no-1;
		if(create_box[l_i]) return false;
		
		if(m_Field_DB[string.Format("box{0}", a_box_no)] != "-") {
			// A box already recorded as opened by Set_FieldBox is not spawned again.
			if(MainSystem.Check_FieldBox(m_Field_DB["id"], a_box_no)) return false; 
		
			Vector3 pos = m_obj_PlayerInfo.transform.position;
			Instantiate(m_obj_Box[l_i], new Vector3(pos.x+700f, gen_pos_y, 70), Quaternion.identity);
			m_obj_PlayerInfo.m_stage_monster_count++;
			create_box[l_i] = true;
		
			return true;
		}
		
		return false;
	}//CreateItemBox
	
	void ShowMapName() {
		m_lbl_MapName.text = m_Field_DB["name"];
		iTween.ScaleTo(m_obj_MapName, iTween.Hash("x", 1, "time", .3, "easeType", 
			"easeInOutQuad", "oncompletetarget", gameObject, "oncomplete", "OnComplete_ShowMapName"));
	}//ShowMapName
	
	void OnComplete_ShowMapName() {
		// Holds the name for 2 seconds, then shrinks x to 0, and the completion callback destroys
		// the banner.
		iTween.ScaleTo(m_obj_MapName, iTween.Hash("delay", 2, "x", 0, "time", .3, "easeType", 
			"easeInOutQuad", "oncompletetarget", gameObject, "oncomplete", "OnComplete_DestroyMapName"));
	}
	
	void OnComplete_DestroyMapName() {
		Destroy(m_obj_MapName);
	}//OnComplete_DestroyMapName
	void PlayerMoveStartPosition() {
		m_obj_Player.PlayerDirection(true); //player render - direction right
		m_obj_Player.PlayerMove(true);
		iTween.MoveTo(m_obj_Player.gameObject, iTween.Hash("x", -170, "easeType", "spring", "time", 3, 
			"oncompletetarget", gameObject, "oncomplete", "OnComplete_PlayerMove"));
	}//PlayerMoveStartPosition
	
	void OnComplete_PlayerMove() {
		// From here the camera follows the player.
		m_Camera.transform.parent = m_obj_Player.transform;
		m_obj_PlayerInfo.OnPlayerInfo(true);
		m_obj_PlayerInfo.PlayerGoForward();
		SetGameSpeed();
		
		iTween.MoveTo(m_obj_Group_GameSpeed, iTween.Hash("y", 0, "easeType", 
			"easeInOutQuad", "time", .3, "isLocal", true));
		
		SceneControl.LabelFont_Resize(m_obj_Group_GameSpeed.transform.GetChild(0).GetComponentInChildren<UILabel>(), 20);
		SceneControl.LabelFont_Resize(m_obj_Group_GameSpeed.transform.GetChild(1).GetComponentInChildren<UILabel>(), 20);
	}//OnComplete_PlayerMove
	
	public void Field_Result(int a_type) { //0-player dead, 1-player win
		string l_msg = null;
		
		// Names are joined with commas and the trailing comma is cut, e.g. "A,B," becomes "A,B".
		if(m_Field_Get_Item.Count > 0) {
			string l_name = null;
			
			for(int i=0; i<m_Field_Get_Item.Count; i++) {
				l_name += string.Format("{0},", MainSystem.Load_ItemDB(m_Field_Get_Item[i]["type"], 
					m_Field_Get_Item[i]["id"])["name"]);
				
				MainSystem.Get_Item(m_Field_Get_Item[i]["type"], m_Field_Get_Item[i]["id"], 1, true, true, false);
				
				if(m_Field_Get_Item[i]["type"] == "latter") { // 텍스트 아이템
					Memory.Instance.Show_story = MainSystem.Load_ItemDB("gita", m_Field_Get_Item[i]["id"])["skill"];
					if(m_Field_Get_Item[i]["id"] == "605") {
						MainSystem.Get_Item("latter", "703", 1, true, false, true);
					}
				}
				
				//상자 열람 체크
				for(int i_box = 1 ; i_box <= 2 ; i_box++) {
					if(m_Field_Get_Item[i].ContainsKey( string.Format("box{0}", i_box) )) {
						if(m_Field_Get_Item[i][ string.Format("box{0}", i_box) ] == "1") {
							MainSystem.Set_FieldBox(m_Field_DB["id"], i_box);				// Memory에 상자 열람여부 기억
						}
					}
				}
			}//for i
			
			l_name = l_name.Substring(0, l_name.Length-1);
			l_msg += l_name;
		}
		
		//맵 클리어 체크
		if(a_type == 1) {
			// On a win, grants the field items for unlock targets not yet owned; these open those
			// maps in the field list.
			int l_count = 0;
			if( m_Field_DB["map_open_1"] != "-" && MainSystem.Load_InvenItem_Count("field", m_Field_DB["map_open_1"]) <= 0 ) {
				MainSystem.Get_Item("field", m_Field_DB["map_open_1"], 1, true, true, false);
				
				l_count++;
			}
			
			if( m_Field_DB["map_open_2"] != "-" && MainSystem.Load_InvenItem_Count("field", m_Field_DB["map_open_2"]) <= 0 ) {
				MainSystem.Get_Item("field", m_Field_DB["map_open_2"], 1, true, true, false);
				
				l_count++;
			}
		}
		
		// Strips literal "{0}" placeholders from the item name text.
		if(l_msg != null && l_msg.Contains("{0}")) {
			l_msg = l_msg.Replace("{0}", string.Empty);
		}
						
		if(a_type == 0) {
			Memory.Instance.Record_Battle_Kill_player++;
			PlayGameServices.incrementAchievement ("YOUR_ACHIEVEMENT_ID_I_CRIED_YESTERDAY", 1);
		} else {
			PlayGameServices.incrementAchievement ("YOUR_ACHIEVEMENT_ID_TOFFEE_WON", 1);
		}
		Memory.Instance.Record_Field_Get_Item += m_Field_Get_Item.Count;
		
		PlayGameServices.incrementAchievement ("YOUR_ACHIEVEMENT_ID_CAMPERS_KEEPSAKE", m_Field_Get_Item.Count);
		PlayGameServices.incrementAchievement ("YOUR_ACHIEVEMENT_ID_NOT_A_SCAVENGER", m_Field_Get_Item.Count);
			
		MainSystem.SaveRecord(null);
		MainSystem.Save_FieldBox();
		// The result is shown before coins and stars are added; user data and inventory are saved
		// afterwards.
		SceneControl.ShowFieldResult(a_type, m_Field_DB["name"], m_Field_Get_Coin.ToString(), l_msg);
		Memory.Instance.User_Money += m_Field_Get_Coin;
		Memory.Instance.User_Star += m_Field_Get_Star;
		MainSystem.Save_UserDataToLocal();
		MainSystem.Save_UserInvenToLocal();
	}//Field_Result
	
	public void ShowFieldMsgBox(string a_str) {
		m_obj_MsgBox.ShowMsg(Myevan.Korean.ReplaceJosa(a_str));
	}//ShowFieldMsgBox
	
	public void ShowPlayerDMG(string a_dmg) {
		// Cycles through the three labels 0, 1, 2, 0…; player and monster damage share this one
		// index.
		if(dmg_index > 2) dmg_index = 0;
		m_lbl_player_dmg[dmg_index].ShowPlayerDMG(a_dmg);
		dmg_index++;
	}//ShowPlayerDMG
	
	public void ShowMonsterDMG(string a_dmg) {
		if(dmg_index > 2) dmg_index = 0;
		m_lbl_monster_dmg[dmg_index].ShowMonsterDMG(a_dmg);
		dmg_index++;
	}//ShowMonsterDMG
	#endregion
}
