/// <summary>
/// A player's identity in a social network, as carried with another player's identity. The client
/// reads nothing of it yet.
/// </summary>
public sealed class PlayerSocialIdentity
{
}
