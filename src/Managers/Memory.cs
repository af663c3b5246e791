using UnityEngine;
using System.Collections.Generic;

// 다른 Class에서 불러올 변수
public class Memory
{
	// 로그인
	public string AppVersion = "0";

	// 게스트 플레이어 체크
	public bool GUEST_Player = false;

	// 플레이어 PID
	public string User_PID = "";

	// 플레이어 UID
	public string User_UID = "";

	// 계정 닉네임
	public string User_Name;

	// 보유 G
	public int User_Money = 100;

	// 보유 S
	public int User_Star = 5;

	// 보유 AP
	public int User_AP = 10;

	// 초기 AP
	public int User_AP_Bonus;

	// 직업
	public int User_Class = 1;

	// 레벨
	public int User_Lv = 1;

	// 캐릭터 체력
	public int User_Hp;

	// 캐릭터 최대체력
	public int User_Mhp;

	// 공격력
	public int User_Atk;

	// 방어력
	public int User_Def;

	// 장비 부가 공격력
	public int User_Atk_Equip;

	// 장비 부가 방어력
	public int User_Def_Equip;


	// 경험치
	public int User_Exp;

	// 경험치 보유량
	public int User_ExpNext;

	// 아바타
	public string User_Avata = "101";

	// 주 무기
	public string User_Equip_Main = "0";

	// 보조 무기
	public string User_Equip_Sub = "0";

	// 몸통 장비
	public string User_Equip_Body = "0";

	// 머리 장비
	public string User_Equip_Head = "0";

	// 인벤토리 용량
	public int User_Bag_Max;

	// 장착템 인벤토리 용량
	public int User_BagEquip_Max;

	// 제조도구 레벨
	public Dictionary<string, int> User_Tool_Level = new Dictionary<string, int>(){{"tui",0},{"nam",0},{"pan",0},{"oven",0}};

	// 장착장비 추가 옵션
	public Dictionary<string, int> User_Equip_Option = new Dictionary<string, int>(){{"all",0},{"kor",0},{"jpn",0},{"chn",0},{"eng",0},{"tui",0},{"nam",0},{"pan",0},{"oven",0}};

	// 유저 인벤토리
	public Dictionary<string,string> User_Inven = new Dictionary<string, string>();
	// 유저 장비템 인벤토리
	public Dictionary<string,string> User_InvenEquipment = new Dictionary<string, string>();
	// 유저 상점 인벤토리
	public List<string> User_ShopCreateList = new List<string>();
	// 유저 도감 인벤토리 (향신료)
	public List<string> User_Dogam_Mate = new List<string>();
	// 유저 도감 인벤토리 (몬스터)
	public List<string> User_Dogam_Monster = new List<string>();
	// 유저 필드 상자
	public List<string> User_FieldBox = new List<string>();

	// 치트 키
	public bool DoNotConsume = false;
	public bool TestConsumeAll = false;
	/// <summary>
	/// Uploaded as its ToString() text under "iap_banner". On restore that text goes to the local
	/// save under "IAP_DELETE_ADS", not back into this field.
	/// </summary>
	public bool IAP_Banner = false;

	/*
	 * 게임 기록
	 * */
	// 처음 로그인 한 날
	public string Record_First_Login = string.Empty;
	// 로그인 횟수
	public int Record_Login_Count = 0;
	// 최대 DMG 기록
	public int Record_Best_DMG = 0;
	// 최대 DMG를 낸 몬스터 기록
	public string Record_Best_DMG_Monster = string.Empty;
	// 전투 기록 몬스터 처치 수
	public int Record_Battle_Kill_monster = 0;
	// 전투 기록 보스 처치 수
	public int Record_Battle_Kill_boss = 0;
	// 전투 기록 유저 처치 수
	public int Record_Battle_Kill_player = 0;
	// 수집 기록 아이템 획득 수
	public int Record_Field_Get_Item = 0;
	// 제조 기록 제조 시행 횟수
	public int Record_Cook_Count = 0;
	// 제조 기록 제조 한 성공 등급별
	public int Record_Cook_grade_1 = 0;
	/// <summary>
	/// Each grade counter is saved and restored under "record_cookgradeN" with the same N.
	/// </summary>
	public int Record_Cook_grade_2 = 0;
	public int Record_Cook_grade_3 = 0;
	public int Record_Cook_grade_4 = 0;
	public int Record_Cook_grade_5 = 0;
	// 제조 기록 주 무기
	public int Record_Create_main = 0;
	// 제조 기록 보조 무기
	public int Record_Create_sub = 0;
	// 제조 기록 머리
	public int Record_Create_head = 0;
	// 제조 기록 몸
	public int Record_Create_body = 0;
	// 동영상광고 스킵 횟수
	public int Record_VideoAds_View = 0;
	// 백업 횟수
	public int Record_Backup_Count = 0;
	// 제조 레시피 리스트
	public List<string> History_Cook = new List<string>();

