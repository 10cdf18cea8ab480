/*
 * Previews rookies from the rookie-preview camera anchor. Synergies are evaluated against an empty
 * squad, and hiding uses the base camera Back with no target pivot.
 */
using Dranera.Troopers.Common;

public sealed class PlayerRookiesPreview : MilitaryBaseSoldiersPreview
{
    private readonly IArmy army;

    private ISoldierPassport currentSoldier;

    public PlayerRookiesPreview(ISoldierPassport current, ISoldiersDispositionController soldiersDisposition)
        : base(soldiersDisposition, Singleton<MilitaryBaseCameraManager>.Instance, MilitaryBaseCameraAnchorId.RookiePreview)
    {
        // The army must be set before SetCurrentSoldier reads it in the next line.
        army = GameContext.Game.Player.Army;
        SetCurrentSoldier(current);
    }

    public override ISoldierPassport CurrentSoldier
    {
        get { return currentSoldier; }
    }

    protected override void SetCurrentSoldier(ISoldierPassport current)
    {
        currentSoldier = current;
        PlayerSoldier soldier = army.GetSoldier(current.Id);
        soldier.UpdateSynergySkillsState(new EmptyFightingSquad());
    }
}
