/*
 * Runs the class promotion test screen, from its preview through to the final result.
 * Update_ClassUP_Test reads the db_class_up row for the current class into class_up_DB. It then
 * fills in the reward preview and decides whether the player may take the test, is blocked by
 * level, is waiting out a cooldown, or has reached the last class. When the test is open, the
 * chosen recipe goes into get_select_recipe, which drives the recipe list. The cook result then
 * comes back through ShowTestResult, which grades it against the row's point column and grants the
 * rewards on a pass. OnClick_CloseTestResult ends a run: it starts the cooldown on a failure,
 * clears the stored recipe choice and destroys the panel.
 */
using System.Collections.Generic;
using UnityEngine;
using OwlCodeExtensions;
using OwlDataAssetComponent;

public class script_obj_ClassUp : MonoBehaviour
{
	public GameObject	m_Panel_Main;							//메인 패널
	public UILabel		m_lbl_user_class_title1;				//나의 등급 타이틀
	public UILabel		m_lbl_user_class_title2;				//다음 등급 타이틀
	public script_obj_ShowString m_lbl_npc_talk;				//NPC Talk
	public GameObject	m_obj_try_button;						//도전버튼
	public GameObject	m_obj_RetryNow_button;					//즉시도전 버튼
	public UILabel		m_lbl_RetryNow_Price;					//즉시도전 가격
	public UILabel		m_lbl_RetryNow_Time;					//타임 표시
	public UIGrid		m_obj_BosangPrev;						//보상 표시

	public GameObject	m_obj_Panel_recipe_list;				//레시피 리스트 표시
	public UILabel		m_lbl_recipe_Title;						//레시피 리스트 타이틀
	public UIGrid		m_recipe_grid;							//레시피 그리드
	public UIScrollView	m_recipe_scrollview;					//레시피 스크롤뷰
	public UIScrollBar	m_recipe_scroll_bar;					//레시피 스크롤 바

	public script_obj_SelectItem	m_obj_Panel_SelectMate;		//선택한 재료 표시
	public script_obj_cook_result	m_obj_Panel_CookResult;		//요리결과 표시
	public GameObject	m_obj_Panel_TestResult;					//시험결과 표시

	public UISprite		m_npc_sprite;
	public UISprite		m_npc_sprite_shadow;

	public GameObject	m_Group_Class_Now;						//현재 등급그룹
	public GameObject	m_Group_Class_Arrow;					//클래스 표시 화살표
	public GameObject	m_Group_Class_Next;						//다음 등급 그룹

	/// <summary>
	/// True while the recipe list is showing in place of the main panel, so CloseWindow steps back
	/// to the main panel instead of destroying the window.
	/// </summary>
	private bool m_show_list = false;
	/// <summary>
	/// Set by ShowTestResult and read by OnClick_CloseTestResult to choose between the
	/// congratulation alert and starting the cooldown.
	/// </summary>
	private bool m_test_pass = false;

	/// <summary>
	/// Row of db_class_up for the class the player held when Update_ClassUP_Test last ran;
	/// ShowTestResult relies on it, so it must be loaded before a result arrives.
	/// </summary>
	private Dictionary<string, string> class_up_DB = new Dictionary<string, string>();
	/// <summary>
	/// Two parts of the chosen "r" entry split on '=': a db_recipe column name and the value to
	/// match in it.
	/// </summary>
	private string[] get_select_recipe = new string[2];

	private bool m_play_timer = false;
	/// <summary>
	/// Server timestamp saved when the last test failed; zero or less means no cooldown is pending.
	/// </summary>
	private double load_cool_time = 0;
	/// <summary>
	/// Seconds gathered since the countdown label was last redrawn, so the label changes about once
	/// a second rather than every frame.
	/// </summary>
	private float m_view_timer = 0.0f;
	private double m_set_cooltime = 0;
	/// <summary>
	/// Holds the star price between the instant-retry click and the confirm or cancel callback.
	/// </summary>
	private int cooltime_price = 0;

