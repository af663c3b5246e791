/*
 * Starts the Play Games plugin at launch, keeps this object alive across scene loads, and turns
 * the plugin's sign-in events into game flow. OnEnable and OnDisable attach and detach the same
 * six plugin events, so those handlers run only while the component is enabled. A successful
 * sign-in asks the title scene, when it is loaded, to recheck its sign-in state. A failed sign-in
 * (when the alert flag is set) or a sign-out ends in an async load of Scene_Update. The remaining
 * handlers for cloud data, achievements and scores log their arguments, and two of the cloud ones
 * also show the returned data in a message box.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class GooglePlayManager : MonoBehaviour
{

    // Use this for initialization
    void Start()
    {
        PlayGameServices.init("YOUR_GPGS_APP_ID", true, true, true);
        // Keeps this object, and with it the event subscriptions, alive through scene changes;
        // otherwise unloading the first scene would destroy it and its OnDisable would detach
        // every handler.
        DontDestroyOnLoad(gameObject);
    }

    // These events are important due to how a roundtrip to mobile
    // can take over a second which will delay the effect of the method call.
    void OnEnable()
    {
        // Each += here has a matching -= in OnDisable, so keep both lists in step when adding or
        // removing an event.
        GPGManager.authenticationSucceededEvent += authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent += authenticationFailedEvent;
        GPGManager.licenseCheckFailedEvent += licenseCheckFailedEvent;
        GPGManager.profileImageLoadedAtPathEvent += profileImageLoadedAtPathEvent;
        GPGManager.finishedSharingEvent += finishedSharingEvent;
        GPGManager.userSignedOutEvent += userSignedOutEvent;
    }


    void OnDisable()
    {
        // Remove all event handlers
        GPGManager.authenticationSucceededEvent -= authenticationSucceededEvent;
        GPGManager.authenticationFailedEvent -= authenticationFailedEvent;
        GPGManager.licenseCheckFailedEvent -= licenseCheckFailedEvent;
        GPGManager.profileImageLoadedAtPathEvent -= profileImageLoadedAtPathEvent;
        GPGManager.finishedSharingEvent -= finishedSharingEvent;
        GPGManager.userSignedOutEvent -= userSignedOutEvent;
    }

    void authenticationSucceededEvent(string param)
    {
        Debug.Log("authenticationSucceededEvent: " + param);

		// Find looks the title scene's object up by name, so this acts only while the title scene
		// is loaded; the object is searched twice, once for the check and once for the call.
		if (GameObject.Find("Scene_Title"))
		{
            GameObject.Find("Scene_Title").GetComponent<script_scene_Title>().CheckGooglePlaySign();
        }
    }

    void authenticationFailedEvent(string error)
    {

        Debug.Log("authenticationFailedEvent: " + error);

        // The alert appears only when Memory's GPGS_Alert_Show flag is set; otherwise a failed
        // sign-in is just logged and the current scene stays.
        if (Memory.Instance.GPGS_Alert_Show == true)
        {
            // GoUpdateScene is handed over as a string together with this gameObject, so it is
            // referenced here by name only and must keep that exact name.
            SceneControl.ShowAlert("txt_googleplay_error", "txt_system_ok", gameObject, "GoUpdateScene");
        }
    }

    void GoUpdateScene()
    {
        // Starts the load without waiting for it; this object is marked DontDestroyOnLoad, so it
        // survives the switch.
        SceneManager.LoadSceneAsync("Scene_Update");
    }
        

    void licenseCheckFailedEvent()
    {
        Debug.Log("licenseCheckFailedEvent");
    }


    void profileImageLoadedAtPathEvent(string path)
    {
        Debug.Log("profileImageLoadedAtPathEvent: " + path);
    }

    void finishedSharingEvent(string errorOrNull)
    {
        Debug.Log("finishedSharingEvent. errorOrNull param: " + errorOrNull);
    }

    void userSignedOutEvent()
    {
        Debug.Log("userSignedOutEvent");
        // Sign-out goes straight to the same update scene as GoUpdateScene, with no alert and no
        // flag check.
        SceneManager.LoadSceneAsync("Scene_Update");
    }

    // cloud save

    void reloadDataForKeyFailedEvent(string error)
    {
        // The cloud-data failure handlers, like this one, only log the error string; no state
        // changes and nothing is retried.
        Debug.Log("reloadDataForKeyFailedEvent: " + error);
    }


    void reloadDataForKeySucceededEvent(string param)
    {
        Debug.Log("reloadDataForKeySucceededEvent: " + param);
    }


    void loadCloudDataForKeyFailedEvent(string error)
    {
        Debug.Log("loadCloudDataForKeyFailedEvent: " + error);
    }


    void loadCloudDataForKeySucceededEvent(int key, string data)
    {
        Debug.Log("loadCloudDataForKeySucceededEvent:" + data);

        // The raw data string is shown to the player as the message text, with the literal "ok" as
        // the second argument.
        SceneControl.ShowMsg(data,"ok");
    }


    void updateCloudDataForKeyFailedEvent(string error)
    {
        Debug.Log("updateCloudDataForKeyFailedEvent: " + error);
    }


    void updateCloudDataForKeySucceededEvent(int key, string data)
    {
        Debug.Log("updateCloudDataForKeySucceededEvent: " + data);

        SceneControl.ShowMsg(data,"ok");
    }


    void clearCloudDataForKeyFailedEvent(string error)
    {
        Debug.Log("clearCloudDataForKeyFailedEvent: " + error);
    }


    void clearCloudDataForKeySucceededEvent(string param)
    {
        Debug.Log("clearCloudDataForKeySucceededEvent: " + param);
    }


    void deleteCloudDataForKeyFailedEvent(string error)
    {
        Debug.Log("deleteCloudDataForKeyFailedEvent: " + error);
    }


    void deleteCloudDataForKeySucceededEvent(string param)
    {
        Debug.Log("deleteCloudDataForKeySucceededEvent: " + param);
    }


	// achievements

    void unlockAchievementFailedEvent(string achievementId, string error)
    {
        // The achievement and score handlers from here down only log their arguments, so success
        // or failure leaves game state unchanged.
        Debug.Log("unlockAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
    }


    void unlockAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
    {
        Debug.Log("unlockAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
    }

    void incrementAchievementFailedEvent(string achievementId, string error)
    {
        Debug.Log("incrementAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
    }


    void incrementAchievementSucceededEvent(string achievementId, bool newlyUnlocked)
    {
        Debug.Log("incrementAchievementSucceededEvent. achievementId: " + achievementId + ", newlyUnlocked: " + newlyUnlocked);
    }


    void revealAchievementFailedEvent(string achievementId, string error)
    {
        Debug.Log("revealAchievementFailedEvent. achievementId: " + achievementId + ", error: " + error);
    }


    void revealAchievementSucceededEvent(string achievementId)
    {
        Debug.Log("revealAchievementSucceededEvent: " + achievementId);
    }


    void submitScoreFailedEvent(string leaderboardId, string error)
    {
        Debug.Log("submitScoreFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
    }


    void submitScoreSucceededEvent(string leaderboardId, Dictionary<string, object> scoreReport)
    {
        Debug.Log("submitScoreSucceededEvent");
    }


    void loadScoresFailedEvent(string leaderboardId, string error)
    {
        Debug.Log("loadScoresFailedEvent. leaderboardId: " + leaderboardId + ", error: " + error);
    }


    void loadScoresSucceededEvent(List<GPGScore> scores)
    {
        // Reads scores.Count, so the list passed in must not be null.
        Debug.Log("loadScoresSucceededEvent " + scores.Count);	
    }


}
