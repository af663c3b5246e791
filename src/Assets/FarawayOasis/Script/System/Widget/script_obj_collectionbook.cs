/*
 * Drives the collection book window. ShowWindow attaches the window under "UI Root" and fills the
 * grid for the current category. OnChange_Categori switches the category and refills the grid.
 * Update_List marks each grid slot as collected or locked and renames collected slots to their
 * db_dogam id; locked slots get the name "-", which ShowInfo ignores. ShowInfo opens a talk for
 * "latter" entries and an info panel for the other kinds. OpenWindow[0] records that an info panel
 * is open, so Update can close it on the back key.
 */
using UnityEngine;
using OwlCodeExtensions;

public class script_obj_collectionbook : MonoBehaviour 
{
	public GameObject m_Btn_Close;
	public SpringPanel m_SpringPanel;
	
	// Label
	public UILabel	m_lbl_collect_count;

	// Popup him
	public GameObject	m_Panel_Info_mate;
	public UISprite		m_Info_mate_icon;
	public UILabel		m_Info_mate_number;
	public UILabel		m_Info_mate_type;
	public UILabel		m_Info_mate_name;
	public UILabel		m_Info_mate_text;
	
	// Popup monster
	public GameObject 	m_Panel_Info_monster;
	public tk2dSprite	m_Info_monster_sprite;
	public UILabel 		m_Info_monster_number;
	public UILabel 		m_Info_monster_kind;
	public UILabel 		m_Info_monster_name;
	public UILabel 		m_Info_monster_type;
	public UIGrid		m_Info_monster_grid;
	public UILabel 		m_Info_monster_lv;
	public UILabel 		m_Info_monster_hp;
	public UILabel 		m_Info_monster_atk;
	public UILabel 		m_Info_monster_def;
	public UILabel 		m_Info_monster_text;

	public UIGrid m_grid;
	
	// List
	private System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> m_gen_List = 
		new System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> ();
	/// <summary>
	/// Category value matched against the db_dogam "type" column. It is also turned into a number
	/// for the title text: "0" gives txt_book_cate_1.
	/// </summary>
	private string m_set_cate = "0";
	
	/// <summary>
	/// Holds the db_dogam row of the entry last opened by ShowInfo.
	/// </summary>
	private System.Collections.Generic.Dictionary<string, string> m_select_DogamDB = new System.Collections.Generic.Dictionary<string, string> ();

	public void ShowWindow()
	{
		transform.parent = GameObject.Find ("UI Root").transform;
		transform.localPosition = new Vector2(0.0f, 0.0f);
		transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
		
		m_Panel_Info_mate.SetActive(false);
		m_Panel_Info_monster.SetActive(false);

		script_system_Sound.PlaySE_ID(3);

		Update_List();
		// Applies a size of 20 to the labels of the first three Categori children, so that object
		// needs at least three children.
		SceneControl.LabelFont_Resize(transform.FindChild("Categori").GetChild(0).GetComponentInChildren<UILabel>(), 20);
		SceneControl.LabelFont_Resize(transform.FindChild("Categori").GetChild(1).GetComponentInChildren<UILabel>(), 20);
		SceneControl.LabelFont_Resize(transform.FindChild("Categori").GetChild(2).GetComponentInChildren<UILabel>(), 20);
	}
	
	public void OnChange_Categori(string a_name)
	{
		script_system_Sound.PlaySE_ID(0);
		m_set_cate = a_name;
		Update_List ();
	}
	
