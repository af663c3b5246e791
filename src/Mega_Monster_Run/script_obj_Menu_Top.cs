/*
 * Keeps the top menu bar showing action points, money, stars and a high score, and runs the action
 * point recharge clock. Awake copies the inspector labels and buttons into static fields so the
 * static methods can reach them from any script. Start connects the server clock and loads the
 * saved time of the last point gained. Once SyncDiviceTIme opens the clock, Update adds one point
 * per charge period, shows the countdown and refreshes the bar each second. Change_AP, Use_AP and
 * Get_AP_Bonus change the points and save them, and pausing the app schedules a push message for
 * when points would be full.
 */
using UnityEngine;
using OwlCodeExtensions;
using IgaworksUnityAOS;


public class script_obj_Menu_Top : MonoBehaviour
{
	public UILabel m_lbl_AP;
	public UILabel m_lbl_Money;
	public UILabel m_lbl_Star;

	/// <summary>
	/// Add buttons; OnOff_AddCoast_Buttons reaches indices 0 to 2, so the assigned array needs at
	/// least three entries.
	/// </summary>
	public GameObject[] m_btn_AddCoast = new GameObject[3];

	public UILabel m_lbl_Time;
	public UILabel m_lbl_UserLv;
	public UILabel m_lbl_UserExp;
	public UISprite m_obj_UserExpBar;
	public UILabel m_lbl_UserClass;
	public UILabel m_lbl_highscore_cook;

	private bool m_start_clock;
	/// <summary>
	/// Server timestamp from which the current charge period counts, kept static so every bar and
	/// the static methods share one clock.
	/// </summary>
	private static double m_load_Time;

	/// <summary>
	/// Static copies of the inspector references, filled by StartInitialized from Awake; if several
	/// bars exist, the last one awakened is the one the static methods write to.
	/// </summary>
	public static UILabel set_lbl_AP;
	public static UILabel set_lbl_Money;
	public static UILabel set_lbl_Star;
	public static UILabel set_lbl_HighScore;
	private static script_obj_NpcMenu m_NpcMenu = null;
	private static ServerTime m_ServerTime;
	private static script_obj_DailyEvent m_obj_Daily_Event;
	private static GameObject[] set_btn_AddCoast = new GameObject[3];
	/// <summary>
	/// Seconds since the last bar redraw; Update redraws once this reaches 1 and then resets it.
	/// </summary>
	static float m_timer = 0;
	/// <summary>
	/// Seconds until the next point, kept by Update and read by SetPushTime; it is 0 while points
	/// are full.
	/// </summary>
	private static double rest_sec = 0;
	/// <summary>
	/// Gates the clock in Update; SyncDiviceTIme sets it, and resuming the app clears it so
	/// counting waits for the next sync.
	/// </summary>
	private static bool StartAPTimer = false;

	private void Awake()
	{
		StartInitialized(m_btn_AddCoast, m_lbl_AP, m_lbl_Money, m_lbl_Star,
		                 m_lbl_UserLv, m_lbl_UserClass, m_lbl_UserExp, m_obj_UserExpBar,
		                 m_lbl_highscore_cook);
		
		// Looked up only while still null, so a later bar reuses what an earlier one found.
		if (m_ServerTime == null) {
			m_ServerTime = FindObjectOfType<ServerTime> ();
		}
		if (m_obj_Daily_Event == null) {
			m_obj_Daily_Event = FindObjectOfType<script_obj_DailyEvent>();
		}
	}

	void Start () {
		m_ServerTime.ConnectServerTime ();
		if(GameObject.Find("Panel_CampNpc")){
			m_NpcMenu = FindObjectOfType<script_obj_NpcMenu>();
		}
	
		m_load_Time = MainSystem.Load_AP_Time();

		Debug.Log("scene no : "+Memory.Instance.NowScene);

		// In scene 1 the high score box is moved 6 units right and made 38 high, and the label
		// gets font size 20, shrinks to fit and fills its parent.
		if(Memory.Instance.NowScene == 1){
			set_lbl_HighScore.parent.transform.localPosition = new Vector3(set_lbl_HighScore.parent.transform.localPosition.x + 6, set_lbl_HighScore.parent.transform.localPosition.y, set_lbl_HighScore.parent.transform.localPosition.z);
			set_lbl_HighScore.parent.GetComponent<UIWidget>().height = 38;
			set_lbl_HighScore.overflowMethod = UILabel.Overflow.ShrinkContent;
			set_lbl_HighScore.fontSize = 20;
			set_lbl_HighScore.GetComponent<UIWidget>().height = 	set_lbl_HighScore.parent.GetComponent<UIWidget>().height;
			set_lbl_HighScore.GetComponent<UIWidget>().width = 	set_lbl_HighScore.parent.GetComponent<UIWidget>().width;
			set_lbl_HighScore.transform.localPosition = new Vector2(-3,0);
		}

	}

