// Stand-in for the device's local notifications (Evvezo.Push): notifications are kept with their
// fire time in a list the host reads; the host opens one by calling OpenFromPushCallBack.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Evvezo.Push
{
    /// <summary>The plugin's singleton: one instance made on first use, as the game's own.</summary>
    public class Singleton<T> : Evvezo.Utils.Singleton<T> where T : new()
    {
    }

    public enum PushStyle
    {
        DEFAULT,
        CUSTOM_BIGPICTURE,
    }

    [Serializable]
    public class AmaNotificationData
    {
        public int id;
        public int delay;
        public string body;
        public string title;
        public string event_name;
        public string extra_info;
        public string app_icon;
        public int type;
        public string url_image_logo;
        public string layout_small;
        public string extra_text_1;
        public string extra_text_2;

        public AmaNotificationData()
        {
        }

        public AmaNotificationData(int id, int delay, string body, string title, string event_name, string extra_info)
        {
            this.id = id;
            this.delay = delay;
            this.body = body;
            this.title = title;
            this.event_name = event_name;
            this.extra_info = extra_info;
        }
    }

    public class ScheduledNotification
    {
        public AmaNotificationData data;
        public DateTime fireTime;
    }

    public class NotificationManager : Singleton<NotificationManager>
    {
        public List<ScheduledNotification> notifications = new List<ScheduledNotification>();

        /// <summary>Schedules the notification delay seconds from now; one with the same id is replaced.</summary>
        public void RegisterNotification(AmaNotificationData data)
        {
            notifications.RemoveAll(n => n.data.id == data.id);
            notifications.Add(new ScheduledNotification { data = data, fireTime = DateTime.Now.AddSeconds(data.delay) });
            Debug.Log("RegisterNotification " + data.id + " at " + DateTime.Now.AddSeconds(data.delay));
        }

        /// <summary>Removes the notifications already fired, i.e. showing on the device.</summary>
        public void ClearAllShowingNotification()
        {
            notifications.RemoveAll(n => n.fireTime <= DateTime.Now);
        }
    }

    public static class EvvezoPushAction
    {
        public static Action<string> OpenFromPushCallBack;
    }
}
