// Stand-in for Google Play Games: the player on this device, never signed in.
namespace GooglePlayGames
{
    /// <summary>
    /// The local player. No one signs in, so the player has no id, name or avatar.
    /// </summary>
    public class PlayGamesLocalUser
    {
        internal PlayGamesLocalUser()
        {
        }

        public string id
        {
            get { return string.Empty; }
        }

        public string userName
        {
            get { return string.Empty; }
        }

        public string AvatarURL
        {
            get { return string.Empty; }
        }
    }
}
