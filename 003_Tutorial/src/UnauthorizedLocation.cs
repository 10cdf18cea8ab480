/// <summary>
/// The player has not signed in yet: the start scene and, for a new player, the registration scene.
/// </summary>
public sealed class UnauthorizedLocation : Location
{
    public UnauthorizedLocation(Game game)
        : base(game)
    {
    }

    public void EnterMilitaryBase()
    {
        Game.ChangeLocation(new MilitaryBaseLocation(Game), Scene.MilitaryBase);
    }

    /// <summary>
    /// Loads the registration scene; the player stays unauthorized until registration succeeds.
    /// </summary>
    public void EnterRegistration()
    {
        Game.LoadScene(Scene.Registration);
    }
}
