/*
 * Coordinates the battle wave preparation screen: it switches between the attack-target mode and
 * the air-strike mode, routes soldier clicks, ground clicks, air-strike button clicks and trooper
 * menu actions to the right mode, and keeps the trooper actions menu and the markers on dead
 * player soldiers in step. ActivateBattleWavePreparation subscribes to soldier selection, ground
 * clicks and the squad preparation controller's Updated event, and DeactivateBattleWavePreparation
 * removes the same handlers. Every squad update clears the mode visuals and rebuilds the dead
 * markers and the player's soldier views from the controller's data.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Simulation;
using UnityEngine;

public sealed class BattlePreparationModesManager : Singleton<BattlePreparationModesManager>
{
    [SerializeField] private TrooperActionsContextFloatingView trooperActionsView;
    [SerializeField] private AirStrikeMode airStrikeMode;
    [SerializeField] private AttackSettingsMode attackSettingsMode;
    [SerializeField] private UIConsumableAirstrikeButton airStrikeButton;
    [SerializeField] private SoldierHighlight deadSoldierHiglightPrefab;
    [SerializeField] private BattleSoldiersCreator soldiersCreator;
    [SerializeField] private BattleSoldiersArrangementController arrangementController;
    [SerializeField] private UIEventButton groundCollider;

    /// <summary>
    /// Markers over fallen player soldiers, keyed by identity; removed one at a time on revive or
    /// all at once on teardown.
    /// </summary>
    private Dictionary<SoldierIdentity, SoldierHighlight> deadSoldierHighlights = new Dictionary<SoldierIdentity, SoldierHighlight>();

    private BattlePreparationModeBase currentModeController;

    /// <summary>
    /// Set when a player or enemy soldier is clicked in attack mode and cleared on ground clicks
    /// and on deactivation; setting one never clears the other.
    /// </summary>
    public bool IsAttackerSoldierSelected { get; private set; }
    public bool IsDefenderSoldierSelected { get; private set; }

    private Grid Grid
    {
        get { return Grid.Instance; }
    }
    
    private ISquadMetaController SquadMetaController
    {
        get
        {
            var location = (BattleLocation) GameContext.Game.CurrentLocation;
            return location.BattleFlowController.SquadMetaController;
        }
    }
    
    private IBattleSquadPreparationController BattleSquadPreparationController
    {
        get
        {
            var location = (BattleLocation) GameContext.Game.CurrentLocation;
            return location.BattleFlowController.BattleSquadPreparationController;
        }
    }
    
    private SoldierSelector SoldierSelector
    {
        get { return SoldierSelector.Instance; }
    }
    
    protected override void Awake()
    {
        base.Awake();

        // These two handlers are attached once for the object's lifetime, unlike the selection
        // handlers added on each activation.
        trooperActionsView.ConsumableUsed += TrooperActionsView_ConsumableUsed;
        airStrikeButton.Clicked += AirStrikeButton_Clicked;
    }

    #region Public Methods

    public void ActivateBattleWavePreparation()
    {
        // Resets the air strike fully, including its target highlight, and starts in attack mode.
        airStrikeMode.Deactivate(true);
        attackSettingsMode.Activate();

        HighlightDeadSoldiers();

        SoldierSelector.SoldierSelected += SoldierSelector_Clicked;
        BattleSquadPreparationController.Updated += BattleSquadPreparation_Updated;

        groundCollider.Click += SoldierSelector_SoldierDeselected;
    }

    public void DeactivateBattleWavePreparation()
    {
        IsAttackerSoldierSelected = false;
        IsDefenderSoldierSelected = false;
        
        airStrikeMode.Deactivate(true);
        attackSettingsMode.Deactivate(true);
        
        airStrikeButton.ResetState();

        DestroyDeadSoldiersHighlights();
        
        HideTrooperActionsMenu();

        SoldierSelector.SoldierSelected -= SoldierSelector_Clicked;
        BattleSquadPreparationController.Updated -= BattleSquadPreparation_Updated;

        groundCollider.Click -= SoldierSelector_SoldierDeselected;
    }

    /// <summary>
    /// Removes mode visuals and dead markers without detaching handlers, resetting the button or
    /// hiding the menu.
    /// </summary>
    public void Clear()
    {
        airStrikeMode.Deactivate(true);
        attackSettingsMode.Deactivate(true);
        DestroyDeadSoldiersHighlights();
    }

    #endregion

    #region Private Methods

    #region VFX

    private void HighlightDeadSoldiers()
    {
        // Dead soldiers are marked only when healing items are available, fewer than six player
        // soldiers are alive, and no markers exist yet; the last check keeps a rerun from adding
        // repeated keys.
        if (SquadMetaController.IsHealingsAvailable)
        {
            List<BattleSoldier> playerAliveSoldiers = BattleSquadPreparationController.PlayerAliveSoldiers;
            if (playerAliveSoldiers.Count < 6)
            {
                //create highlight on deadsoldiers
                if (deadSoldierHighlights.Count == 0)
                {
                    List<BattleSoldier> battleSoldiers = BattleSquadPreparationController.PlayerDeadSoldiers;

                    foreach (var soldier in battleSoldiers)
                    {
                        HighlightSoldier(soldier);
                    }
                }
            }
        }
    }

    private void HighlightSoldier(BattleSoldier soldier)
    {
        // Placed at the cell of the soldier's initial position; tapping it opens the trooper menu
        // for that soldier.
        Vector3 position = Grid.GetCellPosition(soldier.InitialPosition);
        Quaternion rotation = Quaternion.identity;
        SoldierHighlight highlight = Instantiate(deadSoldierHiglightPrefab, position, rotation);
        highlight.Initialize(soldier.Identity);
        highlight.HighlightTap += SoldierHighlight_Tap;
        deadSoldierHighlights.Add(soldier.Identity, highlight);
    }

    private void RemoveExtraSoldier()
    {
        arrangementController.DiscardSoldiersArrangement();
    }

    private void RemoveDeadHighlight(SoldierIdentity identity)
    {
        // The indexer throws if no marker exists for this identity.
        Destroy(deadSoldierHighlights[identity].gameObject);
        deadSoldierHighlights.Remove(identity);
    }

    private void DestroyDeadSoldiersHighlights()
    {
        foreach (var highlight in deadSoldierHighlights)
        {
            Destroy(highlight.Value.gameObject);
        }
        
        deadSoldierHighlights.Clear();
    }
    
    private void CreateNewSoldier(BattleSoldier soldier)
    {
        var soldierView = soldiersCreator.CreateSoldier(soldier);
        // Hands the new view to the arrangement controller as a one-element batch.
        arrangementController.StartSoldiersArrangement(new[] { soldierView });
    }

    #endregion

    private void SoldierHighlight_Tap(SoldierIdentity soldierIdentity)
    {
        // Tapping a dead soldier while aiming the air strike abandons aiming and returns to attack
        // mode before the menu opens.
        if (airStrikeMode.IsActive)
        {
            airStrikeMode.Deactivate(false);
            airStrikeButton.ResetState();
            attackSettingsMode.Activate();
        }
        attackSettingsMode.DeselectSoldier();
        ShowTrooperActionsMenu(soldierIdentity);
    }
    
    private void ShowTrooperActionsMenu(SoldierIdentity identity)
    {
        trooperActionsView.gameObject.SetActive(true);
        trooperActionsView.Initialize(SquadMetaController.GetSoldierPresentationData(identity.Id), SquadMetaController);
        // The menu is anchored at the cell of the soldier's initial position.
        trooperActionsView.Show(Grid.GetCellPosition(BattleSquadPreparationController.GetBattleSoldier(identity).InitialPosition));
    }

    private void HideTrooperActionsMenu()
    {
        trooperActionsView.Hide();
    }

    private void UpdatePlayerSquad()
    {
        // Every attacker-camp view is removed and then rebuilt from the controller's alive list,
        // so the grid matches the controller after an update; each new view starts its own
        // arrangement.
        var allyAliveSoldiers = Grid.GetAliveSoldiers(s => s.Identity.Camp == Camp.Attacker);
        foreach (var battleSoldierView in allyAliveSoldiers)
        {
            Grid.RemoveSoldier(battleSoldierView, true);
        }
        
        foreach (var soldier in BattleSquadPreparationController.PlayerAliveSoldiers)
        {
            var soldierView = soldiersCreator.CreateSoldier(soldier);
            arrangementController.StartSoldiersArrangement(new[] { soldierView });
        }
    }

    private void PlayHealVfx(SoldierIdentity identity)
    {
        BattleSoldierView soldierView = Grid.GetAliveSoldier(identity);
        RegenerationEffect vfxEffect = new RegenerationEffect(soldierView);
        vfxEffect.Apply();
    }
    
    #region Event Handling

    private void BattleSquadPreparation_Updated()
    {
        // Any squad change drops all preparation visuals, including a set air strike through
        // AirStrikeMode.ResetModeVisualization, discards a pending arrangement, then rebuilds dead
        // markers and player views.
        HideTrooperActionsMenu();
        
        attackSettingsMode.ResetModeVisualization();
        airStrikeMode.ResetModeVisualization();
        airStrikeButton.ResetState();
        
        RemoveExtraSoldier();
        
        HighlightDeadSoldiers();
        UpdatePlayerSquad();
    }
    
    private void SoldierSelector_Clicked(SoldierIdentity identity)
    {
        if (attackSettingsMode.IsActive)
        {
            // In attack mode, player clicks also open the trooper menu; each click is passed to
            // the mode, which chooses between selecting an attacker and assigning a target.
            if (identity.Camp == Camp.Attacker)
            {
                IsAttackerSoldierSelected = true;
                ShowTrooperActionsMenu(identity);
            }
            else
            {
                IsDefenderSoldierSelected = true;
            }

            attackSettingsMode.SelectSoldier(identity);
        }
        else if (airStrikeMode.IsActive)
        {
            // A valid strike target locks the button and returns to attack mode; any other click
            // cancels aiming and is replayed in attack mode, so clicking an own soldier selects it
            // as attacker.
            if (BattleSquadPreparationController.CanSetAirStrike(identity))
            {
                airStrikeMode.SelectSoldier(identity);
                airStrikeButton.SetTargetLockedState();
                
                airStrikeMode.Deactivate(false);
                attackSettingsMode.Activate();
            }
            else
            {
                if (identity.Camp == Camp.Attacker)
                {
                    ShowTrooperActionsMenu(identity);
                }
                
                airStrikeMode.Deactivate(false);
                airStrikeButton.ResetState();
                attackSettingsMode.Activate();
                attackSettingsMode.SelectSoldier(identity);
            }
        }
    }
    
    private void SoldierSelector_SoldierDeselected()
    {
        IsAttackerSoldierSelected = false;
        IsDefenderSoldierSelected = false;
        
        // Outside attack mode a ground click only clears the flags.
        if (attackSettingsMode.IsActive)
        {
            attackSettingsMode.DeselectSoldier();
            HideTrooperActionsMenu();
        }
    }

    private void AttackSettingsMode_TargetSelected(SoldierIdentity soldierIdentity)
    {
        if (attackSettingsMode.IsActive)
        {
            //collect alive red soldiers
            var aliveSoldiers = new List<BattleSoldier>(BattleSquadPreparationController.PlayerAliveSoldiers);
            // Steps to the next alive player soldier ordered by grid Y, wrapping to the first.
            // Example: soldiers at Y 1, 3, 4 with the one at Y 4 given: index 2 becomes 3, which
            // equals the count, so it wraps to 0 and the soldier at Y 1 is chosen. An identity
            // missing from the list gives index -1, which also lands on 0.
            aliveSoldiers.Sort((s1,s2) => s1.CurrentPosition.Y.CompareTo(s2.CurrentPosition.Y));
            var currentIndex = aliveSoldiers.FindIndex(s => s.Identity == soldierIdentity);
            ++currentIndex;
            if (currentIndex >= aliveSoldiers.Count)
            {
                currentIndex = 0;
            }
            
            soldierIdentity = aliveSoldiers.ElementAt(currentIndex).Identity;

            IsAttackerSoldierSelected = true;
            
            ShowTrooperActionsMenu(soldierIdentity);
            attackSettingsMode.SelectSoldier(soldierIdentity);
        }
    }

    private void AirStrikeButton_Clicked(ConsumableItemName item)
    {
        HideTrooperActionsMenu();
        
        SoldierIdentity targetIdentity = BattleSquadPreparationController.AirStrikeTarget;
        // The button cycles: with a target set it cancels the strike; while aiming without a
        // target it returns to attack mode; otherwise it enters aiming.
        if (targetIdentity != null)
        {
            airStrikeMode.CancelAirStrike();
            airStrikeButton.ResetState();
        }
        else if (airStrikeMode.IsActive)
        {
            airStrikeButton.ResetState();
            airStrikeMode.Deactivate(false);
            attackSettingsMode.Activate();
        }
        else
        {
            attackSettingsMode.Deactivate(false);
            airStrikeMode.Activate();
            airStrikeButton.SetTargetSelectionState();
        }
    }
    
    private void TrooperActionsView_ConsumableUsed(int soldierId, ConsumableItemName consumableItemName)
    {
        // The menu reports only an id, so the identity is built in the attacker camp.
        SoldierIdentity identity = new SoldierIdentity(soldierId, Camp.Attacker);
        switch (consumableItemName)
        {
            case ConsumableItemName.Heal:
                PlayHealVfx(identity);
                BattleSquadPreparationController.HealSoldier(identity);
                break;
            case ConsumableItemName.Revive:
                // Revive swaps the dead marker for a new soldier view, restores the soldier in the
                // controller, then replays a click so the revived soldier is selected and its menu
                // shown.
                RemoveDeadHighlight(identity);
                CreateNewSoldier(BattleSquadPreparationController.GetBattleSoldier(identity));
                BattleSquadPreparationController.ReanimateSoldier(identity);
                SoldierSelector_Clicked(identity);
                break;
        }
        // The menu is reinitialized so it shows the soldier's data after the consumable was
        // applied.
        trooperActionsView.Initialize(SquadMetaController.GetSoldierPresentationData(soldierId), SquadMetaController);
    }

    #endregion

    #endregion
}
