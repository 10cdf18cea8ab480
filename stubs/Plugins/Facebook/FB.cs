// Stand-in for the Facebook SDK for Unity: initialises at once, never signs in, and sends no event.
using System;

namespace Facebook.Unity
{
    /// <summary>
    /// The SDK's entry point. Init completes at once; app events go nowhere.
    /// </summary>
    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(Action onInitComplete)
        {
            IsInitialized = true;
            if (onInitComplete != null)
            {
                onInitComplete();
            }
        }

        /// <summary>
        /// Sends nothing.
        /// </summary>
        public static void LogAppEvent(string logEvent)
        {
        }
    }
}
