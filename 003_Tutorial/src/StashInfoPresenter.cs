/*
 * Presents a stash reward. It wraps the reward for visualization and asks the pool how many
 * component views it needs. It sizes the grid layout from that count, then shows the reward and
 * the safety message. CleanUp hides the reward view again.
 */
using UnityEngine;
using Dranera.Troopers.Common;

/// <summary>
/// Stash Info Presenter
/// </summary>
public sealed class StashInfoPresenter : MonoBehaviour {
    [SerializeField] RewardView completionRewardView;
    [SerializeField] UISingleLineGridsColumn uiSingleLineGridsColumn;
    [SerializeField] RewardComponentViewsPool viewsPool;
    [SerializeField] StashMessageView stashMessageView;

    /// <summary>
    /// Items per row in the basic layout, 4 by default.
    /// </summary>
    [SerializeField] int basicRawLength = 4;

    public void Present(PlayerReward stashReward, bool canLeaveMissionSafety) {
        var visualizablestashReward = new VisualizableReward(stashReward);
        var viewsCount = viewsPool.GetViewsCount(visualizablestashReward);
        SetupLayout(viewsCount);

        completionRewardView.Show(visualizablestashReward, false, 0f);
        stashMessageView.ShowMessage(canLeaveMissionSafety);
    }

    public void CleanUp() {
        completionRewardView.Hide(false);
    }

    private void SetupLayout(int itemsCount) {
        // Up to one basic row is centred; more items align left.
        if (itemsCount <= basicRawLength) {
            uiSingleLineGridsColumn.SetAlignment(UISingleLineGridsColumn.GridsAlignment.Center);
        } else {
            uiSingleLineGridsColumn.SetAlignment(UISingleLineGridsColumn.GridsAlignment.Left);
        }
        // Up to two basic rows keep the basic row length.
        if (itemsCount <= basicRawLength*2){
            uiSingleLineGridsColumn.SetMaxRowLength(basicRawLength);
        } else {
            // Beyond that, the row length is half the count rounded up; for example, 11 items
            // gives 5 + 1 = 6 per row, so two rows.
            int maxRowLength = itemsCount/2 + itemsCount%2;
            uiSingleLineGridsColumn.SetMaxRowLength(maxRowLength);
        }
    }
}