	// 서버 연결 상태
	public bool SVConnecting = false;
	// 네트워크 연결 팝업
	public GameObject OBJ_Connect = null;
	// 열려있는 창들 리스트
	public bool[] OpenWindow = new bool[4];
	public enum WindowName { EQUIPMENT, QUEST, MENU }
	// GPGS 얼럿 상태
	public bool GPGS_Alert_Show = false;
	// 지금 보고있는 씬
	public int NowScene = 0;
	// 최대 레벨
	public int User_MaxLv = 0;
	// 지역 변수
	public string SET_PATH = "";
	// 패스 업로드 옵션
	public bool Dev_PassSV = false;
	// 치트 옵션
	public bool Dev_Cheat = false;
	// 탐험모드 DB 업데이트
	public bool DB_Update = true;
	// 서버 주소
	public string Server_Resource = "";
	// 지역
	public string Device_Language = string.Empty;
	// 서버 주소
	public string Server_URL = string.Empty;
	// 게스트 상태
	public bool GUESTMODE;
	// 설정 파일 불러옴
	public bool UserDataLoad = false;
	// 게임 로그
	public List<string> GameLog = new List<string>();
	// 서버 비정상접속 확인용
	public string Check_Client_Version = string.Empty;
	public string Check_Client_Version_Folder = string.Empty;
	// 현재 맵 번호
	public string User_Now_Map = "0";
	// 리더보드 통합 인덱스
	public string LeaderBoardID_HighPoint = string.Empty;
	// BGM 채널
	public int MainBGM_Chanel = 1;
	public int SubBGM_Chanel = 2;
	// SE 볼륨
	public float VolumeSE = 1.0f;
	// BGM 볼륨
	public float VolumeBGM= 1.0f;
	// 터치 효과
	public bool HideTouchFX = false;
	// 최대 AP
	public int User_AP_MAX = 0;
	// 회복 시간
	public double User_AP_ChargeTime = 300;
	// 최대 가방
	public int Inven_Count_Max = 300;
	// 전면으로 광고
	public bool AD_CAMP_FULLSCREEN = false;
	// 탐색 게임의 기본 속도
	public string Field_Game_Speed = "Speed_1";
	// 제조 도구 위치 값
	public Dictionary<string,float> CookList_Pos = new Dictionary<string,float>(){{"tui",0},{"nam",0},{"pan",0},{"oven",0}};
	// 선택 중인 지역
	public string FieldList_index = "1";
	// 보여줄 시나리오 인덱스
	public string Show_story = string.Empty;
	// 탐색 게임 내 몬스터 속도
	public float Field_Monster_speed = 0;
	public float Field_Player_speed = 0;
	// 보여줄 지역 불러오기용
	public bool Show_Field_List = false;
	// 미리 불러온 유저 레벨 생성
	public List<int> Level = new List<int>();
	// 랜덤으로 광고를 보여줄 카운트
	public int AD_COUNT = 0;
	// 최초 불러온 동영상 광고 리스트
	public List<string> VideoAds = new List<string>();
	// 최초 불러온 전면 광고 리스트
	public List<string> InterstitailAds = new List<string>();
	// 최초 불러온 배너 광고 리스트
	public List<string> BannerAds = new List<string>();
	// 터치 피버
	public int Touched_Fung = 0;

	// 제조 타임어택의 시작과 끝
	public int TimeAttackCooking = 0;



	// 싱글톤
	private Memory() {
	}

	// 인스턴스
	private static readonly Memory instance =  new Memory();

	/// <summary>
	/// Built once at type initialization, and the constructor is private, so every screen shares
	/// this one state. GetUserData replaces the inventory, dogam, create and field-box collections
	/// with new objects, so read them through Instance instead of keeping an old reference.
	/// </summary>
	public static Memory Instance
	{
		get
		{
			return instance;
		}
	}
}
