/// <summary>
/// The social networks that a player can sign in with.
/// </summary>
public enum SocialNetworkName
{
    GameCenter = 0,
    GooglePlay = 1,
    Google = 2,
    Facebook = 3
}
