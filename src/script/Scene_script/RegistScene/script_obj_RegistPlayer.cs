/*
 * Runs the player registration window. ShowRegist attaches the window to "UI Root", names the
 * avatar grid entries from a comma-separated setting, destroys any entries beyond that list, and
 * slides the panel in. The name field feeds OnChanged_PlayerName, and the confirm button either
 * shows an alert or opens a confirm dialog. On confirmation, the chosen avatar and name are
 * written to Memory and saved with the first-login record. OnClick_Close then notifies the caller
 * through SendMessage and slides the panel out, destroying it when the tween completes.
 */
using UnityEngine;

public class script_obj_RegistPlayer : MonoBehaviour {
    public GameObject m_Panel;       // 오브젝트 선택창
    public UIPanel m_scroll_view;
    public GameObject m_list_grid;   // 오브젝트를 담음
    
    private string set_name;
    private bool m_check_account;
    private GameObject m_target;
    private string m_method;
    // Use this for initialization
    public void ShowRegist( GameObject a_target, string a_method )
    {
        // These are kept for OnClick_Close, which sends m_method to m_target once registration
        // ends.
        m_target = a_target;
        m_method = a_method;
        this.transform.parent = GameObject.Find("UI Root").transform;
        this.transform.localPosition = new Vector2( 0, 0 );
        this.transform.localScale = new Vector3( 1, 1, 1 );

        // Grid children are matched to list entries by index; a child with no entry is destroyed.
        // Destroy is deferred to the end of the frame, so GetChild indices stay valid for the rest
        // of the loop.
        string[] l_set_array = MainSystem.Load_SettingDB("setting_regist_avata_list").Split(',');
        int l_count = m_list_grid.transform.childCount;
        for( int l_no = 0; l_no < l_count; l_no++ )
        {
            GameObject l_avata = m_list_grid.transform.GetChild( l_no ).gameObject;
            if( l_no < l_set_array.Length )
            { 
                l_avata.name = l_set_array[ l_no ].Trim();
                l_avata.transform.FindChild("UISprite_Face").GetComponent<UISprite>().spriteName = string.Format("head_{0}", l_set_array[ l_no ].Trim() );
            }
            else{
                Object.Destroy( l_avata );
            }
        }

        // 등장
        iTween.MoveTo(m_Panel, iTween.Hash("delay", 1 , "y", 0, "easeType", "easeInOutQuad", "time", 0.3f, "islocal", true));
    }
    
    public void OnChanged_PlayerName( string a_str)
    {
        this.set_name = a_str;
    }
    
    public void OnClick_RegistConfirm()
    {
        script_system_Sound.PlaySE_ID(0);
        if (string.IsNullOrEmpty(this.set_name) == true)
        {
            SceneControl.ShowAlert("txt_regist_alert1", "txt_system_ok", null, null);
            return;
        }
        else
        {
            // The callback names are passed as strings, so they must match Sendmessage_Confirm and
            // Sendmessage_Cancel exactly.
            SceneControl.ShowConfirm("txt_regist_alert2", "txt_system_ok", "txt_system_cancel", this.gameObject, "Sendmessage_Confirm", "Sendmessage_Cancel");
        }
    }
    
    private void Sendmessage_Confirm()
    {
        // The scroll offset is divided by 84 overall and rounded to get the avatar index. For
        // example, an offset of 168 gives 8 and then index 2. Negative offsets are clamped to 0.
        float l_offset = m_scroll_view.clipOffset.x / 21f;
        int l_index = Mathf.RoundToInt(l_offset / 4f);
        if (l_index < 0)
        {
            l_index = 0;
        }
        Memory.Instance.User_Avata = m_list_grid.transform.GetChild(l_index).name;
        Memory.Instance.User_Name = this.set_name;
        

        MainSystem.Get_Item("avata", Memory.Instance.User_Avata, 1, true, true, false);
        MainSystem.Init_UserData();
        MainSystem.Save_UserInvenToLocal();

        System.DateTime l_nowDateTime;
        l_nowDateTime = ServerTime.m_DateTime;
        // Month and day are zero-padded to two digits, so month 3 becomes "03".
        Memory.Instance.Record_First_Login = string.Format("{0}/{1:D2}/{2:D2}", l_nowDateTime.Year, l_nowDateTime.Month, l_nowDateTime.Day );
        Memory.Instance.Record_Best_DMG_Monster = MainSystem.Load_StringFromTextDB("txt_system_none");
        MainSystem.SaveRecord(null);

        OnClick_Close();
    }
    private void Sendmessage_Cancel()
    {
        Debug.Log("Cancel");
    }
    public void OnClick_Close()
    {
        if (m_target != null)
        {
            // DontRequireReceiver avoids an error if the target has no matching method.
            m_target.SendMessage(this.m_method, SendMessageOptions.DontRequireReceiver);
        }
        // CloseWindow is called by name when the slide-out finishes, so the object survives until
        // the animation ends.
        iTween.MoveTo(m_Panel, iTween.Hash("y", 600, "easeType", "easeInOutQuad", "time", 0.3f, "islocal", true, "oncompletetarget", this.gameObject, "oncomplete", "CloseWindow"));

    }

    void CloseWindow()
    {
        Destroy(this.gameObject);	// 삭제
    }
}
