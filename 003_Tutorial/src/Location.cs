/// <summary>
/// Where the player is in the game (signing in, the military base, a battle); the game holds the
/// current one and changes it together with the scene.
/// </summary>
public abstract class Location
{
    protected Location(Game game)
    {
        AssertUtils.NotNull(game, "game");

        Game = game;
    }

    protected Game Game { get; private set; }
}
