using UnityEngine;
using System.Collections.Generic;
using OwlCodeExtensions;
using OwlDataAssetComponent;

// The camp's NPC menu (on Panel_CampNpc): a tap on an NPC opens its window, the marks show the NPCs that have something new.
public class script_obj_NpcMenu : MonoBehaviour
{
	/// <summary>
	/// The same checks run again only when CheckPoint1 or CheckPoint4 is called. Start runs them
	/// once.
	/// </summary>
	public GameObject m_obj_point1;		// class up NPC (setting_camp_npc1): the test can be taken
	public GameObject m_obj_point4;		// hair shop NPC: a head can be got or bought

	void Start()
	{
		CheckPoint1();
		CheckPoint4();
	}

	public void OnClick_Npc(string a_npc_name)
	{
		switch(a_npc_name)
		{
		case "Btn_ClassUp":	SceneControl.ShowClassUp();	break;
		case "Btn_Mart":	SceneControl.ShowShopMart();	break;
		case "Btn_Hair":	SceneControl.ShowShopHair();	break;
		case "Btn_Dorong":	SceneControl.ShowDorong();	break;
		}
	}

	// 클래스업: 마지막 등급 전, 레벨 도달, 쿨타임 끝
	public void CheckPoint1()
	{
		// Shown when the class is below the last class, the level is high enough (class 3 needs
		// level 29; above class 10 there is no level gate), and the class-up cooldown has passed
		// since the stored time.
		bool l_show = Memory.Instance.User_Class < MainSystem.Load_SettingDB("setting_last_class").ToInt()
			&& (Memory.Instance.User_Class > 10 || Memory.Instance.User_Lv >= Memory.Instance.User_Class * 10 - 1)
			&& ServerTime.TimeStamp >= MainSystem.Load_CoolTime("COOL_TIME_ClassUp") + MainSystem.Load_SettingDB("setting_class_cooltime").ToDouble();
		m_obj_point1.SetActive(l_show);
	}

	// 헤어샵: 없는 헤어 중 조건을 채웠거나 살 수 있는 것
	public void CheckPoint4()
	{
		bool l_show = false;
		Dictionary<int, Dictionary<string, string>> l_list = OwlDataAssetManager.Instance.FindData("db_shop_item", "cate", "avata");
		// Reads keys 0 to Count-1, so FindData must return keys that run without gaps from 0.
		for(int i = 0; i < l_list.Count; i++)
		{
			Dictionary<string, string> l_db = l_list[i];
			// Heads the player already owns never raise the mark.
			if(MainSystem.Load_InvenItem_Count(l_db["cate"], l_db["item_id"]) > 0) continue;
			// "-" means no unlock condition. The head is then offered by class and price, and
			// either coin or star money must cover it.
			if(l_db["condition"] != "-")
			{
				if(MainSystem.CheckCondition(l_db["condition"])) l_show = true;
			}
			else if(Memory.Instance.User_Class >= MainSystem.Load_ItemDB(l_db["cate"], l_db["item_id"])["class"].ToInt())
			{
				if(l_db["price_type"] == "coin" && MainSystem.CheckMoney(l_db["price_value"].ToInt())) l_show = true;
				if(l_db["price_type"] == "star" && MainSystem.CheckStar(l_db["price_value"].ToInt())) l_show = true;
			}
		}
		m_obj_point4.SetActive(l_show);
	}
}
