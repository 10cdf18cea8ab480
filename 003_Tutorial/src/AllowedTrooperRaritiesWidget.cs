/*
 * Shows the trooper rarities a campaign difficulty allows by passing that list to the assigned
 * rarities list view on each Show call.
 */
using UnityEngine;

using Dranera.Troopers.Common;

public class AllowedTrooperRaritiesWidget : CampaignDifficultyInfoWidget
{
    [Tooltip("Allowed rarities list.")]
    [SerializeField]
    private RaritiesListView raritiesListView;

    public override void Show(CampaignDifficulty missionSetSummary)
    {
        raritiesListView.Setup(missionSetSummary.AllowedTrooperRarities);
    }
}
