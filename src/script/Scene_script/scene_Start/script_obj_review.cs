/*
 * Shows a review prompt popup. Start flags OpenWindow[2], attaches to "UI Root", and scales the
 * panel in. Both "go review" and "never again" save ReviewState before closing. Closing resets
 * ServerTime.PlayTime and scales the panel out, then clears the flag and destroys the object.
 */
using UnityEngine;

public class script_obj_review : MonoBehaviour {
    public GameObject m_obj_Panel;

    // Use this for initialization
    void Start()
    {
        Memory.Instance.OpenWindow[2] = true;
        this.transform.parent = GameObject.Find("UI Root").transform;
        this.transform.localPosition = new Vector2( 0, 0 );
        this.transform.localScale = new Vector3( 1, 1, 1 );
        script_system_Sound.PlaySE_ID( 3 );
        iTween.ScaleTo( m_obj_Panel, iTween.Hash( "x", 1, "y", 1, "time", 0.3f, "easeType", "easeOutQuad" ));
    }

    public void OnClick_GoReview()
    {
        // This opens the review page and then runs the same save-and-close path as "never again".
        Application.OpenURL(MainSystem.Load_SettingDB("setting_url_review_aos"));

        SaveReviewState();
        return;
    }

    public void OnClick_NextTime()
    {
        script_system_Sound.PlaySE_ID( 0 );
        ServerTime.PlayTime = 0;
        iTween.ScaleTo( m_obj_Panel, iTween.Hash( "x", 0, "y", 0, "time", 0.1f, "easeType", "easeOutQuad", "oncompletetarget", this.gameObject, "oncomplete", "OnComplete_Destory" ));
    }

    /// <summary>
    /// 리뷰다시 보여주지 않기 버튼 클릭했을 때 
    /// </summary>
    public void OnClick_NeverAgain()
    {
        SaveReviewState();
        return;
    }

    private void SaveReviewState()
    {
        Save.SaveBool("ReviewState", true);
        this.OnClick_NextTime();
    }
    void Update()
    {
        // Escape closes the popup only while its window flag is set and no server connection is in
        // progress.
        if (Input.GetKeyDown(KeyCode.Escape) && Memory.Instance.OpenWindow[2] && !Memory.Instance.SVConnecting )
        {
            this.OnClick_NextTime();
        }
    }

    void OnComplete_Destory()
    {
        // The flag is cleared only after the scale-out tween finishes.
        Memory.Instance.OpenWindow[2] = false;
        Destroy( this.gameObject );
    }
}
