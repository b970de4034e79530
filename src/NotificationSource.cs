/// <summary>
/// Why a notification badge is shown; pending badges are saved as numbers.
/// </summary>
public enum NotificationSource
{
    HangarUnlocked
}
