/// <summary>
/// The player's military base, entered with settings that say where its camera starts and what
/// runs on arrival.
/// </summary>
public sealed class MilitaryBaseLocation : Location
{
    public MilitaryBaseLocation(Game game, MilitaryBaseLocationSettings settings = null)
        : base(game)
    {
        Settings = settings ?? new MilitaryBaseLocationSettings();
    }

    /// <summary>
    /// Never null: without settings the base opens at its overview with no initial action.
    /// </summary>
    public MilitaryBaseLocationSettings Settings { get; private set; }
}
