/*
 * PvE variant of the squad editing presenter. It limits the offered soldiers to a set of allowed
 * rarities, all five by default until Setup replaces them. While the view is shown, it listens for
 * expiry of the current campaign and then shows a confirmation dialog that can jump instantly to
 * the base overview. Accepting the edit opens the PvE battle squad preview for the edited squad.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;

public sealed class PvEFightingSquadEditingPresenter : FightingSquadEditingPresenter
{
    private readonly PvEProgress pveProgress;
    private IPlayerFightingSquad fightingSquad;
    private readonly List<Rarity> allowedRarities = new List<Rarity>
        {
            Rarity.Common, Rarity.Uncommon, Rarity.Rare, Rarity.Epic, Rarity.Legendary
        };

    public PvEFightingSquadEditingPresenter(FightingSquadEditingView view, IArmy army, PvEProgress pveProgress, FightingSquadTrooperViewFactory trooperViewFactory)
        : base(army, view, trooperViewFactory)
    {
        this.pveProgress = pveProgress;
    }

    protected override IPlayerFightingSquad FightingSquad
    {
        get
        {
            return this.fightingSquad;
        }
    }

    protected override IEnumerable<IPlayerSoldier> AllSoldiers
    {
        get
        {
            var soldiers = base.AllSoldiers;
            // Filters the base soldier list by passport rarity. After Setup with an empty list, no
            // soldier passes.
            return soldiers.Where(soldier => allowedRarities.Contains(soldier.Passport.Rarity));
        }
    }

    public void Setup(IList<Rarity> rarities)
    {
        // Replaces the allowed rarities rather than adding to them.
        allowedRarities.Clear();
        allowedRarities.AddRange(rarities);
    }

    public override void ShowView(IPlayerFightingSquad squad, bool needToResetFightingSquad = false)
    {
        base.ShowView(squad, needToResetFightingSquad);
        this.fightingSquad = squad;

        // HideView removes this handler, so each ShowView needs a matching HideView or the expiry
        // popup is subscribed twice.
        this.pveProgress.CurrentCampaignExpired += this.PveProgress_CurrentCampaignExpired;
    }

    public override void HideView()
    {
        base.HideView();

        this.pveProgress.CurrentCampaignExpired -= this.PveProgress_CurrentCampaignExpired;
    }

    private void PveProgress_CurrentCampaignExpired()
    {
        ShowMissionExpiredPopup();
    }

    private void ShowMissionExpiredPopup()
    {
        string title = Loc.GetTranslation("Mission", "MissionExpiredTitle");
        string message = Loc.GetTranslation("Mission", "MissionExpiredMessage");
        PopupManager.ShowActionConfirmationDialog(title, message, this.NavigateToBaseOverview);
    }

    private void NavigateToBaseOverview()
    {
        // The camera moves instantly to the base overview anchor before the overview screen is
        // shown.
        const CameraNavigationParameterlessOption instantNavigation = CameraNavigationParameterlessOption.InstantNavigation;
        var options = new CameraNavigationOptionsSet(instantNavigation);
        Singleton<MilitaryBaseCameraManager>.Instance.Forward(MilitaryBaseCameraAnchorId.BaseOverview, options);
        MenuScreensController.MilitaryBase.ShowBaseOverview();
    }

    protected override void View_EditAccepted()
    {
        base.View_EditAccepted();

        // Runs after the base handling and uses the squad stored in ShowView.
        MenuScreensController.MilitaryBase.ShowPvEBattleSquadPreview(this.fightingSquad);
    }
}
