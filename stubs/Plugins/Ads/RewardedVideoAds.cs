// Stand-in for the rewarded-video ad network's plug-in: asks for a video and shows it. There is no
// video unless a test has set AdsStandIn.TestVideoAvailable; a shown video ends on the next frame.
using System;
using UnityEngine;

namespace Ads
{
    /// <summary>
    /// The ad network's calls. A request is answered within the call; a shown video ends on the next
    /// frame, watched to its end.
    /// </summary>
    public static class RewardedVideoAds
    {
        /// <summary>
        /// The id of the user whom the network rewards; null until one is set.
        /// </summary>
        public static string UserId { get; private set; }

        public static void SetUserId(string userId)
        {
            UserId = userId;
        }

        /// <summary>
        /// Answers whether a video is ready to be shown.
        /// </summary>
        public static void RequestVideo(Action<bool> onResponse)
        {
            if (onResponse == null)
            {
                throw new ArgumentNullException("onResponse");
            }

            onResponse(AdsStandIn.TestVideoAvailable);
        }

        /// <summary>
        /// Shows the ready video; onFinished tells whether it was watched to its end. Without a video
        /// it ends at once, unwatched.
        /// </summary>
        public static void ShowVideo(Action<bool> onFinished)
        {
            if (onFinished == null)
            {
                throw new ArgumentNullException("onFinished");
            }

            if (!AdsStandIn.TestVideoAvailable)
            {
                onFinished(false);
                return;
            }

            var playback = new GameObject("RewardedVideoPlayback");
            UnityEngine.Object.DontDestroyOnLoad(playback);
            playback.AddComponent<VideoPlayback>().Finished = onFinished;
        }

        /// <summary>
        /// A video on screen: it ends on its first frame.
        /// </summary>
        private sealed class VideoPlayback : MonoBehaviour
        {
            public Action<bool> Finished { get; set; }

            private void Update()
            {
                Destroy(gameObject);
                var finished = Finished;
                Finished = null;
                if (finished != null)
                {
                    finished(true);
                }
            }
        }
    }
}
