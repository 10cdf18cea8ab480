// Stand-in for Google Play Games: the player on this device, as the platform has signed it in.
namespace GooglePlayGames
{
    /// <summary>
    /// The local player: the id and name of the signed-in player, empty while no one is signed in; no
    /// avatar.
    /// </summary>
    public class PlayGamesLocalUser
    {
        internal PlayGamesLocalUser()
        {
            id = string.Empty;
            userName = string.Empty;
        }

        public string id { get; internal set; }

        public string userName { get; internal set; }

        public string AvatarURL
        {
            get { return string.Empty; }
        }
    }
}
