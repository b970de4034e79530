using System;

namespace Lormero.Notifications
{
    /// <summary>
    /// Schedules and cancels the device's local notifications.
    /// </summary>
    public interface INotificationManager
    {
        bool IsServicesEnabled { get; }
        void AskForPermission();
        void Send(TimeSpan delay, string title, string message);
        void CancelAll();
    }
}
