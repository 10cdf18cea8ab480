// Stand-in for Photon Chat: ChatSettings, the asset that holds the chat application's id.
using UnityEngine;

namespace ExitGames.Client.Photon.Chat
{
    /// <summary>
    /// The chat's settings asset, loaded from the resource "ChatSettings"; without one, a blank asset
    /// whose AppId is empty.
    /// </summary>
    public class ChatSettings : ScriptableObject
    {
        private static ChatSettings instance;

        public string AppId;

        public static ChatSettings Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = Resources.Load<ChatSettings>("ChatSettings") ?? CreateInstance<ChatSettings>();
                }

                return instance;
            }
        }
    }
}
