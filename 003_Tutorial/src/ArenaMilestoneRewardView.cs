/*
 * Binds a list of score milestones to a fixed set of serialized row views. Setup fills and
 * activates one row per milestone, hides the remaining rows and records the active ones. Show
 * later passes those rows to the base ShowItems, so Setup has to run first.
 */
using System.Collections.Generic;

using UnityEngine;

public class ArenaMilestoneRewardView : ArenaRewardsView {
    [SerializeField]
    private ArenaMilestoneRewardItemView[] milestioneViews;

    private readonly List<ArenaMilestoneRewardItemView> currentViews = new List<ArenaMilestoneRewardItemView>();

    public void Setup(IList<ScoreMilestone> scores) {
        // Cleared so that a repeated Setup does not keep rows from an earlier list.
        currentViews.Clear();

        // The loop runs over the views, so milestones beyond the number of rows are never shown.
        for (int i = 0; i < milestioneViews.Length; i++)  {
            if (i < scores.Count) {
                // Rows are named by index, zero-padded to two digits; for example, index 3 becomes
                // "03".
                milestioneViews[i].name = i.ToString("D2");
                milestioneViews[i].gameObject.SetActive(true);
                milestioneViews[i].Setup(scores[i], i);
                currentViews.Add(milestioneViews[i]);
            } else {
                milestioneViews[i].gameObject.SetActive(false);
            }
        }
    }

    public void Show() {
        ShowItems(currentViews.ToArray());
    }
}
