/*
 * Chest kinds with implicit values 0 (Free) to 18 (Tutorial) in declaration order, while None is
 * -1, outside that range; inserting a member shifts every later value.
 */
namespace Dranera.Troopers.Common
{
    public enum ChestName
    {
        Free,
        PremiumSmall,
        PremiumMedium,
        PremiumLarge,
        PvPMedium,
        MedalMedium,
        Ads,

        Clan,
        ClanMembership,
        Energy,
        GoldenEvent,
        Librarian,
        LimitedPromotion,
        SocialNetwork,
        SocialNetworkPaf,
        Special,
        Supply,
        TrainingChest,
        Tutorial,
        None = -1
    }
}
