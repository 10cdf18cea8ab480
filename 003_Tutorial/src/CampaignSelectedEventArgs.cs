/*
 * Carries the mission selection page and the campaign id of a selected campaign; both are set in
 * the constructor and can't be changed from outside.
 */
using System;

using Dranera.Troopers.Common;

public class CampaignSelectedEventArgs : EventArgs
{
    public CampaignSelectedEventArgs(UIPveMissionSelectionPage page, string campaignId)
    {
        Page = page;
        CampaignId = campaignId;
    }

    public UIPveMissionSelectionPage Page
    {
        get;
        private set;
    }

    public string CampaignId
    {
        get;
        private set;
    }
}
