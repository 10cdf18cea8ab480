/// <summary>
/// Offers a static ResetAppIconBadgeNumber entry point whose body performs no work.
/// </summary>
public class IOSPushNotifications
{
    public static void ResetAppIconBadgeNumber()
    {
    }
}
