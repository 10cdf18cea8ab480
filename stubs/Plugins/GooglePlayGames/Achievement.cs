// Stand-in for Google Play Games: an achievement of the signed-in player.
namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// An achievement and whether the player has unlocked it.
    /// </summary>
    public class Achievement
    {
        public bool IsUnlocked { get; set; }
    }
}
