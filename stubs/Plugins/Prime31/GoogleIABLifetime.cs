// Stand-in for Prime31 Google In-App Billing: the plug-in's manager object, which lives as long as the
// app runs; when the app quits, the handlers of the billing events go with it.
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// Made when billing is initialised; answers each init afterwards, in the frame loop, as the plug-in's
    /// service does; on quitting it drops every handler of GoogleIABManager's events, so that the next run
    /// of the app starts with none.
    /// </summary>
    internal sealed class GoogleIABLifetime : MonoBehaviour
    {
        private static GoogleIABLifetime current;

        public static void Begin()
        {
            if (current == null)
            {
                var manager = new GameObject("GoogleIABManager");
                Object.DontDestroyOnLoad(manager);
                current = manager.AddComponent<GoogleIABLifetime>();
            }
            current.Invoke("BillingSupported", 0f);
        }

        private void BillingSupported()
        {
            GoogleIABManager.OnBillingSupported();
        }

        private void OnApplicationQuit()
        {
            GoogleIABManager.RemoveHandlers();
        }
    }
}
