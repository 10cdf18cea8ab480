/// <summary>
/// Campaign kinds with explicit values 0 to 3, so each number stays the same if members are
/// reordered.
/// </summary>
public enum CampaignType
{
    Story  = 0,
    Event  = 1,
    Raid   = 2,

    EliteMissions = 3
}
