/*
 * Runs an ordinary field monster. Start picks a monster id for the current map by weight, loads
 * its row, fills stats and the HP display, and starts it walking. Update moves it and calls
 * TriggerPlayer when it passes the player's x. That single exchange either kills it, giving a
 * death animation, coins, a possible drop and a collection entry, or sends it running off,
 * destroying the object once the run ends. Damage to the monster is the boss formula plus a random
 * spread of up to 20%, and hits on the player never double.
 */
using UnityEngine;
using System.Collections.Generic;

using OwlCodeExtensions;

using OwlDataAssetComponent;

public class script_obj_monster : MonoBehaviour {
    public tk2dSprite			m_monster_sprite;
    public GameObject			m_monster_info;
    public tk2dTextMesh			m_monster_name;
    public tk2dTextMesh			m_monster_lbl_hp;
    public tk2dClippedSprite    m_monster_hp;
    public PlayMakerFSM         m_lbl_damage;
    public tk2dSprite           m_monster_die_sprite;
	
	private string				m_set_monster_id;
	
	private int					Monster_Lv;
	private int					Monster_MHP;
	private int					Monster_HP;
	private int					Monster_ATK;
	private int					Monster_DEF;
	
	private bool 				m_move_state;
    private bool                m_battle;

    private script_scene_field  _scene_field;
    /// <summary>
    /// Y starts at zero to hide the death sprite; OnUpdate_Yoorei grows it to 1.
    /// </summary>
    private Vector3             m_monster_die_scale = new Vector3(1f, 0f, 1f);

    private Dictionary<string, string> get_Mon_DB = new Dictionary<string, string>();
    private string[] Monster_Drop = new string[3];

	void Start() {
		m_monster_die_sprite.scale = m_monster_die_scale;
		_scene_field = GameObject.Find("Scene_Field").GetComponent<script_scene_field>();
		
        // Bob speed is an integer from 30 to 49, since the int Random.Range excludes its upper
        // bound.
        iTween.MoveBy(m_monster_sprite.gameObject, iTween.Hash("y", 4, "speed", Random.Range(30, 50), "easeType", "linear",  "loopType", "pingPong"));
		
		m_set_monster_id = GetMonsterID();
		get_Mon_DB = OwlDataAssetManager.Instance.FindData("db_monster", "id", m_set_monster_id)[0];
		
		Monster_Lv		= get_Mon_DB["lv"].ToInt();
		Monster_MHP		= get_Mon_DB["hp"].ToInt();
		Monster_HP		= get_Mon_DB["hp"].ToInt();
		Monster_ATK		= get_Mon_DB["atk"].ToInt();
		Monster_DEF		= get_Mon_DB["def"].ToInt();
		
		m_monster_sprite.SetSprite(get_Mon_DB["img"]);
		m_monster_name.text = get_Mon_DB["name"];
		m_monster_lbl_hp.text = string.Format("{0}/{1}", Monster_HP, Monster_MHP);
		
		m_monster_hp.ClipRect = new Rect(0f, 0f, (float)Monster_HP / (float)Monster_MHP, 1f);
		
		m_move_state = true;
	}

    /// <summary>
    /// Counts the mon_1 to mon_3 slots not set to "-" and sizes both arrays to that count. It then
    /// stores filled slot i at index i-1 with its mon_i_prob weight. ProbCalc2 returns one of the
    /// ids by those weights.
    /// </summary>
    string GetMonsterID() {
        Dictionary<string, string> GetList = OwlDataAssetManager.Instance.FindData("db_field", "id", Memory.Instance.User_Now_Map)[0];

        int count = 0;

        for(int i = 1; i <= 3; i++) {
            if(GetList["mon_" + i] != "-") {
                count++;
            }
        }

        string[] monster_ids = new string[count];
        int[] monster_probs = new int[count];

        for(int i = 0; i < 3; i++) {
            string mon_id = GetList["mon_" + (i + 1)];
            string mon_prob = GetList["mon_" + (i + 1) + "_prob"];

            if(mon_id != "-") {
                monster_ids[i] = mon_id;
                monster_probs[i] = mon_prob.ToInt();
            }
        }

        ProbCalc2    pbcl = new ProbCalc2(monster_ids, monster_probs);

        return pbcl.GetNext().ToString();
    }

