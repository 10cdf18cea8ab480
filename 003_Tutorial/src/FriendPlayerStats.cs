/// <summary>
/// Pairs a player's identity with the number of battles they have won, both set once in the
/// constructor.
/// </summary>
public sealed class FriendPlayerStats
{
    public FriendPlayerStats(AbstractPlayerIdentity playerIdentity, int battlesWon)
    {
        PlayerIdentity = playerIdentity;
        BattlesWon = battlesWon;
    }

    public AbstractPlayerIdentity PlayerIdentity { get; private set; }

    public int BattlesWon { get; private set; }
}
