using UnityEngine;
//=======================================================
// 사운드 재생 스크립트
// scene_game 에 붙어있으며, 일단 게임씬에서만 사용함.
// 다른 씬에서 사운드를 사용하려면 object prefab을 설정해야함.
//=======================================================
public class script_system_Sound : MonoBehaviour {
	
	/// <summary>
	/// These static lists are shared across scenes. The first instance to initialise fills them,
	/// and later ones are ignored.
	/// </summary>
	public static AudioClip[] SET_BGM_LIST = null;	// BGM 리스트
	public static AudioClip[] SET_SE_LIST = null;	// SE 리스트
	
	// BGM 파일을 넣어주세요.
	// 파일을 넣어주면 bgm_index 번호로 파일 구분 가능.
	// 0번 : Bgm_InGame
	public AudioClip[] BGM_LIST = new AudioClip[0];

	// 효과음 파일을 넣어주세요.
	// 파일을 넣어주면 se_index 번호로 파일 구분 가능.
	// 0번 : SE_Touch   // 터치
	public AudioClip[] SE_LIST = new AudioClip[0];
				
	void Start () 
	{
		StartInitialized(BGM_LIST, SE_LIST);		//정식서버에서는 이걸 해줘야함.
		
		// The sound object survives scene loads, so this Start runs once per spawned instance.
		DontDestroyOnLoad(gameObject);
	}
	
	// 사운드 파일을 초기화 해줍니다.
	public static void StartInitialized(AudioClip[] a_bgm, AudioClip[] a_se)
	{
		// 최초 사운드 설정
		if(SET_BGM_LIST == null)
		{
			SET_BGM_LIST = a_bgm;
		}
		if(SET_SE_LIST == null)
		{
			SET_SE_LIST = a_se;
		}
	}

	//현재 사운드의 볼륨을 설정함.
	public static void SetVolume(int a_chanel, float a_volume, float time = 0)
	{
		// fade
		if(time > 0)
			SoundManager.GetSingleton().SetVolume(a_chanel, a_volume, time);
		else
			SoundManager.GetSingleton().SetVolume(a_chanel, a_volume);
	}

	//메인으로 사용하는 bgm을 재생함.
	public static void PlayBGM_Main(int bgm_index)
	{
		// 재생되고 있는 bgm이 있으면 종료
		SoundManager.GetSingleton().StopChannel(Memory.Instance.MainBGM_Chanel);
		
		// The previous channel is passed in, and the channel actually used is stored back.
		// bgm_index must lie within SET_BGM_LIST.
		Memory.Instance.MainBGM_Chanel = SoundManager.GetSingleton().PlayClip(SET_BGM_LIST[bgm_index], true, Memory.Instance.MainBGM_Chanel);

		SetVolume(Memory.Instance.MainBGM_Chanel, Memory.Instance.VolumeBGM);			
	}	// public static void PlayBGM_Main(int bgm_index)
	
	//메인 bgm 재생을 중단함.
	public static void StopBGM_Main()
	{
		SoundManager.GetSingleton().StopChannel(Memory.Instance.MainBGM_Chanel);
	}	// public static void StopBGM_Main()

	//호버유닛들이 죽었을 때 발생하는 BGM을 재생함.
	public static int PlayBGM_Sub(int bgm_index)
	{
		Memory.Instance.SubBGM_Chanel = 
			SoundManager.GetSingleton().PlayClip(SET_BGM_LIST[bgm_index], true, Memory.Instance.SubBGM_Chanel);
		
		SetVolume(Memory.Instance.SubBGM_Chanel, Memory.Instance.VolumeBGM);			

		return Memory.Instance.SubBGM_Chanel;		
	}	// PlayBGM_Sub(int bgm_index)
	
	//호버유닛의 BGM 재생을 중단함. 
	public static void StopBGM_Sub()
	{
		// A negative channel means no sub BGM is playing.
		if(Memory.Instance.SubBGM_Chanel >= 0)
		{
			SoundManager.GetSingleton().StopChannel(Memory.Instance.SubBGM_Chanel);
		}
	}
	
	public static void StopBGM_Sub(int a_chanel)
	{
		if(a_chanel >= 0)
		{
			SoundManager.GetSingleton().StopChannel(a_chanel);
		}
	}

	//메인 BGM을 다시 재생함.
	public static void PlayBGM_ResumeMain()
	{
		// Main BGM was never stopped, only quieted, so it is just faded back to VolumeBGM over 1
		// s.
		StopBGM_Sub();
		SetVolume(Memory.Instance.MainBGM_Chanel, Memory.Instance.VolumeBGM, 1f);
	}	// public static void PlayBGM_ResumeMain()

	//index에 해당하는 효과음을 재생함.
	public static void PlaySE_ID(int se_index)
	{
		// Each effect is requested on channel 0, and its volume is applied to whichever channel
		// PlayClip returns.
		int se_chanel = SoundManager.GetSingleton().PlayClip(SET_SE_LIST[se_index], false, 0);
		SetVolume(se_chanel, Memory.Instance.VolumeSE);
	}

//===============================================
// 모든 사운드를 일시 정지 시킬 때 발동합니다.(ex)종료)
//===============================================
	public static void Pause_Main_BGM()
	{
		Debug.Log("script_system_Sound.Pause_Sound");

		// Both BGM channels fade to 0.001 over 0.5 s; Resume_Main_BGM fades them back to
		// VolumeBGM.
		SetVolume(Memory.Instance.MainBGM_Chanel, 0.001f, 0.5f);
		SetVolume(Memory.Instance.SubBGM_Chanel, 0.001f, 0.5f);
	}

// 다시 사운드를 재생할 때 발동합니다.(ex 종료시 돌아올 때 발동)
	public static void Resume_Main_BGM()
	{
		Debug.Log("script_system_Sound.Resume_Sound");

		SetVolume(Memory.Instance.MainBGM_Chanel, Memory.Instance.VolumeBGM, 0.5f);
		SetVolume(Memory.Instance.SubBGM_Chanel, Memory.Instance.VolumeBGM, 0.5f);
	}

}
