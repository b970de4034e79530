// Stand-in for the Android local notifications plugin: prints what is scheduled and cancelled.
using System;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    public enum NotificationIcon
    {
        Star
    }

    public class NotificationParams
    {
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        public static void SendCustom(NotificationParams notificationParams)
        {
            // Sound, Vibrate, Light and the icons are ignored here, while the plugin uses them for
            // the notification it posts.
            Debug.Log($"[Notifications] in {notificationParams.Delay}: {notificationParams.Title} - {notificationParams.Message}");
        }

        public static void CancelAll()
        {
            Debug.Log("[Notifications] all cancelled");
        }
    }
}
