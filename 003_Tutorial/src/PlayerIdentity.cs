/*
 * Holds the player's game id, country and name, and relays name changes as NameChanged. The
 * PlayerName is created once, empty with zero renames. Update refreshes it in place, so the
 * subscription made at construction stays valid.
 */
using System;

public sealed class PlayerIdentity : IPersonIdentity
{
    private readonly SocialConnections socialConnections;
    private readonly PlayerResources resources;

    public PlayerIdentity(
        SocialConnections socialConnections,
        PlayerResources resources,
        IPlayerComponent playerComponent,
        string gameId,
        string country)
    {
        this.socialConnections = socialConnections;
        this.resources = resources;
        // resources must be assigned before this call because CreatePlayerName passes it to
        // PlayerName.
        this.PlayerName = CreatePlayerName(playerComponent, string.Empty, 0);
        this.GameId = gameId;
        this.Country = country;
    }

    public event Action NameChanged;

    public string GameId { get; private set; }

    public string Name { get { return this.PlayerName.Value; } }

    public string Country { get; private set; }

    public PlayerName PlayerName { get; private set; }

    public void Update(PlayerData playerData)
    {
        // The name update raises NameChanged before GameId and Country change, so handlers still
        // see the old values of those two.
        this.PlayerName.Update(playerData.Name, playerData.RenamesCount);
        this.GameId = playerData.Id;
        this.Country = playerData.Country;
    }

    private PlayerName CreatePlayerName(IPlayerComponent playerComponent, string name, int renamesCount)
    {
        var playerName = new PlayerName(resources, playerComponent, name, renamesCount);
        playerName.Changed += this.PlayerName_Changed;
        return playerName;
    }

    private void PlayerName_Changed()
    {
        this.OnNameChanged();
    }

    private void OnNameChanged()
    {
        var handler = this.NameChanged;
        if (handler != null) handler();
    }
}
