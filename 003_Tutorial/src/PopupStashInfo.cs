/*
 * Popup for a stash reward. Setup only stores the reward and the safety flag; the presenter is
 * driven from the show and hide hooks, so Setup must be called before the popup starts showing.
 * Hiding cleans up the presenter.
 */
using UnityEngine;
using Dranera.Troopers.Common;

/// <summary>
/// Popup showing the stash reward.
/// </summary>
public sealed class PopupStashInfo : Popup {
    [SerializeField] StashInfoPresenter presenter;

    PlayerReward stashReward;

    bool canLeaveMissionSafety;

    public void Setup(PlayerReward stashReward, bool canLeaveMissionSafety) {
        this.stashReward = stashReward;
        this.canLeaveMissionSafety = canLeaveMissionSafety;
    }

    protected override void OnStartShow() {
        presenter.Present(stashReward, canLeaveMissionSafety);
    }

    protected override void OnStartHide() {
        presenter.CleanUp();
    }
}
