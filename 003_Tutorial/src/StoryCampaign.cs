/*
 * A story campaign has no time limit. It counts as available when any of its difficulties is
 * available.
 */
using System.Collections.Generic;
using System.Linq;

public sealed class StoryCampaign : Campaign {
  public StoryCampaign(string id, IList<CampaignDifficulty> campaignDifficulties, PvEConfiguration configuration)
    : base(id, campaignDifficulties, CampaignType.Story, configuration) {
  }

  public override bool IsAvailable {
    get { return CampaignDifficulties.Any(s => s.IsAvailable); }
  }
}
