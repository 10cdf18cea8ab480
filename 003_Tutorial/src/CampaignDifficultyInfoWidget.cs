/*
 * Base for widgets that show details of one campaign difficulty.
 */
using UnityEngine;

using Dranera.Troopers.Common;

public abstract class CampaignDifficultyInfoWidget : MonoBehaviour
{
    public abstract void Show(CampaignDifficulty missionSetSummary);
}
