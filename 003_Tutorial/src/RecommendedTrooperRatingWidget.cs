/*
 * Shows the recommended trooper rating, or the range of ratings, across a difficulty's missions.
 */
using System.Linq;

using UnityEngine;

using Dranera.Troopers.Common;

public class RecommendedTrooperRatingWidget : CampaignDifficultyInfoWidget
{
    [SerializeField]
    private UILabel recommendedRatingLabel;

    [SerializeField]
    private UILayout recommendedRatingLayout;

    public override void Show(CampaignDifficulty missionSetSummary)
    {
        // Ratings of missions whose key matches the set's difficulty, sorted ascending; for
        // example, 120, 150, 150 gives "120 - 150", and equal values give a single number. An
        // empty list makes First throw.
        var ratings =
            missionSetSummary.Missions
            .Where(item => item.MissionKey.Difficulty == missionSetSummary.Difficulty)
            .OrderBy(item => item.RecommendedTrooperRating)
            .Select(item => item.RecommendedTrooperRating)
            .ToList();

        recommendedRatingLabel.text = ratings.First() == ratings.Last() ?
            ratings.First().ToString() : string.Format("{0} - {1}", ratings.First(), ratings.Last());

        recommendedRatingLayout.Reposition();
    }
}
