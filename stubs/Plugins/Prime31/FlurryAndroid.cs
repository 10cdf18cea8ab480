// Stand-in for Prime31 Flurry (Android): analytics that send nothing.
using System.Collections.Generic;

/// <summary>
/// Flurry's session and events; nothing is sent.
/// </summary>
public static class FlurryAndroid
{
    public static void onStartSession(string apiKey)
    {
    }

    public static void logEvent(string eventName, Dictionary<string, string> parameters)
    {
    }
}