    /// <summary>
    /// Same drop selection as the boss: entries split on '=' into type, id and weight, and the slot
    /// number ProbCalc2 returns picks the "drop" entry.
    /// </summary>
    string[] GetDropItemID() {
        int count = 0;

        for(int i = 1; i <= 10; i++) {
            if(get_Mon_DB["drop" + i] != "-") {
                count++;
            }
        }
        
        string[] drop_slots = new string[count];
        int[]    odds  = new int[count];

        for(int i = 1; i <= count; i++) {
            string[] item_data = get_Mon_DB["drop" + i].Split('=');
            drop_slots[i - 1] = i.ToString();
            odds[i - 1] = item_data[2].ToInt();
        }

        ProbCalc2    pbcl = new ProbCalc2(drop_slots, odds);

        return get_Mon_DB["drop" + pbcl.GetNext()].Split('=');
    }

    // 플레이어가 사냥터에서 전투 들어갔을 때 (전투는 그냥 단순히 플레이어 공격/몬스터 공격 순)
	void TriggerPlayer() {
		// m_battle is set at the end and never cleared here, so each monster fights once.
		if(!m_battle) {
			script_system_Sound.PlaySE_ID(7);

            // Counted on every encounter, before damage, whether or not the monster dies.
            script_player_field.instance.m_stage_battle_count++;

            int moncal = Get_Damage_Monster();
            int plcal = Get_Damage_Player();

            if(Memory.Instance.Record_Best_DMG < moncal)
            {
                Memory.Instance.Record_Best_DMG = moncal;
                Memory.Instance.Record_Best_DMG_Monster = get_Mon_DB["name"];
            }

            Monster_HP -= moncal;

            m_monster_lbl_hp.text = string.Format("{0}/{1}", Monster_HP, Monster_MHP);
            m_monster_hp.ClipRect = new Rect(0f, 0f, (float)Monster_HP / (float)Monster_MHP, 1f);

            _scene_field.ShowMonsterDMG(moncal.ToString());

            // Stops Update; neither branch below restarts it, so the monster never walks into the
            // player again.
            m_move_state = false;

            if(Monster_HP <= 0) {
                Memory.Instance.Record_Battle_Kill_monster++;

                m_monster_info.SetActive(false);

                iTween.ValueTo(m_monster_die_sprite.gameObject, iTween.Hash("from", 0, "to", 1, "time", 0.3f, "easeType", "easeOutBack", "onupdatetarget", gameObject, "onupdate", "OnUpdate_Yoorei"));
                iTween.MoveBy(m_monster_sprite.gameObject, iTween.Hash("x", 600, "y", 600, "easeType", "easeOutQuad", "time", 1.5f));

                // Coins come with every kill, unlike the boss, where they depend on the drop roll.
                _scene_field.m_Field_Get_Coin += get_Mon_DB["money"].ToInt();

                // Same roll as the boss: drop_prob percent times 100 against 1 to 10000, e.g. 5
                // gives 500, a 5% chance.
                int Drop_Prob = Mathf.RoundToInt(get_Mon_DB["drop_prob"].ToSingle() * 100f);

                int rndDrop = Random.Range(1, 10001);

                if(rndDrop <= Drop_Prob) {
                    Monster_Drop = GetDropItemID();

                    Dictionary<string, string> addDrop = new Dictionary<string, string>();

                    addDrop.Add("type", Monster_Drop[0]);
                    addDrop.Add("id", Monster_Drop[1]);

                    _scene_field.m_Field_Get_Item.Add(addDrop);

                    _scene_field.ShowFieldMsgBox(string.Format(MainSystem.Load_StringFromTextDB("txt_field_get_item"), MainSystem.Load_ItemDB(Monster_Drop[0], Monster_Drop[1])["name"]));
                }

                if(!Memory.Instance.User_Dogam_Monster.Contains(get_Mon_DB["id"])) {
                    Memory.Instance.User_Dogam_Monster.Add(get_Mon_DB["id"]);

                    MainSystem.Save_DogamToLocal("monster");
                }
            }
            else {
                // Faces the sprite before moving it 1200 on x over 1.5 seconds; OnComplete_Run
                // then destroys the object.
                m_monster_sprite.FlipX = false;

                iTween.MoveBy(m_monster_sprite.gameObject, iTween.Hash("x", 1200, "easeType", "easeOutQuad", "time", 1.5f, "oncompletetarget", gameObject, "oncomplete", "OnComplete_Run"));

                _scene_field.ShowFieldMsgBox(MainSystem.Load_StringFromTextDB("txt_field_runaway_monster"));
            }
            
            
            // The monster's hit lands in both branches, after the kill or run-away handling.
            Memory.Instance.User_Hp -= plcal;
            
            script_player_field.instance.ViewDMGValue(plcal.ToString());

            m_battle = true;
        }
	}

