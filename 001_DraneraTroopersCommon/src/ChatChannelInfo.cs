/*
 * Chat channel descriptor whose type, name and server region are set once in the constructor; the
 * name is stored unchecked, even when null.
 */
namespace Dranera.Troopers.Common
{
    public class ChatChannelInfo
    {
        public string Name { get; private set; }
        
        public ChatChannelType Type { get; private set; }
        
        public PhotonChatServerRegion ServerRegion { get; private set; }

        public ChatChannelInfo(ChatChannelType type, string name, PhotonChatServerRegion serverRegion)
        {
            Name = name;
            Type = type;
            ServerRegion = serverRegion;
        }
    }
}