	public UISprite		m_TestReward_NPC;
	public UILabel		m_TestReward_Name;
	public script_obj_ShowString m_TestReward_MSG;
	public UILabel		m_TestReward_Title;
	public UIGrid		m_TestReward_Grid_Bosang;

	//클래스업 패널 표시
	public void ShowClassUpPanel()
	{
		//기본 셋팅
		transform.parent = GameObject.Find ("UI Root").transform;										//부모 셋팅
		transform.localPosition = new Vector2 (0, 0);													//위치 셋팅
		transform.localScale = new Vector3 (1, 1, 1);													//크기 셋팅
		script_system_Sound.PlaySE_ID(3);

		// The tutorial talk plays only the first time, because the flag is saved straight after it
		// is shown.
		if(!Load.LoadBool("TUTORIAL_class_up_1"))
		{
			SceneControl.ShowNpcTalk("class_up_1");
			Save.SaveBool("TUTORIAL_class_up_1", true);
		}

		m_npc_sprite.spriteName = MainSystem.Load_SettingDB("setting_camp_npc1");
		m_npc_sprite_shadow.spriteName = m_npc_sprite.spriteName;

		//클래스업 테스트 정보 표시
		Update_ClassUP_Test();
		SceneControl.LabelFont_Resize(m_obj_try_button.GetComponentInChildren<UILabel>(), 27);
	}

