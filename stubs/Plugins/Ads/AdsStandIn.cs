// Stand-in for the rewarded-video ad network: the switch that decides whether it has a video. It
// has none, unless a test's own call says so.
namespace Ads
{
    /// <summary>
    /// The test switch of the ad network stand-in.
    /// </summary>
    public static class AdsStandIn
    {
        /// <summary>
        /// For tests only: when set, the network has a video to show, which plays to its end. Nothing
        /// in the client or the host sets it.
        /// </summary>
        public static bool TestVideoAvailable { get; set; }
    }
}
