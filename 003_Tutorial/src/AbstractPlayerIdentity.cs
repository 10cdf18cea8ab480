/// <summary>
/// Holds a player's game id, display name, social identity and country, each set once in the
/// constructor and exposed through properties with private setters.
/// </summary>
public sealed class AbstractPlayerIdentity
{
    public AbstractPlayerIdentity(string gameId, string name, PlayerSocialIdentity socialIdentity, string country)
    {
        GameId = gameId;
        Name = name;
        SocialIdentity = socialIdentity;
        Country = country;
    }

    public string GameId { get; private set; }

    public string Name { get; private set; }

    public PlayerSocialIdentity SocialIdentity { get; private set; }

    public string Country { get; private set; }
}
