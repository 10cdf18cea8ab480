/*
 * Base for widgets that show details of a campaign, given its id.
 */
using UnityEngine;

public abstract class CampaignInfoWidget : MonoBehaviour
{
    public abstract void Show(string campaignId);
}
