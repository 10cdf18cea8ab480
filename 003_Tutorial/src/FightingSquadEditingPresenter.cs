/*
 * Abstract base for presenters that edit a player's fighting squad. The constructor subscribes to
 * the view's accept, cancel and trooper-click events. ShowView places the squad's soldiers,
 * recomputes synergy skills, and either rebuilds or only refreshes the view. The
 * isNeedToRefreshData flag carries state across a trooper preview: a trooper click clears it, so
 * the next ShowView only refreshes and HideView leaves the view intact, while ShowView, accept and
 * cancel set it back to true.
 */
using System.Collections.Generic;
using System.Linq;

public abstract class FightingSquadEditingPresenter
{
    protected readonly IArmy army;
    protected FightingSquadEditingView view;
    protected readonly FightingSquadTrooperViewFactory trooperViewFactory;

    protected FightingSquadEditingPresenter(
        IArmy army,
        FightingSquadEditingView view,
        FightingSquadTrooperViewFactory trooperViewFactory)
    {
        this.army = army;
        this.view = view;
        this.trooperViewFactory = trooperViewFactory;

        view.EditAccepted += View_EditAccepted;
        view.EditCanceled += View_EditCanceled;
        view.TrooperClicked += View_TrooperClicked;
    }

    protected abstract IPlayerFightingSquad FightingSquad { get; }

    protected virtual IEnumerable<IPlayerSoldier> AllSoldiers
    {
        // Each army soldier is cast with as, so entries that are not IPlayerSoldier become null in
        // this sequence.
        get { return army.GetSoldiers().Select(s => s as IPlayerSoldier); }
    }

    private bool isNeedToRefreshData = true;

    public virtual void ShowView(IPlayerFightingSquad squad, bool needToResetFightingSquad = false)
    {
        // When the disposition singleton is absent, the soldiers are not placed, but synergy and
        // the view are still updated.
        if (Singleton<PlayerSoldiersDisposition>.Instance != null)
        {
            var dispositionController = Singleton<PlayerSoldiersDisposition>.Instance.FightersDisposition;
            dispositionController.SetFightingSquad(squad);
            dispositionController.ShowSoldiers();
        }

        // Synergy is recomputed before the view is built or refreshed, so the skills and ratings
        // shown match the given squad.
        UpdateFightersSynergy(squad);
        if (isNeedToRefreshData)
        {
            SetupView(squad, needToResetFightingSquad);
        }
        else
        {
            view.RefreshView(false);
        }

        view.UpdateSoldiersRating();
        // The flag is reset after use, so only the first ShowView after a trooper click skips the
        // full setup.
        isNeedToRefreshData = true;
    }

    public virtual void HideView()
    {
        // While a trooper preview is open, the view keeps its state so that returning to it needs
        // only a refresh.
        if (!isNeedToRefreshData)
        {
            return;
        }

        view.ResetView();
    }

    protected virtual void SetupView(IPlayerFightingSquad squad, bool needToResetFightingSquad = false)
    {
        view.Setup(AllSoldiers, squad, trooperViewFactory, needToResetFightingSquad);
    }

    private void UpdateFightersSynergy(IPlayerFightingSquad squad)
    {
        // Every soldier is first evaluated against an empty squad to clear synergy, then only the
        // squad's fighters are evaluated against the real squad. Both casts require PlayerSoldier
        // instances.
        foreach (var soldier in AllSoldiers)
        {
            ((PlayerSoldier)soldier).UpdateSynergySkillsState(new EmptyFightingSquad());
        }

        foreach (var f in squad.GetFighters())
        {
            ((PlayerSoldier)f).UpdateSynergySkillsState(squad);
        }
    }

    protected virtual void View_EditAccepted()
    {
        isNeedToRefreshData = true;
    }

    protected virtual void View_EditCanceled()
    {
        isNeedToRefreshData = true;
        // Cancel also navigates back through the menu controller.
        MenuScreensController.Back();
    }

    protected virtual void View_TrooperClicked(ISoldier soldier)
    {
        isNeedToRefreshData = false;
        MilitaryBaseSoldiersPreview preview;
        // Fighters open a preview tied to the fighters' disposition, the army and this squad. Any
        // other soldier opens a reserve preview.
        if (FightingSquad.IsFighter(soldier.Passport))
        {
            preview = new PlayerFightersPreview(soldier.Passport, Singleton<PlayerSoldiersDisposition>.Instance.FightersDisposition, army, FightingSquad);
        }
        else
        {
            preview = new PlayerReserveSoldiersPreview(soldier.Passport, Singleton<PlayerSoldiersDisposition>.Instance.ReserveSoldiersDisposition, true);
        }

        MenuScreensController.MilitaryBase.ShowPlayerSoldier(preview);
    }
}
