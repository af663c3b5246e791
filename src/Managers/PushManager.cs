using UnityEngine;

public class PushManager : MonoBehaviour
{
    /// <summary>
    /// Static so the static ShowLocalPush can reach it without a PushManager instance.
    /// </summary>
    public static NotificationService notificationService = new NotificationService();

    private bool inited = false;

    // This must be in a Monobehaviour in order to work on Android
    void Start()
    {
        Init();
    }


    void Init()
    {
        // we only wan't to init once
        if (!inited)
        {
            notificationService.Init();

            inited = true;
        }
    }

    // the operating system wakes up our application from the background
    void OnApplicationPause(bool pause)
    {
        if (!pause)
        {
        }
    }

    // 로컬 푸시 생성기
    public static void ShowLocalPush(int a_sec)
    {
        // Clearing first makes each call replace any pending push, so only the latest delay
        // stands.
        notificationService.RemoveAllPreviousNotifications();

        notificationService.SetActivityClassName("com.prime31.UnityPlayerNativeActivity");

        // on Android, make sure we keep any notifications alive through reboots
        notificationService.KeepNotificationsAfterReboot();

        var not = new NotificationParams(1,
            MainSystem.Load_StringFromTextDB("txt_push_ticker"),
            MainSystem.Load_StringFromTextDB("txt_push_title"),
            MainSystem.Load_StringFromTextDB("txt_push_complete_ap"),
            "icon1");
            // a_sec counts seconds from this call; the push fires once after that delay.
            not.DelayInSeconds = a_sec;
            not.LargeIconPath = "large1";

        notificationService.CreateNotificationEvent(not);

        notificationService.StartNotificationService();
    }
}
