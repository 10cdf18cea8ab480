// Stand-in for the Google Play services Android binding: the result of loading the player's stats.
namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// The loaded player statistics.
    /// </summary>
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
