/*
 * Runs a field treasure box that walks in like a monster. Start reads this box's '='-separated
 * type and id from the current map's "box"+m_box_no column. When Update carries it past the
 * player's x, TriggerPlayer fires once: it swaps the sprite, queues the item with the scene and
 * shows a message.
 */
using UnityEngine;
using System.Collections.Generic;

using OwlCodeExtensions;

using OwlDataAssetComponent;

public class script_obj_field_box : MonoBehaviour {
    public string          m_box_no;
    public GameObject      m_box_sprite;

    private bool 		    m_move_state;
    private bool            m_triger;

    private Dictionary<string, string> get_Mon_DB = new Dictionary<string, string>();
    /// <summary>
    /// Index 0 is the item type and index 1 its id.
    /// </summary>
    private string[] load_box = new string[2];

    void Start() {
        load_box = OwlDataAssetManager.Instance.FindData("db_field", "id", Memory.Instance.User_Now_Map)[0]["box" + m_box_no].Split('=');

        m_move_state = true;
    }

    void TriggerPlayer() {
        if(!m_triger) {
            script_system_Sound.PlaySE_ID(3);

            string sprite_str = "Item_box_1";

            if(m_box_no == "2") {
                sprite_str = "Item_latter_1";
            }

            m_box_sprite.GetComponent<tk2dSprite>().SetSprite(sprite_str);

            script_scene_field _scene_field = GameObject.Find("Scene_Field").GetComponent<script_scene_field>();
            Dictionary<string, string> addDrop = new Dictionary<string, string>();

            addDrop.Add("type", load_box[0]);
            addDrop.Add("id", load_box[1]);
            // Unlike monster drops, this entry also carries a "box<no>" key set to "1".
            addDrop.Add("box" + m_box_no, "1");

            _scene_field.m_Field_Get_Item.Add(addDrop);

            string get_box_txt = string.Format(MainSystem.Load_StringFromTextDB("txt_field_get_item"), MainSystem.Load_ItemDB(load_box[0], load_box[1])["name"]);
            // Strips any literal "{0}" left in the formatted message.
            get_box_txt = get_box_txt.Replace("{0}", string.Empty);

            _scene_field.ShowFieldMsgBox(get_box_txt);

            script_player_field.instance.m_stage_battle_count++;

            // Together these end movement and block a second pickup, so the box stays where it
            // opened.
            m_move_state = false;
            m_triger = true;
        }
    }

    void Update() {
		if(m_move_state) {
            transform.Translate(new Vector3(Memory.Instance.Field_Monster_speed * Time.deltaTime, 0f, 0f));

            if(transform.position.x < script_player_field.instance.Get_PositionX()) {
                TriggerPlayer();
            }
		}
	}
}
