/*
 * Previews soldiers of the player's fighting squad from the fighter-preview camera anchor. Each
 * time the current soldier is set, the soldier's synergy skills are recomputed against the real
 * fighting squad. Hiding returns the camera to the current soldier's preview pivot.
 */
using Dranera.Troopers.Common;

public sealed class PlayerFightersPreview : MilitaryBaseSoldiersPreview
{
    private readonly IArmy army;
    private readonly IPlayerFightingSquad fightingSquad;

    private ISoldierPassport currentSoldier;

    public PlayerFightersPreview(ISoldierPassport current, ISoldiersDispositionController soldiersDisposition, 
        IArmy army, IPlayerFightingSquad fightingSquad)
        : base(soldiersDisposition, 
            Singleton<MilitaryBaseCameraManager>.Instance,
            MilitaryBaseCameraAnchorId.FighterPreview)
    {
        // Both fields must be assigned before SetCurrentSoldier runs, because it reads them to
        // update synergies.
        this.army = army;
        this.fightingSquad = fightingSquad;
        SetCurrentSoldier(current);
    }

    public override ISoldierPassport CurrentSoldier
    {
        get { return currentSoldier; }
    }

    /// <summary>
    /// Unlike the base, this goes back to a concrete pivot: the current soldier's preview camera
    /// pivot, with no options.
    /// </summary>
    public override void HideCurrent()
    {
        SoldierDispositionInfo soldierDispositions = SoldiersDisposition.GetSoldierDisposition(CurrentSoldier);

        CameraManager.Back(soldierDispositions.PreviewCamPivot, null);
    }

    protected override void SetCurrentSoldier(ISoldierPassport current)
    {
        currentSoldier = current;
        PlayerSoldier soldier = army.GetSoldier(current.Id);
        soldier.UpdateSynergySkillsState(fightingSquad);
    }
}
