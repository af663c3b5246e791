/*
 * Grants one daily reward per new calendar day. Check_Daily_Event compares today's date with the
 * saved day and either closes at once or shows the reward grid. ShowDailyEvent grants the reward
 * at index set_count, moves the count forward and saves the day and count. It then animates the
 * list in, and the close button's tween triggers the congratulation message. CloseWindow always
 * ends by sending the stored callback message to the caller.
 */
using UnityEngine;
using OwlDataAssetComponent;
using System.Collections.Generic;
using OwlCodeExtensions;

public class script_obj_DailyEvent : MonoBehaviour {

	public GameObject m_obj_block;
	public GameObject m_obj_List;
	public Transform m_obj_grid;
	public GameObject m_btn_close;

	/// <summary>
	/// Today as a number made of the year and the two-digit month and day, so a later day is always
	/// a larger number.
	/// </summary>
	private int set_today = 0;
	/// <summary>
	/// Index of the reward row to grant today, which also counts the rewards already taken.
	/// </summary>
	private int set_count = 0;

	/// <summary>
	/// m_target and m_method are the caller's callback, which CloseWindow always fires; they must
	/// be set through Check_Daily_Event first.
	/// </summary>
	private GameObject m_target;
	private string m_method;

	//일일 보상 e류 : E-01
	public void Check_Daily_Event(GameObject a_target, string a_method)
	{
		//콜백
		m_target = a_target;
		m_method = a_method;

		//오늘 날자 구하기
		System.DateTime sys_time = ServerTime.m_DateTime;
		int load_time = MainSystem.Load_DailyDay();
		set_count = MainSystem.Load_DailyCount();

		set_today = string.Format("{0}{1:D2}{2:D2}",
			sys_time.Year,
			sys_time.Month,
			sys_time.Day
		).ToInt();

		// A saved day equal to or later than today means the reward was already taken, so the
		// window closes and the callback fires at once.
		if(set_today <= load_time)
		{
			CloseWindow();
		}
		else
		{
			ShowDailyEvent();
		}
	}

	//일일이벤트 보이기
	void ShowDailyEvent()
	{
		m_obj_block.SetActive(true);

		//data설정
		Dictionary<int, Dictionary<string, string>> daily_rewards = OwlDataAssetManager.Instance.FindData("db_daily_event", "get", "1");
		// Grid child i uses row i of the rows with get = 1, so the table needs at least as many
		// such rows as the grid has children.
		for(int i=0;i<m_obj_grid.childCount;i++)
		{
			m_obj_grid.GetChild (i).name = i.ToString();
			m_obj_grid.GetChild (i).FindChild ("day").GetComponent<UILabel> ().text = string.Format(MainSystem.Load_StringFromTextDB("txt_system_daily_day"),daily_rewards [i] ["id"]);
			m_obj_grid.GetChild (i).FindChild ("Count").GetComponent<UILabel> ().text = daily_rewards [i] ["count"];
			m_obj_grid.GetChild (i).FindChild ("Icon").GetComponent<UISprite> ().spriteName = "ui_icon_"+daily_rewards [i] ["type"] ;

			//스케일 다 없애고
			m_obj_grid.GetChild (i).FindChild ("check").transform.localScale = new Vector3(0,0,0);

			//처음이면 바운싱 처리
			if(set_count==i)
			{
				// Only today's slot gets an animated check; the others stay at zero scale.
				iTween.ScaleTo(m_obj_grid.GetChild (i).FindChild ("check").gameObject, iTween.Hash("x", 1, "y", 1, "time", 0.5f, "delay", 0.5f, "easetype", "easeOutBack"));
			}

			// Slots up to and including today's index get the filled sprite; for example, a count
			// of 2 fills slots 0 to 2.
			if(set_count >= i)
			{
				m_obj_grid.GetChild (i).FindChild ("Slot").GetComponent<UISprite> ().spriteName = "ui2_slot_post_1";
			}
			else
			{
				m_obj_grid.GetChild (i).FindChild ("Slot").GetComponent<UISprite> ().spriteName = "ui2_slot_post_0";
			}
		}

		//보상 지급
		switch(daily_rewards [set_count] ["type"])
		{
		// Only coin, star and ap add to the player; any other type grants nothing here.
		case "coin":
			Memory.Instance.User_Money += daily_rewards [set_count] ["count"].ToInt();	break;
		case "star":
			Memory.Instance.User_Star += daily_rewards [set_count] ["count"].ToInt();	break;
		case "ap":
			Memory.Instance.User_AP_Bonus += daily_rewards [set_count] ["count"].ToInt();	break;
		}
		MainSystem.Save_UserDataToLocal();
		script_obj_Menu_Top.ViewMenuTop_Info();
		// The count is raised before saving, so tomorrow grants the next row.
		set_count++;

		//보상체크를 저장
		SaveDailyEvent();

		//on
		iTween.ScaleTo(m_obj_List, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "easetype", "easeInOutQuad"));
		// OnComplete_ShowEnd runs by name once the close button finishes scaling in, one second
		// later than the list.
		iTween.ScaleTo(m_btn_close, iTween.Hash("x", 1, "y", 1, "time", 0.3f, "delay", 1, "easetype", "easeInOutQuad","oncompletetarget",gameObject,"oncomplete","OnComplete_ShowEnd"));
	}

	/// <summary>
	/// Runs through the tween's oncomplete callback when the close button appears.
	/// </summary>
	void OnComplete_ShowEnd()
	{
		script_system_Sound.PlaySE_ID(4);
		SceneControl.ShowCongratulation("txt_system_dailyevent_reward", "txt_system_ok", null);
	}

	public void CloseWindow()
	{
		m_obj_block.SetActive (false);
		iTween.ScaleTo(m_obj_List, iTween.Hash("x", 0, "y", 0, "time", 0.3f, "easetype", "easeInOutQuad"));
		// DontRequireReceiver stops a missing method on the target from raising an error.
		m_target.SendMessage(m_method,SendMessageOptions.DontRequireReceiver);
	}

	private void SaveDailyEvent()
	{
		// The event version, day and count are saved with both keys and values encrypted.
		Save.SaveString(new SimpleAES().Encrypt("Daily_Ver"),new SimpleAES().Encrypt(MainSystem.Load_SettingDB("setting_daily_event_ver")));
		Save.SaveString(new SimpleAES().Encrypt("Daily_time"), new SimpleAES().Encrypt(set_today.ToString()));
		Save.SaveString(new SimpleAES().Encrypt("Daily_Count"), new SimpleAES().Encrypt(set_count.ToString()));


		//식당 방문 횟수 증가
		MainSystem.Load_Login_Count();
		// Each new day counts as one login, raising the saved record and two achievements by one.
		Memory.Instance.Record_Login_Count ++;
		MainSystem.SaveRecord("Record_Login_Count");
		PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_LOGIN_1", 1);
		PlayGameServices.incrementAchievement("ACHIEVEMENT_ID_LOGIN_2", 1);

	}
}
