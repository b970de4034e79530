/*
 * Immutable notification data; FireDate is a delay counted from scheduling, since
 * NotificationManager passes it straight into the notification's Delay.
 */
using System;

namespace Lormero
{
    public class NotificationInfo
    {
        public TimeSpan FireDate { get; }
        public string Message { get; }
        public string Title { get; }

        public NotificationInfo(TimeSpan fireDate, string title, string message)
        {
            FireDate = fireDate;
            Message = message;
            Title = title;
        }
    }
}
