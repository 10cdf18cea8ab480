/*
 * Fills one ranking reward row for either an absolute or a relative rank range. Both setups set
 * the caption and IsCurrent, then format the range text from a localized single or double pattern.
 * They then pass the reward to the base view and reposition. The two differ only in their
 * localization keys and in the argument order for a double range.
 */
using UnityEngine;

public class ArenaRankingRewardItemView : ArenaRewardItemView {
    [SerializeField] UILabel captionLabel;
    [SerializeField] UILabel rangesLabel;

    public override bool IsCurrent { get; protected set; }

    public void SetupAbsolute(ArenaRankRange absolute, IPlayerArenaRank arenaRank, int itemIndex) {
        captionLabel.text = ArenaLocUtils.GetArenaRankingItemName(arenaRank.ArenaConfigurationId, itemIndex);
        IsCurrent = absolute.IsPlayerRange;

        var singleRangeFormat = Loc.GetTranslation("PvPScreen", "AbsoluteRankingSingleRangeValue");
        var doubleRangeFormat = Loc.GetTranslation("PvPScreen", "AbsoluteRankingDoubleRangeValue");

        // A range covering one rank uses the single pattern; for example, MinRank = MaxRank = 5
        // formats just 5.
        if (absolute.MinRank != absolute.MaxRank) {
            // Absolute ranges pass MaxRank first; for example, Min 1 and Max 10 format with {0}=10
            // and {1}=1.
            rangesLabel.text = string.Format(doubleRangeFormat, absolute.MaxRank, absolute.MinRank);
        } else {
            rangesLabel.text = string.Format(singleRangeFormat, absolute.MinRank);
        }

        SetupReward(absolute.Reward);
        RepositionContent();
    }

    public void SetupRelative(ArenaRankRange relative, IPlayerArenaRank arenaRank, int itemIndex) {
        captionLabel.text = ArenaLocUtils.GetArenaRankingItemName(arenaRank.ArenaConfigurationId, itemIndex);
        IsCurrent = relative.IsPlayerRange;

        var singleRangeFormat = Loc.GetTranslation("PvPScreen", "RelativeRankingSingleRangeValue");
        var doubleRangeFormat = Loc.GetTranslation("PvPScreen", "RelativeRankingDoubleRangeValue");

        if (relative.MinRank != relative.MaxRank) {
            // Relative ranges pass MinRank first, the reverse of the absolute order.
            rangesLabel.text = string.Format(doubleRangeFormat, relative.MinRank, relative.MaxRank);
        } else {
            rangesLabel.text = string.Format(singleRangeFormat, relative.MinRank);
        }

        SetupReward(relative.Reward);
        RepositionContent();
    }
}