	void OnUpdate_Yoorei(float a_value) {
		m_monster_die_scale.y = a_value;
		m_monster_die_sprite.scale = m_monster_die_scale;
	}
	
	// 플레이어가 몬스터타법할 때 대미지 계산
	int Get_Damage_Monster() {
		int user_atk = Memory.Instance.User_Atk + Memory.Instance.User_Atk_Equip;

		// Same base formula as the boss version, floored and raised to at least 1 before weapon
		// bonuses are added.
		int dmg = Mathf.FloorToInt(user_atk + Mathf.Pow((Memory.Instance.User_Lv / 10f), 2) - (Monster_DEF + Mathf.Pow((Monster_Lv / 10f), 2)));
        
        if(dmg < 1) {
            dmg = 1;
        }

        if(Memory.Instance.User_Equip_Main != "100" && Memory.Instance.User_Equip_Main != "0") {
            Dictionary<string, string> get_weapon = MainSystem.Load_EquipItemDB(Memory.Instance.User_Equip_Main);

            for(int i = 1; i <= 2; i++) {
                if(get_weapon["opt" + i + "_1"] != "-" && get_weapon["opt" + i + "_1"] == get_Mon_DB["kind"] && get_weapon["opt" + i + "_2"] == "dmg") {
                    dmg += get_weapon["opt" + i + "_3"].ToInt() + get_weapon["plus_opt" + i].ToInt();
                }
            }
        }

        if(Memory.Instance.User_Equip_Sub != "100" && Memory.Instance.User_Equip_Sub != "0") {
            Dictionary<string, string> get_weapon = MainSystem.Load_EquipItemDB(Memory.Instance.User_Equip_Sub);

            for(int i = 1; i <= 2; i++) {
                if(get_weapon["opt" + i + "_1"] != "-" && get_weapon["opt" + i + "_1"] == get_Mon_DB["kind"] && get_weapon["opt" + i + "_2"] == "dmg") {
                    dmg += get_weapon["opt" + i + "_3"].ToInt() + get_weapon["plus_opt" + i].ToInt();
                }
            }
        }

        // 플레이어 데미지 20% 증가
        int up_dmg = Mathf.FloorToInt(dmg * 1.2f);

		// The int Random.Range excludes its upper bound, so the result lies from dmg to up_dmg -
		// 1. Dmg 10 gives up_dmg 12 and a hit of 10 or 11. Any dmg below 10 floors up_dmg to at
		// most dmg + 1, so the hit stays exactly dmg.
		return Random.Range(dmg, up_dmg);
	}
	
	// 몬스터가 플레이어 타격시 대미지 계산
	int Get_Damage_Player() {
		int user_def = Memory.Instance.User_Def + Memory.Instance.User_Def_Equip;
		
		int dmg = Mathf.FloorToInt(Monster_ATK + Mathf.Pow((Monster_Lv / 10f), 2) - (user_def + Mathf.Pow((Memory.Instance.User_Lv / 10f), 2)));

        // A result under 1 becomes 1; unlike the boss, there is no double-damage roll.
        if(dmg < 1) {
            return 1;
        }

        return dmg;
	}
	
	void Update() {
		if(m_move_state) {
            transform.Translate(new Vector3(Memory.Instance.Field_Monster_speed * Time.deltaTime, 0f, 0f));
			
            // Runs every frame while moving; TriggerPlayer clears m_move_state, so it fires once.
            if(transform.position.x < script_player_field.instance.Get_PositionX()) {
                TriggerPlayer();
            }
		}
	}
	
	/// <summary>
	/// Runs when the run-away tween ends and removes the whole monster.
	/// </summary>
	void OnComplete_Run() {
        GameObject.Destroy(gameObject);
	}

    public void PlayerDie() {
        // Halts the monster where it stands, so Update no longer moves it or reaches
        // TriggerPlayer.
        m_move_state = false;
    }
}
