/*
 * Lays out the mission map UI and turns its button and panel events into three events for the
 * presenter: back suspends the mission, a confirmed leave leaves it, and the stash button selects
 * the stash. Soldier panels are filled from the squad preparation controller. A consumable used in
 * a panel is applied through that controller before every panel is rebuilt, and showing one panel
 * hides the rest.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public sealed class MissionMapView : MonoBehaviour
{
    [SerializeField]
    private UIEventButton backButton;

    [SerializeField]
    private UIButtonWithCounter stashButton;

    [SerializeField]
    private LeaveMissionButtonView leaveMissionButton;

    [SerializeField]
    private TrooperActionsContextView[] trooperActionsViews;

    /// <summary>
    /// Set by the public ShowSoldierViews and used by the consumable handler and panel rebuilds, so
    /// that method has to run before a panel can use a consumable.
    /// </summary>
    private MissionSquadPreparationController squadPreparationController;

    public event Action MissionSuspended;

    public event Action MissionLeft;

    public event Action StashSelected;

    private void Awake()
    {
        leaveMissionButton.LeaveApplied += LeaveMissionButton_LeaveApplied;

        // The back button suspends the mission. Leaving goes through the leave button, which may
        // ask for confirmation first.
        backButton.Click += BackButton_Click;
        stashButton.Click += StashButton_Click;

        foreach (var trooperActionsView in trooperActionsViews)
        {
            trooperActionsView.Shown += TrooperActionsContextView_Shown;
            trooperActionsView.ConsumableUsed += TrooperActionsView_ConsumableUsed;
        }
    }

    public void ShowSoldierViews(MissionSquadPreparationController squadPreparationController)
    {
        this.squadPreparationController = squadPreparationController;
        ShowSoldierViews(squadPreparationController.MissionSquad.MissionFightingSquad);
    }

    public void UpdateStashCounter(int counter)
    {
        stashButton.UpdateCounter(counter);
    }

    public void UpdateLeaveMissionState(bool canLeaveMissionSafely)
    {
        leaveMissionButton.UpdateButtonState(canLeaveMissionSafely);
    }

    public void UpdateTrooperActionsViews()
    {
        foreach (var trooperActionsView in trooperActionsViews)
        {
            trooperActionsView.UpdateView();
        }
    }

    private void ShowSoldierViews(IEnumerable<MissionSoldier> soldiers)
    {
        // Example: soldiers with FighterIndex 0, 1 and 2 and five panels fill panels 0 to 2 with
        // indices 2, 1 and 0, and deactivate panels 3 and 4. Soldiers beyond the panel count get
        // no panel.
        var missionSoldiers = soldiers.OrderByDescending(s => s.FighterIndex).ToList();
        for (int i = 0; i < trooperActionsViews.Length; i++)
        {
            if (i < missionSoldiers.Count)
            {
                trooperActionsViews[i].gameObject.SetActive(true);
                trooperActionsViews[i].Initialize(missionSoldiers[i], squadPreparationController);
                // Each filled panel starts collapsed.
                trooperActionsViews[i].Hide();
            }
            else
            {
                trooperActionsViews[i].gameObject.SetActive(false);
            }
        }
    }

    private void TrooperActionsView_ConsumableUsed(int soldierId, Dranera.Troopers.Common.ConsumableItemName consumableItemName)
    {
        // Only Heal and Revive are applied. Any other consumable name still triggers the rebuild
        // below.
        switch (consumableItemName)
        {
            case Dranera.Troopers.Common.ConsumableItemName.Heal:
                squadPreparationController.HealSoldier(soldierId);
                break;
            case Dranera.Troopers.Common.ConsumableItemName.Revive:
                squadPreparationController.ReviveSoldier(soldierId);
                break;
        }

        // The rebuild re-initialises every panel with current data, which also collapses them all.
        ShowSoldierViews(squadPreparationController.MissionSquad.MissionFightingSquad);
    }

    private void TrooperActionsContextView_Shown(TrooperActionsContextView view)
    {
        foreach (var trooperActionsView in trooperActionsViews)
        {
            // Panels are compared by reference, so the panel that raised Shown stays open.
            if (trooperActionsView != view)
            {
                trooperActionsView.Hide();
            }
        }
    }

    private void StashButton_Click()
    {
        OnStashSelected();
    }

    private void LeaveMissionButton_LeaveApplied()
    {
        OnMissionLeft();
    }

    private void BackButton_Click()
    {
        OnMissionSuspended();
    }

    private void OnMissionSuspended()
    {
        var handler = MissionSuspended;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnMissionLeft()
    {
        var handler = MissionLeft;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnStashSelected()
    {
        var handler = StashSelected;
        if (handler != null)
        {
            handler();
        }
    }
}