	//클래스업 표시 업데이트
	private void Update_ClassUP_Test()
	{
		//현재 등급 업데이트
		m_lbl_user_class_title1.text = string.Format ("[{0}]{1}{2}",
			MainSystem.Load_StringFromTextDB ("txt_item_class_" + Memory.Instance.User_Class),//칭호
			System.Environment.NewLine,
			MainSystem.Load_StringFromTextDB ("txt_player_class_" + Memory.Instance.User_Class)//설명
		);
		//다음 등급 업데이트
		m_lbl_user_class_title2.text = string.Format ("[{0}]{1}{2}",
			MainSystem.Load_StringFromTextDB ("txt_item_class_" + (Memory.Instance.User_Class+1)),//칭호
			System.Environment.NewLine,
			MainSystem.Load_StringFromTextDB ("txt_player_class_" + (Memory.Instance.User_Class+1))//설명
		);

		//DB읽기
		class_up_DB = OwlDataAssetManager.Instance.FindData("db_class_up", "id", Memory.Instance.User_Class.ToString())[0];

		// Preview slot i shows reward column "b{i+1}", so the preview grid needs at least five
		// children; a value of "-" hides the slot.
		for(int i=0;i<5;i++)
		{
			int bosang_no = i+1;
			if(class_up_DB["b"+bosang_no] != "-")
			{
				m_obj_BosangPrev.transform.GetChild (i).gameObject.SetActive(true);
				string[] bosang = class_up_DB["b"+bosang_no].Split('=');
				// For star, coin and ap the text after '=' is an amount and is shown as is; for
				// other types it is an item id looked up in the item DB, and the label uses a
				// per-type text key.
				if(bosang[0]=="star" || bosang[0]=="coin" || bosang[0]=="ap")
				{
					m_obj_BosangPrev.transform.GetChild (i).transform.FindChild("Name").GetComponent<UILabel>().text = bosang[1];
					m_obj_BosangPrev.transform.GetChild (i).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(bosang[0],bosang[1],"1");
				}
				else
				{
					Dictionary<string, string> db_item = MainSystem.Load_ItemDB(bosang[0],bosang[1]);
					m_obj_BosangPrev.transform.GetChild (i).transform.FindChild("Name").GetComponent<UILabel>().text = MainSystem.Load_StringFromTextDB("txt_class_up_reward_"+bosang[0]);
					m_obj_BosangPrev.transform.GetChild (i).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(bosang[0],db_item["type"],"1");
				}
			}
			else
			{
				m_obj_BosangPrev.transform.GetChild (i).gameObject.SetActive(false);
			}
		}
		// Reposition closes the gaps left by hidden slots.
		m_obj_BosangPrev.Reposition();

		// Both buttons are hidden up front, so every early return below leaves the player with no
		// way to start the test.
		m_lbl_RetryNow_Time.text = string.Empty;
		m_obj_try_button.SetActive(false);
		m_obj_RetryNow_button.SetActive(false);

		//마지막 등급에 도달한 경우
		if(Memory.Instance.User_Class >= MainSystem.Load_SettingDB("setting_last_class").ToInt())
		{
			// At or above setting_last_class there is no next class, so the arrow and the
			// next-class group are hidden and no test is offered.
			m_Group_Class_Arrow.SetActive(false);
			m_Group_Class_Next.SetActive(false);
			m_lbl_npc_talk.AnimationString(MainSystem.Load_StringFromTextDB("txt_class_up_lock"));
		}
		else
		{
			// Class N needs at least level 10N−1; for example, class 3 needs level 29, so a level
			// 28 player sees the warning and the method returns before the cooldown and recipe
			// steps. Classes outside 1–10 skip the level check.
			switch(Memory.Instance.User_Class)
			{
			case 1: //G-9
				if(Memory.Instance.User_Lv < 9)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),9)); return;
				}
				break;
			case 2: //G-8
				if(Memory.Instance.User_Lv < 19)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),19)); return;
				}
				break;
			case 3: //G-7
				if(Memory.Instance.User_Lv < 29)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),29)); return;
				}
				break;
			case 4: //G-6
				if(Memory.Instance.User_Lv < 39)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),39)); return;
				}
				break;
			case 5: //G-5
				if(Memory.Instance.User_Lv < 49)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),49)); return;
				}
				break;
			case 6: //G-4
				if(Memory.Instance.User_Lv < 59)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),59)); return;
				}
				break;
			case 7: //G-3
				if(Memory.Instance.User_Lv < 69)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),69)); return;
				}
				break;
			case 8: //G-2
				if(Memory.Instance.User_Lv < 79)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),79)); return;
				}
				break;
			case 9: //G-1
				if(Memory.Instance.User_Lv < 89)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),89)); return;
				}
				break;
			case 10: //F-9
				if(Memory.Instance.User_Lv < 99)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_warning"),99)); return;
				}
				break;
			}

			//다시 도전 시간 계산
			m_play_timer = false;
			// The cooldown length comes from settings, and the failure time comes from the time
			// saved by OnClick_CloseTestResult.
			m_set_cooltime = MainSystem.Load_SettingDB("setting_class_cooltime").ToDouble();
			load_cool_time = MainSystem.Load_CoolTime("COOL_TIME_ClassUp");
			if(load_cool_time > 0)
			{
				// For example, a failure at stamp 1000 with a 600 second cooldown blocks until
				// 1600; at 1250 the talk shows ceil(350/60) = 6 minutes.
				double total_time = load_cool_time+m_set_cooltime;
				if(ServerTime.TimeStamp < total_time)
				{
					m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_cooltime"),Mathf.CeilToInt((float)(total_time-ServerTime.TimeStamp)/60.0f)));
					m_lbl_RetryNow_Price.text = MainSystem.Load_SettingDB("setting_ClassUp_RetryNow_Price");
					m_obj_RetryNow_button.SetActive(true);
					// Hands the countdown over to Update, which calls this method again once the
					// time has passed.
					m_play_timer = true;
					return;
				}
			}

			//레시피 선정
			List<string> recipe = new List<string>();
			// Only the non-"-" entries among r1 to r5 are candidates, so recipe indices shift past
			// any gaps.
			for(int i=1;i<=5;i++)
			{
				if(class_up_DB["r"+i] != "-") recipe.Add(class_up_DB["r"+i]);
			}

			//랜덤으로 RecipeID 가져오기
			int id =  Random.Range(0, recipe.Count);

			//저장된 RecipeID 읽기
			string temp_id = Load.LoadString(new SimpleAES().Encrypt("ClassUp_TestID"));
			// A stored choice overrides the random pick, so reopening the panel keeps the same
			// test until OnClick_CloseTestResult deletes the key. Lookups only match if encrypting
			// the key name gives the same text each time.
			if(!string.IsNullOrEmpty(temp_id))
			{
				id = new SimpleAES().Decrypt(temp_id).ToInt();
			}
			else
			{//저장 RecipeID
				Save.SaveString(new SimpleAES().Encrypt("ClassUp_TestID"), new SimpleAES().Encrypt(id.ToString()));
			}

			//텍스트 표시
			get_select_recipe = recipe[id].Split('=');
			string recipe_name = MainSystem.Load_StringFromTextDB("txt_"+get_select_recipe[0]+"_"+get_select_recipe[1]);
			// The talk line names the recipe and the required score from the row's point column.
			m_lbl_npc_talk.AnimationString(string.Format(MainSystem.Load_StringFromTextDB("txt_class_up_theme"),recipe_name,class_up_DB["point"]));
			m_obj_try_button.SetActive(true);
			m_lbl_recipe_Title.text = MainSystem.Load_StringFromTextDB("txt_class_up_title");
		}
	}

	void Update()
	{
		if(m_play_timer)
		{
			// Recomputed from fields set by Update_ClassUP_Test, so a confirmed instant retry that
			// resets the stored time only takes effect through that method.
			double total_time = load_cool_time+m_set_cooltime;

			//시간이 지나면 도전버튼 활성화
			if(ServerTime.TimeStamp >= total_time)
			{
				Update_ClassUP_Test();
				m_play_timer = false;
			}
			else
			{
				double time = total_time-ServerTime.TimeStamp;
				//1초에 한번씩
				if(m_view_timer >= 1.0f)
				{
					// Shown as minutes and seconds; 350 seconds left gives "05:50".
					m_lbl_RetryNow_Time.text =string.Format ("{0:D2}:{1:D2}",
						Mathf.FloorToInt((float)(time/60.0f))	,
						Mathf.FloorToInt((float)(time%60))
					);

					m_view_timer = 0.0f;
				}
				m_view_timer += Time.deltaTime;
			}
		}
	}

	//창닫기
	public void CloseWindow()
	{
		script_system_Sound.PlaySE_ID(0);
		// When the recipe list is open, closing returns to the main panel; only a second close
		// destroys the window.
		if(m_show_list)
		{
			m_obj_Panel_recipe_list.SetActive(false);
			m_Panel_Main.SetActive(true);
			m_show_list = false;
		}
		else
		{
			Destroy(gameObject);
		}
	}

	//즉시 도전
	public void OnClick_ReTryNow()
	{
		cooltime_price = MainSystem.Load_SettingDB("setting_ClassUp_RetryNow_Price").ToInt();
		// The confirm dialog calls Confirm_RetryNow or Cancel_Confirm by name on this object, so
		// those method names must stay in step with these strings.
		SceneControl.ShowConfirmCoast("txt_system_buy_item","txt_system_ok","txt_system_cancel",gameObject,"Confirm_RetryNow","Cancel_Confirm","star",cooltime_price.ToString());
	}
	//공용 취소함수
	public void Cancel_Confirm()
	{
		cooltime_price = 0;
	}
	//즉시 도전 컨펌 메시지
	public void Confirm_RetryNow()
	{
		// Nothing changes unless the star check passes.
		if(MainSystem.CheckStar(cooltime_price) == false)	{	SceneControl.ShowAlert("txt_system_alert_star","txt_system_ok"); return;	}
		// Saving the cooldown time as 0 makes the load_cool_time > 0 test fail, so the refresh
		// below offers the test at once.
		MainSystem.Save_CoolTime("COOL_TIME_ClassUp" , 0);
		Memory.Instance.User_Star -= cooltime_price;
		MainSystem.Save_UserDataToLocal();

		script_obj_Menu_Top.ViewMenuTop_Info();
		Update_ClassUP_Test();
		SceneControl.ShowAlert("txt_class_up_retry_now","txt_system_ok");
	}

	/////////////////////////
	// 등급을 올리기 위한 도전
	/////////////////////////
	//도전 버튼 클릭시
	public void OnClick_TryButton()
	{
		script_system_Sound.PlaySE_ID(0);

		// 가방 여유가 부족
		int bag_rest = Memory.Instance.User_BagEquip_Max - Memory.Instance.User_InvenEquipment.Count;
		// At least three free equipment slots are needed; for example, a bag of 30 holding 28
		// items leaves 2, which shows the alert.
		if(bag_rest <= 2)
		{
			SceneControl.ShowAlert("txt_class_up_bag_alert2","txt_system_ok");
		}
		else
		{
			ShowRecipeList();
		}
	}

	//레시피 리스트 표시
	void ShowRecipeList()
	{
		//리스트 표시
		m_Panel_Main.SetActive(false);
		m_obj_Panel_recipe_list.SetActive(true);

		//레시피 리스트 갯수 가져오기
		Dictionary<int,Dictionary<string,string>> get_recipe_db = OwlDataAssetManager.Instance.FindData("db_recipe", get_select_recipe[0], get_select_recipe[1]);
		// Slot i takes entry i of the db_recipe rows whose get_select_recipe[0] column equals
		// get_select_recipe[1]; the remaining slots are hidden.
		for(int i=0;i<m_recipe_grid.transform.childCount;i++)
		{
			script_obj_recipe_slot recipe_slot = m_recipe_grid.transform.GetChild (i).GetComponent<script_obj_recipe_slot>();
			if(i < get_recipe_db.Count)
			{
				recipe_slot.ShowRecipeInfo(get_recipe_db[i]);
			}
			else
			{
				recipe_slot.gameObject.SetActive(false);
			}
		}

		// The grid is repositioned and the scroll bar is reset to the top so that the shortened
		// list starts in view.
		m_recipe_grid.repositionNow = true;
		m_recipe_scrollview.UpdateScrollbars();
		m_recipe_scroll_bar.value = 0;
		m_show_list = true;
	}

	//다시하기 타이머 업데이트
	void UpdateRetryTimer(int a_value)
	{

	}

	public void ShowItemSelect(string a_mate1, string a_mate2, string a_str_title, GameObject a_target, string a_send_msg)
	{
		Show_SelectMate(true);
		// Opens the material panel and passes the arguments through unchanged.
		m_obj_Panel_SelectMate.ShowSelectPanel(a_mate1, a_mate2, a_str_title, a_target, a_send_msg);
	}

	//재료 선택패널 표시
	public void Show_SelectMate(bool a_show = true)
	{
		if(a_show)
		{
			m_obj_Panel_SelectMate.gameObject.SetActive(true);
		}
		else
		{
			m_obj_Panel_SelectMate.gameObject.SetActive(false);
		}
	}

	//요리 결과 표시
	public void ShowCookResult(Dictionary<string, string> a_result_data)
	{
		Debug.Log(a_result_data["cook_point"]);
		m_obj_Panel_CookResult.gameObject.SetActive(true);
		// Forwards the cook data with false as the second argument.
		m_obj_Panel_CookResult.ShowCookResult(a_result_data, false);
	}

	//시험 결과 표시
	public void ShowTestResult(Dictionary<string, string> a_result_data)
	{
		script_system_Sound.PlaySE_ID(3);
		// NPC art and name come from class_up_DB, so the row must still belong to the class that
		// took the test.
		m_TestReward_NPC.spriteName = class_up_DB["chara_img"];
		m_TestReward_Name.text = class_up_DB["chara_name"];

		//불합격하였음.
		if((class_up_DB["point"].ToInt() > a_result_data["cook_point"].ToInt()))
		{
			// The test fails when the cook_point is below the row's point column; an equal score
			// passes.
			m_test_pass = false;
			script_system_Sound.PlaySE_ID(5);
			m_TestReward_Title.text = MainSystem.Load_StringFromTextDB("txt_class_up_failed");
			// "/n" in the DB messages is replaced with a real line break.
			m_TestReward_MSG.AnimationString(class_up_DB["msg_fail"].Replace("/n",System.Environment.NewLine));

			m_TestReward_Grid_Bosang.gameObject.SetActive(false);
		}
		else
		{
			m_test_pass = true;
			script_system_Sound.PlaySE_ID(4);
			m_TestReward_Title.text = MainSystem.Load_StringFromTextDB("txt_class_up_pass");
			m_TestReward_MSG.AnimationString(class_up_DB["msg"].Replace("/n",System.Environment.NewLine));

			// Rewards are granted straight into Memory as each slot is drawn; star, coin and ap
			// add amounts, and any other type grants one item through Get_Item.
			for(int i=0;i<5;i++)
			{
				int bosang_no = i+1;
				if(class_up_DB["b"+bosang_no] != "-")
				{
					string[] bosang = class_up_DB["b"+bosang_no].Split('=');
					if(bosang[0]=="star")
					{
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Name").GetComponent<UILabel>().text = bosang[1];
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(bosang[0],null,"1");
						Memory.Instance.User_Star += bosang[1].ToInt();
					}
					else if(bosang[0]=="coin")
					{
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Name").GetComponent<UILabel>().text = bosang[1];
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(bosang[0],null,"1");
						Memory.Instance.User_Money += bosang[1].ToInt();
					}
					else if(bosang[0]=="ap")
					{
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Name").GetComponent<UILabel>().text = bosang[1];
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(bosang[0],null,"1");
						Memory.Instance.User_AP_Bonus += bosang[1].ToInt();
					}
					else
					{
						Dictionary<string,string> db_item = MainSystem.Load_ItemDB(bosang[0],bosang[1]);
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Name").GetComponent<UILabel>().text = db_item["name"];
						m_TestReward_Grid_Bosang.transform.GetChild (i).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite(bosang[0],db_item["type"],"1");
						MainSystem.Get_Item(bosang[0],bosang[1],1,true,true,false);
					}
				}
				else
				{
					m_TestReward_Grid_Bosang.transform.GetChild (i).gameObject.SetActive(false);
				}
			}

			//합격하면 AP 보너스
			m_TestReward_Grid_Bosang.transform.GetChild (5).transform.FindChild("Name").GetComponent<UILabel>().text = MainSystem.Load_SettingDB("setting_ClassUp_Pass_Bonus_Ap");
			// Child 5 is a fixed extra slot for the pass bonus AP, so the result grid needs at
			// least six children.
			m_TestReward_Grid_Bosang.transform.GetChild (5).transform.FindChild("Icon").GetComponent<UISprite>().spriteName = MainSystem.Load_IconSprite("ap",null,"1");
			Memory.Instance.User_AP_Bonus += MainSystem.Load_SettingDB("setting_ClassUp_Pass_Bonus_Ap").ToInt();


			//구글 도전과제 클리어
			PlayGameServices.unlockAchievement(class_up_DB["achievement_id"], true);
			// Still tagged with the old class, because User_Class is raised only below.
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("ClassTestPass_" + Memory.Instance.User_Class);
			IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("ClassTestPass_" + Memory.Instance.User_Class);

			// 유저 등급 올라가도록
			Memory.Instance.User_Class = class_up_DB["id"].ToInt()+1;
			// Data and inventory are saved after all rewards are granted, and the max AP and the
			// top and camp menus are refreshed to match.
			MainSystem.Save_UserDataToLocal();
			MainSystem.Save_UserInvenToLocal();
			MainSystem.SetMaxAP();
			script_obj_Menu_Top.ViewMenuTop_Info();
			GameObject.Find("Panel_MainCamp").GetComponent<script_obj_Menu_Camp>().ViewCampMenu_Info();

			m_TestReward_Grid_Bosang.repositionNow = true;
		}

		m_obj_Panel_TestResult.SetActive(true);
	}

	//시험결과 창닫기
	public void OnClick_CloseTestResult()
	{
		// Only a failure writes the current server time as the cooldown start. Both outcomes
		// delete the stored recipe choice, so the next test picks a new recipe.
		if(m_test_pass)
		{
			SceneControl.ShowAlert("txt_class_up_pass_alert","txt_system_ok");//축하 메시지
		}
		else
		{
			//실패하면 쿨타임 적용
			MainSystem.Save_CoolTime("COOL_TIME_ClassUp" , ServerTime.TimeStamp);
		}

		//창닫기
		script_system_Sound.PlaySE_ID(0);
		Save.Delete(new SimpleAES().Encrypt("ClassUp_TestID"));
		Destroy(gameObject);
	}
}
