/*
 * Previews reserve soldiers from the reserve-preview camera anchor. Synergies are evaluated
 * against an empty squad, because reserve soldiers are not fighting. Hiding returns the camera to
 * the soldier's own pivot, instantly when the preview was created with isInstantFinishPreview.
 */
using Dranera.Troopers.Common;

public sealed class PlayerReserveSoldiersPreview : MilitaryBaseSoldiersPreview
{
    private readonly bool isInstantFinishPreview;
    private readonly IArmy army;

    private ISoldierPassport currentSoldier;

    public PlayerReserveSoldiersPreview(ISoldierPassport current, ISoldiersDispositionController soldiersDisposition, 
        bool isInstantFinishPreview = false)
        : base(soldiersDisposition, Singleton<MilitaryBaseCameraManager>.Instance,
            MilitaryBaseCameraAnchorId.ReserveSoldierPreview)
    {
        this.isInstantFinishPreview = isInstantFinishPreview;
        // The army comes from the global game context and must be set before SetCurrentSoldier
        // below uses it.
        army = GameContext.Game.Player.Army;
        SetCurrentSoldier(current);
    }

    public override ISoldierPassport CurrentSoldier
    {
        get { return currentSoldier; }
    }

    public override void HideCurrent()
    {
        SoldierDispositionInfo soldierDispositions = SoldiersDisposition.GetSoldierDisposition(CurrentSoldier);

        // This returns to SoldierPivot, not the preview camera pivot used by fighters.
        CameraManager.Back(soldierDispositions.SoldierPivot, GetNavigationOptions());
    }

    /// <summary>
    /// The empty squad means no squad-based synergies count for a reserve soldier.
    /// </summary>
    protected override void SetCurrentSoldier(ISoldierPassport current)
    {
        currentSoldier = current;
        PlayerSoldier soldier = army.GetSoldier(current.Id);
        soldier.UpdateSynergySkillsState(new EmptyFightingSquad());
    }

    private CameraNavigationOptionsSet GetNavigationOptions()
    {
        if (isInstantFinishPreview)
        {
            return new CameraNavigationOptionsSet(CameraNavigationParameterlessOption.InstantNavigation);
        }

        return new CameraNavigationOptionsSet();
    }
}
