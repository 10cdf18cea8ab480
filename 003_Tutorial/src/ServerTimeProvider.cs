using System;

/// <summary>
/// Time source on the server's clock.
/// </summary>
public sealed class ServerTimeProvider : ITimeProvider
{
    public DateTime UtcNow
    {
        get { return ServerTime.UtcNow; }
    }
}
