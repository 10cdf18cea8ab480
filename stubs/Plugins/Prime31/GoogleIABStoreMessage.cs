// Stand-in for Prime31 Google In-App Billing: the store's own answer on screen, where the store's
// purchase sheet would tell the player that the purchase was not paid; it goes after a few seconds.
using UnityEngine;

namespace Prime31
{
    /// <summary>
    /// A label with the store's message, shown over the game for a few seconds.
    /// </summary>
    internal sealed class GoogleIABStoreMessage : MonoBehaviour
    {
        private const float ShownSeconds = 3f;

        private float shownSeconds;

        public static void Show(string message)
        {
            var store = new GameObject("GooglePlayStore");
            Object.DontDestroyOnLoad(store);
            store.AddComponent<UILabel>().text = message;
            store.AddComponent<GoogleIABStoreMessage>();
        }

        private void Update()
        {
            shownSeconds += Time.deltaTime;
            if (shownSeconds >= ShownSeconds)
            {
                Destroy(gameObject);
            }
        }
    }
}
