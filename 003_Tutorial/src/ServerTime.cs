using System;

public static class ServerTime
{
    /// <summary>
    /// Zero until the first update, so server time equals the client clock.
    /// </summary>
    private static TimeSpan serverDeltaTime;

    static ServerTime()
    {
        serverDeltaTime = TimeSpan.Zero;
    }

    public static DateTime Now
    {
        get
        {
            return ConvertToServerTime(DateTime.Now);
        }
    }

    public static DateTime UtcNow
    {
        get
        {
            return ConvertToServerTime(DateTime.UtcNow);
        }
    }

    /// <summary>
    /// Updates the server delta time, l.e. the difference between server and client time.
    /// </summary>
    /// <param name="serverUtcTime">Server UTC time.</param>
    /// <param name="rtt">Round Trip Time between client and server.</param>
    public static void UpdateServerDeltaTime(DateTime serverUtcTime, TimeSpan rtt)
    {
        // Server ahead by 5 s with a 1 s round trip gives a 4 s delta.
        serverDeltaTime = serverUtcTime - DateTime.UtcNow - rtt;
    }

    /// <summary>
    /// Gets the server remaining time from the client remaining time.
    /// </summary>
    /// <param name="clientRemainingTime">Client remaining time.</param>
    public static TimeSpan GetServerRemainingTime(TimeSpan clientRemainingTime)
    {
        // With a 4 s delta, 30 s remaining on the client is 26 s on the server.
        return clientRemainingTime - serverDeltaTime;
    }

    /// <summary>
    /// Gets the client remaining time from the server remaining time.
    /// </summary>
    /// <param name="serverRemainingTime">Server remaining time.</param>
    public static TimeSpan GetClientRemainingTime(TimeSpan serverRemainingTime)
    {
        return serverRemainingTime + serverDeltaTime;
    }

    private static DateTime ConvertToServerTime(DateTime clientTime)
    {
        return clientTime + serverDeltaTime;
    }
}
