/*
 * Fills a fixed pool of ranking reward item views from a player's arena rank and hides the slots
 * it does not use. Relative rank ranges take slots first, then absolute ones. Setup records the
 * filled views so Show can hand them, in that order, to the base class for layout and reveal. It
 * also sets the status labels from whether the player is ranked.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaRankingRewardView : ArenaRewardsView
{
    [SerializeField]
    private ArenaRankingRewardItemView[] rankingViews;

    [SerializeField]
    private UILabel warningLabel;

    [SerializeField]
    private UILabel errorLabel;

    /// <summary>
    /// Holds the views filled by the last Setup, in display order. Show passes this list to the
    /// base view, so Setup must run before Show.
    /// </summary>
    private List<ArenaRankingRewardItemView> currentViews = new List<ArenaRankingRewardItemView>();

    public void Setup(IPlayerArenaRank arenaRank)
    {
        currentViews.Clear();

        int index = 0;
        foreach (var rankRange in arenaRank.AllRelativeRankRanges)
        {
            // The pool size caps how many ranges appear. Ranges beyond rankingViews.Length are
            // dropped without notice.
            if (index == rankingViews.Length)
            {
                break;
            }

            ArenaRankingRewardItemView rankingItemView = rankingViews[index];
            // Zero-padded name, e.g. index 3 becomes "03".
            rankingItemView.gameObject.name = index.ToString("D2");
            rankingItemView.gameObject.SetActive(true);
            rankingItemView.SetupRelative(rankRange, arenaRank, index);
            currentViews.Add(rankingItemView);
            index++;
        }

        // Absolute ranges continue from the index where the relative loop stopped. With 2 relative
        // ranges, the first absolute range lands in slot 2.
        foreach (var rankRange in arenaRank.AllAbsoluteRankRanges)
        {
            if (index == rankingViews.Length)
            {
                break;
            }

            ArenaRankingRewardItemView rankingItemView = rankingViews[index];
            rankingItemView.gameObject.name = index.ToString("D2");
            rankingItemView.gameObject.SetActive(true);
            rankingItemView.SetupAbsolute(rankRange, arenaRank, index);
            currentViews.Add(rankingItemView);
            index++;
        }

        // Deactivates pool slots left over from an earlier Setup that filled more of them.
        while (index < rankingViews.Length)
        {
            rankingViews[index].gameObject.SetActive(false);
            index++;
        }

        SetupLabels(arenaRank.IsPlayerRanked, arenaRank.MinScoreForRankRewards);
    }

    public void Show()
    {
        ShowItems(currentViews.ToArray());
    }

    private void SetupLabels(bool isPlayerRanked, int pointsRequired)
    {
        warningLabel.gameObject.SetActive(isPlayerRanked);
        errorLabel.gameObject.SetActive(!isPlayerRanked);

        // The error label shows the unlock text only for unranked players, with the minimum score
        // put into the translated format.
        if (isPlayerRanked == false)
        {
            string description = Loc.GetFormatedTranslation("PvPScreen", "RankRewardsUnlockAfterLabel", pointsRequired);
            errorLabel.text = description;
        }
    }
}
