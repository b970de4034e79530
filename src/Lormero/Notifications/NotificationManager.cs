/*
 * Android notification backend built on the SimpleAndroidNotifications plugin. It reports services
 * as enabled and does nothing when asked for permission. Send wraps its arguments in
 * NotificationInfo and schedules a notification with sound, vibration and light off, a star small
 * icon and "app_icon" as the large icon, logging before and after the plugin call. CancelAll
 * forwards to the plugin.
 */
using Assets.SimpleAndroidNotifications;
using System;

namespace Lormero.Notifications
{
    public class NotificationManager : INotificationManager
    {
        public bool IsServicesEnabled => true;

        public void AskForPermission()
        {
        }
        public void Send(TimeSpan delay, string title, string message)
        {
            var notificationInfo = new NotificationInfo(delay, title, message);
            Send(notificationInfo);
        }

        /// <summary>
        /// Schedules a notification that fires after notificationInfo.FireDate has passed.
        /// </summary>
        /// <param name="notificationInfo"></param>
        public void Send(NotificationInfo notificationInfo)
        {
            NotificationParams notificationParams = new NotificationParams
            {
                Delay     = notificationInfo.FireDate,
                Title     = notificationInfo.Title,
                Message   = notificationInfo.Message,
                Sound     = false,
                Vibrate   = false,
                Light     = false,
                SmallIcon = NotificationIcon.Star,
                LargeIcon = "app_icon"
            };
            UnityEngine.Debug.Log("Scheduling notification: " + notificationParams);
            // The plugin type is fully qualified because this class is also named
            // NotificationManager.
            Assets.SimpleAndroidNotifications.NotificationManager.SendCustom(notificationParams);
            UnityEngine.Debug.Log("Notification scheduled: " + notificationParams.Delay);
        }

        public void CancelAll()
        {
            Assets.SimpleAndroidNotifications.NotificationManager.CancelAll();
        }
    }
}
