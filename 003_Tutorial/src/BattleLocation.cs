/// <summary>
/// A battle that the player is in: its battle, the flow that runs it, and the ways out of it.
/// </summary>
public abstract class BattleLocation : Location
{
    protected BattleLocation(Game game)
        : base(game)
    {
    }

    public abstract Battle Battle { get; }

    public abstract IBattleFlowController BattleFlowController { get; }

    /// <summary>
    /// Called once the battle's end and its reward have been shown.
    /// </summary>
    public abstract void CompleteBattle();

    /// <summary>
    /// The player gives up the battle before fighting it.
    /// </summary>
    public abstract void LeaveBattle();

    protected void EnterMilitaryBase()
    {
        Game.ChangeLocation(new MilitaryBaseLocation(Game), Scene.MilitaryBase);
    }
}
