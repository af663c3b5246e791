/*
 * Shows a scrolling staff credits roll. Start disables the UICamera on "UI_Camera" if one exists,
 * lowers the main music channel, and starts a sub track. It then builds the label text from
 * db_staff rows and begins scrolling. Update moves the list upward until the marker sprite reaches
 * a set height. Closing restores the camera and music, grants an item only if the roll finished,
 * and destroys the object.
 */
using UnityEngine;
using System.Collections.Generic;

using OwlDataAssetComponent;

public class script_staff : MonoBehaviour
{
    public GameObject m_staff_list;
    public UILabel m_staff_label;
    public UISprite m_syderex;
    public float m_scroll_spd = 10f;

    private Vector3 list_position = Vector3.zero;
    private Vector3 m_line_scale = new Vector3(0f, 1f, 1f);
    private UICamera m_main_uicamera;

    private bool m_touched;
    private bool m_check_start;
    private bool m_staff_end;
    
    void Start()
    {
        if (GameObject.Find("UI_Camera"))
        {
            m_main_uicamera = GameObject.Find("UI_Camera").GetComponent<UICamera>();
            m_main_uicamera.enabled = false;
        }

        script_system_Sound.SetVolume( Memory.Instance.MainBGM_Chanel, 0.001f, 2f );
        script_system_Sound.PlayBGM_Sub( 3 );

        Dictionary<int,Dictionary<string,string>> l_staff_DB = OwlDataAssetManager.Instance.FindData( "db_staff", "get", "1" );
        // Starting from null works because string concatenation treats null as empty; with zero
        // rows the label text stays null.
        string l_str = null;
        // Rows are read by int keys 0 to Count-1. A row with color c and title t becomes "[c]t[-]"
        // plus a newline, and a "-" title becomes a blank line.
        for (int i = 0; i < l_staff_DB.Count; i++)
        {
            if ( l_staff_DB[i]["title"] == "-" )
            {
                l_str += System.Environment.NewLine;
            }
            else
            {
                l_str += string.Format("[{0}]{1}[-]"
                                        , l_staff_DB[i]["color"]
                                        , l_staff_DB[i]["title"] );
            }
            l_str += System.Environment.NewLine;
        }
        m_staff_label.text = l_str;
        this.OnComplete_Start();
    }

    void OnComplete_Start()
    {
        this.m_check_start = true;
        this.m_touched = true;
    }

    void Update()
    {
        if (this.m_check_start)
        {
            // list_position starts at zero, so the list's x and z are forced to 0. At speed 10, y
            // rises by 10 units per second regardless of frame rate.
            this.list_position.y += m_scroll_spd * Time.deltaTime;
            m_staff_list.transform.localPosition = list_position;

            // Scrolling stops once the marker sprite's world y reaches 2026; only then is
            // m_staff_end set.
            if (this.m_syderex.transform.position.y >= 2026 )
            {
                this.m_staff_end = true;
                this.m_check_start = false;
            }
        }
    }
    public void OnClick_Close()
    {
        // m_touched is set from Start through OnComplete_Start, so a close request before Start
        // runs is ignored.
        if (this.m_touched == false)
            return;

        EndStaff();
    }

    void EndStaff()
    {
        if (m_main_uicamera)
        {
            m_main_uicamera.enabled = true;
        }
        script_system_Sound.StopBGM_Sub();
        script_system_Sound.PlayBGM_ResumeMain();
        // Closing early skips the reward.
        if (m_staff_end == true)
        {
            MainSystem.Get_Item("latter", "702", 1, true, false, true);
            MainSystem.Save_UserInvenToLocal();
        }
        Destroy(this.gameObject);
    }
}
