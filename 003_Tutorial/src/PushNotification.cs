/// <summary>
/// Immutable notification data. The public constructor chains to the private one, which sets
/// message, badge number and locality with sound off, and then turns sound on with the given sound
/// name. Because the private constructor is the only other one, every instance created outside the
/// class plays a sound.
/// </summary>
public class PushNotification
{
    public PushNotification(string message, int iconBageNumber, bool isLocal, string soundName)
        : this(message, iconBageNumber, isLocal)
    {
        IsPlaySound = true;
        SoundName = soundName;
    }

    private PushNotification(string message, int iconBageNumber, bool isLocal)
    {
        IsLocal = isLocal;
        NotificationMessage = message;
        ApplicationIconBageNumber = iconBageNumber;

        IsPlaySound = false;
        SoundName = null;
    }

    public bool IsLocal { get; private set; }

    public string NotificationMessage { get; private set; }

    public int ApplicationIconBageNumber { get; private set; }

    public string SoundName { get; private set; }

    public bool IsPlaySound { get; private set; }
}
