/*
 * Keeps app-wide session state on one MonoBehaviour singleton: tutorial progress in PlayerPrefs,
 * the chosen song, popup and new-user flags, and a local song path. While the object is enabled it
 * listens for notification opens, logs analytics events and parses the notification JSON, then
 * keeps any extra payload until callers read it with GetPushData and clear it with ResetPushData.
 * ProcessingLocalPush clears the notifications that are showing and schedules four reward
 * reminders. It also delays transition effects and writes files off the main thread.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Evvezo.Utils;
using UnityEngine;
using MultiThread;
using Evvezo.Push;


public class GameGlobalServices : SingletonMono<GameGlobalServices>
{
    /// <summary>
    /// Number of seconds in one day; each reminder delay is a multiple of it, e.g. 7 * 86400 =
    /// 604800 for the third reminder.
    /// </summary>
    private const int SECOND_IN_A_DAY = 86400;
    string localSongPathFile = string.Empty;

    ConfigSongItem currentSongSelection;
    bool isShowVipPopup = false;
    bool isNewUser = false;
    /// <summary>
    /// Extra payload from the last opened notification; null until one is parsed and again after
    /// ResetPushData.
    /// </summary>
    AmaPushExtraData pushExtraData;

    public int CheckPlayTutorial()
    {
        // Defaults to 1 when nothing has been saved yet; SetFinishTutorial writes the same key.
        return PlayerPrefs.GetInt("Beat_Maker_Tutorial", 1);
    }

    public ConfigSongItem CurrentSongSelection
    {
        get
        {
            return currentSongSelection;
        }
        set
        {
            currentSongSelection = value;
        }
    }

    public void SetFinishTutorial(int finishValue)
    {
        PlayerPrefs.SetInt("Beat_Maker_Tutorial", finishValue);
    }

    public bool IsShowVipPopup
    {
        get
        {
            return isShowVipPopup;
        }
        set
        {
            isShowVipPopup = value;
        }
    }

    public bool IsNewUser
    {
        get
        {
            return isNewUser;
        }
        set
        {
            isNewUser = value;
        }
    }


    public string LocalSongPathFile
    {
        get
        {
            return localSongPathFile;
        }
        set
        {
            localSongPathFile = value;
        }
    }


    public void ShowHideTransition(float time, TransitionShowHideEffect type)
    {
        // Times under 0.1 apply the effect at once; otherwise a coroutine waits that many seconds
        // first. Both paths skip the call when no handler is attached to ShowHideMode.
        if (time < 0.1f)
        {
            if (TransitionController.ShowHideMode != null)
            {
                TransitionController.ShowHideMode(type);
            }
        }
        else
        {
            StartCoroutine(HideTransitionRoutine(time, type));
        }
    }

    IEnumerator HideTransitionRoutine(float time, TransitionShowHideEffect type)
    {
        yield return new WaitForSeconds(time);

        if (TransitionController.ShowHideMode != null)
        {
            TransitionController.ShowHideMode(type);
        }

    }

    void SetPushData(string json)
    {
        // Any exception from parsing or from the handlers is caught and logged, so a bad payload
        // ends here and the caller continues.
        try
        {
            AmaNotificationData amaData = JsonUtility.FromJson<AmaNotificationData>(json);
            if (amaData != null)
            {
                if (!string.IsNullOrEmpty(amaData.event_name))
                {
                    // Logs an analytics event named by the payload itself, but only when a name is
                    // present.
                    SingletonMono<AnalyticService>.Instance.LogEvent(amaData.event_name, null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
                }
                if (!string.IsNullOrEmpty(amaData.extra_info))
                {
                    // extra_info is itself a JSON string, so it is parsed a second time; the
                    // result replaces any earlier payload, and listeners are told it is ready. An
                    // empty extra_info leaves the earlier payload in place.
                    pushExtraData = JsonUtility.FromJson<AmaPushExtraData>(amaData.extra_info);
                    if (pushExtraData != null)
                    {
                        MessageBus.Annouce(new Message(MessageBusType.ComebackFromPushWithExtraData, 1));
                    }
                }

            }
        }
        catch (Exception ex)
        {
            Debug.Log("GameGlobalService->SetPushData Exception: " + ex.Message);
        }
    }

    public AmaPushExtraData GetPushData()
    {
        return pushExtraData;
    }

    public void ResetPushData()
    {
        pushExtraData = null;
    }

    void OnEnable()
    {
        // OnDisable removes the same handler, so a disabled object gets no callbacks and repeated
        // enable cycles do not add duplicate subscriptions.
        EvvezoPushAction.OpenFromPushCallBack += OpenFromPushCallBack;
    }

    void OnDisable()
    {
        EvvezoPushAction.OpenFromPushCallBack -= OpenFromPushCallBack;
    }

    private void OpenFromPushCallBack(string json)
    {
        Debug.Log("Evvezo OpenFromPushCallBack:" + json);
        // The payload is stored before the generic open event is logged.
        SetPushData(json);
        SingletonMono<AnalyticService>.Instance.LogEvent("open_from_push", null, ANALYTIC_MODULE.ALL_EXCLUDE_APPSFLYER);
    }

    public void ProcessingLocalPush()
    {
        Development.Log("Evvezo ProcessingLocalPush");
        // Clears the notifications on screen before the four reminders are registered.
        Evvezo.Push.Singleton<NotificationManager>.Instance.ClearAllShowingNotification();

        // Each reminder serializes its own AmaPushExtraData holding the ruby amount, the same type
        // SetPushData reads back from extra_info. Reminder 101 fires after one day (86400 seconds)
        // and offers 5.
        AmaPushExtraData extraData = new AmaPushExtraData();
        extraData.ruby = 5;
        // Each reminder passes its amount to the localized body as format argument 0.
        string content = string.Format(Evvezo.Utils.Singleton<ConfigManager>.Instance.ConfigLocalization.GetTextByID(LocalizationType.PushBody), extraData.ruby.ToString());
        AmaNotificationData data1 = new AmaNotificationData(101, SECOND_IN_A_DAY, content, string.Empty, "open_push_1d_event", JsonUtility.ToJson(extraData));
        data1.app_icon = "notify_icon";
        data1.type = (int)PushStyle.CUSTOM_BIGPICTURE;
        data1.url_image_logo = "bg_push_notify_reward.png";
        data1.layout_small = "custom_magicpad_reward";
        data1.extra_text_1 = "CLAIM NOW !";
        // The reward label is built from the amount, e.g. "+5".
        data1.extra_text_2 = "+" + extraData.ruby;
        NotificationManager.instance.RegisterNotification(data1);

        extraData = new AmaPushExtraData();
        extraData.ruby = 10;
        content = string.Format(Evvezo.Utils.Singleton<ConfigManager>.Instance.ConfigLocalization.GetTextByID(LocalizationType.PushBody), extraData.ruby.ToString());
        // Reminder 102 fires after three days (259200 seconds) and offers 10.
        AmaNotificationData data2 = new AmaNotificationData(102, 3 * SECOND_IN_A_DAY, content, string.Empty, "open_push_3d_event", JsonUtility.ToJson(extraData));
        data2.app_icon = "notify_icon";
        data2.type = (int)PushStyle.CUSTOM_BIGPICTURE;
        data2.url_image_logo = "bg_push_notify_reward.png";
        data2.layout_small = "custom_magicpad_reward";
        data2.extra_text_1 = "CLAIM NOW !";
        data2.extra_text_2 = "+" + extraData.ruby;
        NotificationManager.instance.RegisterNotification(data2);

        extraData = new AmaPushExtraData();
        extraData.ruby = 20;
        content = string.Format(Evvezo.Utils.Singleton<ConfigManager>.Instance.ConfigLocalization.GetTextByID(LocalizationType.PushBody), extraData.ruby.ToString());
        // Reminder 103 fires after seven days (604800 seconds) and offers 20.
        AmaNotificationData data3 = new AmaNotificationData(103, 7 * SECOND_IN_A_DAY, content, string.Empty, "open_push_7d_event", JsonUtility.ToJson(extraData));
        data3.app_icon = "notify_icon";
        data3.type = (int)PushStyle.CUSTOM_BIGPICTURE;
        data3.url_image_logo = "bg_push_notify_reward.png";
        data3.layout_small = "custom_magicpad_reward";
        data3.extra_text_1 = "CLAIM NOW !";
        data3.extra_text_2 = "+" + extraData.ruby;
        NotificationManager.instance.RegisterNotification(data3);

        extraData = new AmaPushExtraData();
        extraData.ruby = 50;
        content = string.Format(Evvezo.Utils.Singleton<ConfigManager>.Instance.ConfigLocalization.GetTextByID(LocalizationType.PushBody), extraData.ruby.ToString());
        // Reminder 104 fires after thirty days (2592000 seconds) and offers 50.
        AmaNotificationData data4 = new AmaNotificationData(104, 30 * SECOND_IN_A_DAY, content, string.Empty, "open_push_30d_event", JsonUtility.ToJson(extraData));
        data4.app_icon = "notify_icon";
        data4.type = (int)PushStyle.CUSTOM_BIGPICTURE;
        data4.url_image_logo = "bg_push_notify_reward.png";
        data4.layout_small = "custom_magicpad_reward";
        data4.extra_text_1 = "CLAIM NOW !";
        data4.extra_text_2 = "+" + extraData.ruby;
        NotificationManager.instance.RegisterNotification(data4);
    }




    public void SaveFileInOtherThread(string data, string path, bool isEncode)
    {
        // Returns at once; the save runs in a coroutine started with StartCoroutineAsync, away
        // from the main thread.
        this.StartCoroutineAsync(RoutineSaveFileInOtherThread(data, path, isEncode));
    }

    IEnumerator RoutineSaveFileInOtherThread(string data, string path, bool isEncode)
    {
        try
        {
            string newData;
            // When isEncode is set, the text passes through FileUtilities.EncodeData before
            // writing; otherwise it is written as given.
            if (isEncode)
            {
                newData = FileUtilities.EncodeData(data);
            }
            else
            {
                newData = data;
            }


            // The file receives the UTF-8 bytes of the text, encoded or not.
            FileUtilities.SaveFileOtherThread(Encoding.UTF8.GetBytes(newData), path);
        }
        catch (Exception e)
        {
            Debug.LogError("GameGlobalServices RoutineSaveFileInOtherThread Exception:" + e.Message);
        }
        // yield break makes the method an iterator, so it can run as a coroutine even though it
        // never yields a value.
        yield break;
    }
}