	public static void StartInitialized(GameObject[] a_btn, UILabel a_ap, UILabel a_money, UILabel a_star,
	                                    UILabel a_lv, UILabel a_class, UILabel a_exp, UISprite a_expbar, UILabel a_highscore) {
		set_btn_AddCoast = a_btn;
		set_lbl_AP = a_ap;
		set_lbl_Money = a_money;
		set_lbl_Star = a_star;
		set_lbl_HighScore = a_highscore;
	}
	public static void OnOff_AddCoast_Buttons(bool a_on_off = true) {
		set_btn_AddCoast[0].SetActive(a_on_off);
		set_btn_AddCoast[1].SetActive(a_on_off);
		set_btn_AddCoast[2].SetActive(a_on_off);
	}

	public static void ViewMenuTop_Info() {
		set_lbl_AP.text = Memory.Instance.User_AP+"+"+Memory.Instance.User_AP_Bonus;
		set_lbl_Money.text = Memory.Instance.User_Money.ToString();
		set_lbl_Star.text = Memory.Instance.User_Star.ToString();
		
		// Both high scores go into the text DB format, HighScore(1) as the first argument and
		// HighScore(0) as the second.
		if (set_lbl_HighScore != null) {
			set_lbl_HighScore.text =  string.Format(MainSystem.Load_StringFromTextDB("txt_camp_menu_highscore"),
			                                        MainSystem.Load_HighScore(1), MainSystem.Load_HighScore(0));
		}
		
		if(m_NpcMenu != null) {
			m_NpcMenu.CheckPoint1();
			m_NpcMenu.CheckPoint4();
		}
		
	}

	/// <summary>
	/// Going to background schedules the push message; coming back stops the clock and reconnects
	/// the server clock, so counting resumes only from a fresh server time.
	/// </summary>
	void OnApplicationPause(bool pauseStatus) {
		if (pauseStatus) {
			SetPushTime();
		} else {
			StartAPTimer = false;
			m_ServerTime.ConnectServerTime();
		}
	}
	/// <summary>
	/// The push fires after the points still missing beyond the one in progress, each a full charge
	/// period, plus the seconds left on the current one. Example: max 10, points 7, charge 300,
	/// rest_sec 120 gives rest_ap 2 and 2*300+120 = 720 seconds. Nothing is scheduled when points
	/// are full (rest_sec 0) or when the saved push setting is disabled.
	/// </summary>
	public static void SetPushTime() {
		if (rest_sec > 0 && !Load.LoadBool("PushSettingDisable")) {
			int rest_ap = Memory.Instance.User_AP_MAX - Memory.Instance.User_AP;
			rest_ap--;
			if (rest_ap < 1) {
				rest_ap = 0;
			}
			int showTime = rest_ap * (int)Memory.Instance.User_AP_ChargeTime;
			showTime += (int)rest_sec;
			IgaworksUnityPluginAOS.LiveOps.setNormalClientPushEvent(showTime, MainSystem.Load_StringFromTextDB("txt_push_complete_ap"),
			                                                       1, false);
		}
	}

	public static void CheckDailyReward(GameObject a_target, string a_method) {
		if (m_obj_Daily_Event != null) {
			m_obj_Daily_Event.Check_Daily_Event(a_target, a_method);
		}
	}

	/// <summary>
	/// Adds the points earned while away, in whole charge periods. Example: saved time 1000, charge
	/// 300, server time 1750 gives interval 750, 2 points and a remainder of 150.
	/// </summary>
	public static void SyncDiviceTIme() {
		m_load_Time = MainSystem.Load_AP_Time ();
		
		if (m_load_Time + Memory.Instance.User_AP_ChargeTime < ServerTime.TimeStamp) {
			int interval = (int)(ServerTime.TimeStamp - m_load_Time);
			int getAP = interval / (int)Memory.Instance.User_AP_ChargeTime;
			int rest_interval = interval % (int)Memory.Instance.User_AP_ChargeTime;
			
			Memory.Instance.User_AP += getAP;
			
			// At max the clock restarts from now; otherwise the remainder is kept, so in the
			// example the saved time becomes 1600 and the next point comes at 1900.
			if (Memory.Instance.User_AP >= Memory.Instance.User_AP_MAX) {
				Memory.Instance.User_AP = Memory.Instance.User_AP_MAX;
				m_load_Time = ServerTime.TimeStamp;
			}else{
				m_load_Time = ServerTime.TimeStamp - rest_interval;
			}
			
			MainSystem.Save_AP();
			MainSystem.Save_AP_Time(m_load_Time.ToString());
			ViewMenuTop_Info();
		}
		StartAPTimer = true;
	}

