/*
 * Fills a list that the caller passes in from PvE progress data, rather than returning a new list.
 */
using System.Collections.Generic;

public interface ICampaignFiller
{
    void FillCampaigns(PvEProgressData progressData, IList<Campaign> campaignsDestination);
}
