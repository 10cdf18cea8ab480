// Stand-in for NGUI: RealTime, the time that does not follow the time scale.
using UnityEngine;

/// <summary>
/// Time in seconds since the start, unaffected by Time.timeScale.
/// </summary>
public static class RealTime
{
    public static float time
    {
        get { return Time.realtimeSinceStartup; }
    }
}
