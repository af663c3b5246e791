/*
 * Sequences the registration scene as a chain of callbacks named by strings. Start hides the
 * banner, finds the scene's ServerTime and connects it, then runs the invite talk, the
 * registration window, and the opening talk in turn. The last step sends analytics events,
 * switches the music, and loads Scene_Camp asynchronously.
 */
using UnityEngine;
using UnityEngine.SceneManagement;


public class script_scene_Regist : MonoBehaviour {
    private ServerTime m_ServerTime;

    // Use this for initialization
    void Start () {
        AdMobAndroid.hideBanner(true);
        if (m_ServerTime == null)
            m_ServerTime = GameObject.FindObjectOfType(typeof(ServerTime)) as ServerTime;
        m_ServerTime.ConnectServerTime();
        StartRegistScene();
	}

    public void StartRegistScene()
    {
        SceneControl.ShowNpcTalk("invite", this.gameObject, "ShowRegistWindow"  );
    }

    void ShowRegistWindow()
    {
        // The registration window calls OnComplete_ChangePlayerInfo back when it closes, whether
        // the player registered or not.
        SceneControl.ShowRegistPlayer(this.gameObject, "OnComplete_ChangePlayerInfo");
    }
    void OnComplete_ChangePlayerInfo()
    {
        SceneControl.ShowNpcTalk("opening", this.gameObject, "OnComplete_LoadNextScene");
    }

    void OnComplete_LoadNextScene()
    {
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.firstTimeExperience("CompleteRegistPlayer");
        IgaworksUnityAOS.IgaworksUnityPluginAOS.Adbrix.retention("CompleteRegistPlayer");
        script_system_Sound.PlayBGM_Main( 2 );
        SceneManager.LoadSceneAsync("Scene_Camp");
    }
}