	// 창 닫기
	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		Destroy(this.gameObject);
	}

	// 아이템 정보 보여주기
	public void ShowInfo(string a_item)
	{
		// "-" is the name Update_List gives to slots the user has not collected.
		if(a_item == "-")
		{
			return;
		}

		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.OpenWindow[0] = true;

		// FindData(...)[0] takes the first match, so the id must exist in db_dogam.
		m_select_DogamDB = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_dogam", "id", a_item)[0];

		// Entries of this category open an NPC talk instead of a panel, keyed by the text after
		// '=' in the item's skill field. The flag is cleared again at once because no panel stays
		// open.
		if(m_select_DogamDB["cate"] == "latter") {
			string[] splitSkill = MainSystem.Load_ItemDB(m_select_DogamDB["cate"], m_select_DogamDB["item_id"])["skill"].Split('=');
			// 쪽지의 경우
			script_system_Sound.PlaySE_ID(0);
			SceneControl.ShowNpcTalk(splitSkill[1], null, null);
			Memory.Instance.OpenWindow[0] = false;
			return;
		}
		
		if(m_select_DogamDB["cate"] == "mate" || 
			m_select_DogamDB["cate"] == "gita") 
		{
			OpenInfoWindowMate(m_select_DogamDB, MainSystem.Load_ItemDB(m_select_DogamDB["cate"], m_select_DogamDB["item_id"]));
		}
		else if(m_select_DogamDB["cate"] == "monster")
		{
			OpenInfoWindowMonster( m_select_DogamDB, 
								   OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_monster", "id", m_select_DogamDB["item_id"])[0] );
		}
	}
	
	// 도감 정보창 닫기
	public void CloseInfoWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		Memory.Instance.OpenWindow[0] = false;
		AdMobAndroid.hideBanner(true);
		m_Panel_Info_mate.SetActive(false);
		m_Panel_Info_monster.SetActive(false);
	}

	// 안드로이드 백버튼 처리
	private void Update () 
	{
		// Closes only the info panel, and only when it is open, no server call is running, and
		// flags 1 and 2 are clear, so a higher window is not closed underneath.
		if(Input.GetKeyDown(KeyCode.Escape) && !Memory.Instance.SVConnecting && Memory.Instance.OpenWindow[0] && !Memory.Instance.OpenWindow[1] && !Memory.Instance.OpenWindow[2])
		{
			CloseInfoWindow();
		}
	}

	/*************************************************************************************/
	// Grid를 이용해 도감 리스트를 갱신해준다
	public void Update_List()
	{
		m_gen_List = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_dogam", "type", m_set_cate);
		int item_count = 0;
		
		// Loops over the grid's fixed children, not the data. Children past the data count are
		// hidden. Data rows past the child count are never shown but still count toward the total
		// in the title.
		for(int i=0; i<m_grid.transform.childCount; i++)
		{
			GameObject grid_obj = m_grid.transform.GetChild(i).gameObject;
			
			if(i < m_gen_List.Count)
			{
				grid_obj.SetActive(true);
				
				GameObject empty_num = grid_obj.transform.FindChild("Number_BG").gameObject;
				GameObject empty_bg = grid_obj.transform.FindChild("Slot_Empty").gameObject;
				
				// 도감에 있는지 확인
				if( MainSystem.Check_Dogam_in_Item(m_gen_List[i]["cate"], m_gen_List[i]["item_id"]) ||
					MainSystem.Load_InvenItem_Count(m_gen_List[i]["cate"], m_gen_List[i]["item_id"]) > 0)
				{
					empty_bg.SetActive(false);
					empty_num.SetActive(true);

					grid_obj.name = string.Format("{0}", m_gen_List[i]["id"]);

					// D3 pads the number to three digits: a "no" of 7 shows as "007".
					grid_obj.transform.FindChild("Number").GetComponent<UILabel>().text = string.Format("{0:D3}", m_gen_List[i]["no"].ToInt());
				
					// item label setting
					UILabel lbl_itemname = grid_obj.transform.FindChild("Name").GetComponent<UILabel>();
					SceneControl.LabelFont_Resize( lbl_itemname, 18 );
					
					// item icon setting
					UISprite sprite_icon = grid_obj.transform.FindChild("Icon").GetComponent<UISprite>();
					UISprite sprite_monster = grid_obj.transform.FindChild("monster").GetComponent<UISprite>();
					
					System.Collections.Generic.Dictionary<string, string> dic_dogam = new System.Collections.Generic.Dictionary<string, string>();
					
					// Monster rows take their name and image from db_monster. Every other category
					// reads its name and icon from the item DB through Load_ItemDB.
					if( m_gen_List[i]["cate"] == "monster" )
					{
						dic_dogam = OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_monster", "id", m_gen_List[i]["item_id"])[0];

						sprite_icon.gameObject.SetActive(false);
						sprite_monster.gameObject.SetActive(true);

						sprite_monster.spriteName = dic_dogam["img"];
					}
					else
					{
						dic_dogam = MainSystem.Load_ItemDB( m_gen_List[i]["cate"], m_gen_List[i]["item_id"] );

						sprite_icon.gameObject.SetActive(true);
						sprite_monster.gameObject.SetActive(false);

						sprite_icon.spriteName = dic_dogam["icon"];
					}
					
					lbl_itemname.text = dic_dogam["name"];
					
					item_count++;
				}
				else
				{
					grid_obj.name = "-";

					empty_bg.SetActive(true);
					empty_num.SetActive(false);
				}
			}
			else
			{
				grid_obj.SetActive(false);
			}
		}

		// Shows the category title with the collected count over the total, for example "Title
		// (5/12)".
		m_lbl_collect_count.text = string.Format("{0} ({1}/{2})",
			MainSystem.Load_StringFromTextDB("txt_book_cate_" + (m_set_cate.ToInt() + 1)),
			item_count,
			m_gen_List.Count);

		// Sets the spring target and enables it, so the panel springs back to its start position
		// each time the list is refilled.
		m_SpringPanel.target = new Vector3(70f, -30f, 0f);
		m_SpringPanel.enabled = true;
		
		m_grid.Reposition();
	}

	// 재료도감 정보창 열기
	private void OpenInfoWindowMate(System.Collections.Generic.Dictionary<string, string> a_dogam_DB, System.Collections.Generic.Dictionary<string, string> a_item_DB)
	{
		// Shows the AdMob banner while an info panel is open unless IAP_Banner is set.
		// CloseInfoWindow hides it again.
		if(Memory.Instance.IAP_Banner == false)
		{
			AdMobAndroid.hideBanner(false);
		}
		// 정보창 오픈
		m_Info_mate_icon.spriteName		= a_item_DB["icon"];
		m_Info_mate_number.text 		= string.Format("No.{0:D3}", a_dogam_DB["no"].ToInt());
		m_Info_mate_type.text 			= MainSystem.Load_StringFromTextDB("txt_item_" + a_item_DB["type"]);
		m_Info_mate_name.text			=  string.Format("[{0}] {1}", MainSystem.Load_StringFromTextDB("txt_item_class_" + a_item_DB["class"]) ,a_item_DB["name"]);
		m_Info_mate_text.text			= a_item_DB["text"];
		
		m_Panel_Info_mate.SetActive(true);
	}
	
	// 몬스터 정보창 열기
	private void OpenInfoWindowMonster(System.Collections.Generic.Dictionary<string, string> a_dogam_DB, System.Collections.Generic.Dictionary<string, string> a_mon_DB)
	{
		if(Memory.Instance.IAP_Banner == false)
		{
			AdMobAndroid.hideBanner(false);
		}
		// 정보창 오픈
		m_Info_monster_sprite.SetSprite(a_mon_DB["img"]);
		m_Info_monster_number.text 		= string.Format("No.{0:D3}", a_dogam_DB["no"].ToInt());
		m_Info_monster_kind.text 		= MainSystem.Load_StringFromTextDB("txt_item_" + a_mon_DB["kind"]);
		m_Info_monster_name.text 		= a_mon_DB["name"];
		
		m_Info_monster_type.text 		= MainSystem.Load_StringFromTextDB("txt_monter_type_" + a_mon_DB["type"]);
		// Fills the format text with the names of the areas where the monster appears, taken from
		// GetWhatAreas.
		m_Info_monster_text.text 		= string.Format( MainSystem.Load_StringFromTextDB("txt_book_mob_area"), GetWhatAreas(a_mon_DB["id"]) ); // 출몰 지역
		m_Info_monster_lv.text 			= a_mon_DB["lv"];
		m_Info_monster_hp.text 			= a_mon_DB["hp"];
		// The attack and defense labels stay hidden in this panel.
		m_Info_monster_atk.gameObject.SetActive(false);
		m_Info_monster_def.gameObject.SetActive(false);
		
		m_Info_monster_grid.repositionNow = true;
		
		m_Panel_Info_monster.SetActive(true);
	}

	/// <summary>
	/// Builds a comma list of field names from db_field rows whose "get" is "1". A field is added
	/// for each of mon_1 to mon_3 that equals the id, and again when it is the boss. A field that
	/// lists the monster twice therefore appears twice.
	/// </summary>
	private string GetWhatAreas(string a_mon_id)
	{
		string areas = string.Empty;
		System.Collections.Generic.Dictionary<int, System.Collections.Generic.Dictionary<string, string>> field =
		OwlDataAssetComponent.OwlDataAssetManager.Instance.FindData("db_field", "get", "1");
		
		for(int i=0; i<field.Count; i++)
		{
			for(int j=1; j<=3; j++)
			{
				if(field[i][string.Format("mon_{0}", j)] == a_mon_id)
				{
					areas += field[i]["name"] ;
					areas += ", ";
				}
			}
			
			if(field[i]["boss"] == a_mon_id)
			{
				areas += field[i]["name"] ;
				areas += ", ";
			}
		}
		
		// No matching field gives the "none" text instead of an empty string.
		if(areas == string.Empty)
		{
			return MainSystem.Load_StringFromTextDB("txt_book_mob_area_none");
		}
		
		// Cuts off the trailing ", ": "Field A, Field B, " becomes "Field A, Field B".
		areas = areas.Substring(0, areas.Length - 2);
		
		return areas;
	}
}