	void Update() {
		// Escape opens the quit prompt only when the equipment, quest and menu windows are all
		// closed.
		if(Input.GetKeyDown(KeyCode.Escape)
		   && Memory.Instance.OpenWindow[(int)Memory.WindowName.EQUIPMENT] == false
		   && Memory.Instance.OpenWindow[(int)Memory.WindowName.QUEST] == false
		   && Memory.Instance.OpenWindow[(int)Memory.WindowName.MENU] == false)
		{
			SceneControl.ShowQuit();
		}
		if (!StartAPTimer) {
			return;
		}
		// When points are full the countdown is blanked and rest_sec is zeroed, so no push message
		// is scheduled.
		if (Memory.Instance.User_AP >= Memory.Instance.User_AP_MAX) {
			m_lbl_Time.text = " ";
			rest_sec = 0;
		} else {
			// rest_sec is taken before the tick check, so on the frame a point is added the label
			// shows the value from before the restart.
			rest_sec = m_load_Time + Memory.Instance.User_AP_ChargeTime - ServerTime.TimeStamp;
			
			// When a period ends one point is added and the clock restarts from the current
			// timestamp, so any overshoot in this frame is dropped.
			if (m_load_Time + Memory.Instance.User_AP_ChargeTime <= ServerTime.TimeStamp) {
				Memory.Instance.User_AP++;
				MainSystem.Save_AP();
				m_load_Time = ServerTime.TimeStamp;
				MainSystem.Save_AP_Time(m_load_Time.ToString());
			}
			
			// Minutes and seconds with two digits each; 125 seconds shows as "02:05".
			m_lbl_Time.text = string.Format("{0:D2}:{1:D2}", Mathf.FloorToInt((float) rest_sec/60), Mathf.FloorToInt((float) rest_sec%60));
		}
		
		if (m_timer >= 1) {
			ViewMenuTop_Info();
			m_timer = 0;
		}
		m_timer += Time.deltaTime;
	}

	//스토어씬으로 이동
	public void OnClick_ItemBuy(string a_btn_name) {
		SceneControl.ShowStore(a_btn_name);
	}
	
	/// <summary>
	/// Adding: points above max move into the bonus, e.g. max 10, points 8, add 5 gives points 10
	/// and bonus +3, and the clock time is set to 0. Removing: the bonus pays first, e.g. bonus 2
	/// and cost 5 gives bonus 0 and Use_AP(3).
	/// </summary>
	public static void Change_AP (int a_ap, bool a_plus = true) {
		if (a_plus) {
			Memory.Instance.User_AP += a_ap;
			if (Memory.Instance.User_AP > Memory.Instance.User_AP_MAX) {
				Memory.Instance.User_AP_Bonus += Memory.Instance.User_AP - Memory.Instance.User_AP_MAX;
				Memory.Instance.User_AP = Memory.Instance.User_AP_MAX;
				m_load_Time = 0;
			}
		} else {
			int apBonus = 0;
			if (Memory.Instance.User_AP_Bonus > 0) {
				apBonus = Memory.Instance.User_AP_Bonus - a_ap;
				if (apBonus >= 0) {
					Memory.Instance.User_AP_Bonus = apBonus;
				} else {
					Memory.Instance.User_AP_Bonus = 0;
					Use_AP(apBonus*-1);
				}
			} else {
				Use_AP(a_ap);
			}
		}
		MainSystem.Save_AP();
		ViewMenuTop_Info();
	}
	/// <summary>
	/// When spending from full, the clock starts now and is saved first, because while full Update
	/// never moves m_load_Time forward.
	/// </summary>
	public static void Use_AP(int a_ap) {
		if (Memory.Instance.User_AP == Memory.Instance.User_AP_MAX) {
			m_load_Time = ServerTime.TimeStamp;
			MainSystem.Save_AP_Time(m_load_Time.ToString());
		}
		Memory.Instance.User_AP -= a_ap;
	}
	/// <summary>
	/// Changes only the bonus; the saved clock time is written back unchanged.
	/// </summary>
	public void Get_AP_Bonus (int a_ap) {
		Memory.Instance.User_AP_Bonus += a_ap;
		MainSystem.Save_AP();
		MainSystem.Save_AP_Time(m_load_Time.ToString());
		ViewMenuTop_Info();
	}

	public void OnClick_Equip() {
		SceneControl.ShowEquipment();
	}
	
}
