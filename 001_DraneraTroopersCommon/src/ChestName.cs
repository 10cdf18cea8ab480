namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Chest kinds; reordering changes stored integer values.
    /// </summary>
    public enum ChestName
    {
        Free,
        PremiumSmall,
        PremiumMedium,
        PremiumLarge,
        PvPMedium,
        MedalMedium,
        Ads
    }
}
