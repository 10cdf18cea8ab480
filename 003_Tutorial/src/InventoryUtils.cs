/*
 * Maps between inventory item types, their identities and their sprite names. ToItem is the
 * factory that turns identities into item objects: it dispatches on the identity's runtime type
 * and throws for any type it does not know. Medal parts are built with the medal part
 * configuration so they can report assemble thresholds. ToMedal and ToMedalPart convert between a
 * medal and its part, keeping the tier and, for special ones, the soldier class. GetSpriteName
 * picks a sprite per item type and logs instead of throwing when none applies.
 */
using Dranera.Troopers.Common;

public static class InventoryUtils
{
    private const string CHEST_PICTURE_NAME_PATTERN = "Chest{0}";

    public static string GetSpriteName(this IInventoryItem item)
    {
        // Checks run in this order and the first match wins, so a subclass takes the branch of its
        // listed base: AlphaMedal and SpecialMedal fall into the Medal branch, and AlphaMedalPart
        // into the MedalPart one.
        if (item is EquipmentItem)
        {
            EquipmentItem equipmentItem = (EquipmentItem)item;
            return equipmentItem.Name.GetSpriteName();
        }

        if (item is TrainingBadge)
        {
            TrainingBadge badge = (TrainingBadge)item;
            return badge.GetSpriteName();
        }

        if (item is Medal)
        {
            Medal medal = (Medal)item;
            return medal.GetSpriteName();
        }

        if (item is DraftCard)
        {
            DraftCard draftCard = (DraftCard)item;
            // Draft cards and parts go through their name and use the prefix rules in
            // DraftCardUtils.
            return draftCard.Identity.Name.GetSpriteName();
        }

        if (item is DraftCardPart)
        {
            DraftCardPart draftCardPart = (DraftCardPart)item;
            return draftCardPart.Identity.Name.GetSpriteName();
        }

        if (item is ConsumableItem)
        {
            ConsumableItem consumable = (ConsumableItem)item;
            return consumable.Name.GetSpriteName();
        }

        if (item is Chest)
        {
            Chest chest = (Chest)item;
            return chest.GetSpriteName();
        }

        if (item is MedalPart)
        {
            MedalPart medalPart = (MedalPart)item;
            return medalPart.GetSpriteName();
        }

        // Unknown types log an error and return an empty name instead of throwing, so callers get
        // no sprite rather than an exception.
        Logger.LogError(string.Format("No picture for the inventory item of type {0} is specified.", item.GetType()));
        return string.Empty;
    }

    public static string GetSpriteName(this Chest chest)
    {
        string identifier = string.Empty;
        // These four names leave the tier out of the sprite name, so ChestName.Special gives
        // "ChestSpecial"; any other name N at tier T gives "ChestNT".
        if (chest.Name == ChestName.None || chest.Name == ChestName.Special || chest.Name == ChestName.Tutorial || chest.Name == ChestName.TrainingChest)
        {
            identifier = chest.Name.ToString();
        }
        else
        {
            identifier = string.Format("{0}{1}", chest.Name, chest.Tier);
        }

        return string.Format(CHEST_PICTURE_NAME_PATTERN, identifier);
    }

    public static IInventoryItem ToItem(this Dranera.Troopers.Common.IInventoryItemIdentity itemIdentity)
    {
        // Each identity class is matched with "as" in turn. Badges, medals and medal parts go
        // through helpers that pick the concrete subclass.
        EquipmentItemIdentity equipmentItemIdentity = itemIdentity as EquipmentItemIdentity;
        if (equipmentItemIdentity != null)
        {
            return new EquipmentItem(equipmentItemIdentity);
        }

        TrainingBadgeIdentity trainingBadgeIdentity = itemIdentity as TrainingBadgeIdentity;
        if (trainingBadgeIdentity != null)
        {
            return CreateBadge(trainingBadgeIdentity);
        }

        MedalIdentity medalIdentity = itemIdentity as MedalIdentity;
        if (medalIdentity != null)
        {
            return CreateMedal(medalIdentity);
        }

        ConsumableItemIdentity consumableItemIdentity = itemIdentity as ConsumableItemIdentity;
        if (consumableItemIdentity != null)
        {
            return new ConsumableItem(consumableItemIdentity);
        }

        ChestIdentity chestIdentity = itemIdentity as ChestIdentity;
        if (chestIdentity != null)
        {
            return new Chest(chestIdentity);
        }

        DraftCardIdentity draftCardIdentity = itemIdentity as DraftCardIdentity;
        if (draftCardIdentity != null)
        {
            return new DraftCard(draftCardIdentity);
        }

        DraftCardPartIdentity draftCardPartIdentity = itemIdentity as DraftCardPartIdentity;
        if (draftCardPartIdentity != null)
        {
            return new DraftCardPart(draftCardPartIdentity);
        }

        MedalPartIdentity medalPartIdentity = itemIdentity as MedalPartIdentity;
        if (medalPartIdentity != null)
        {
            return CreateMedalPart(medalPartIdentity);
        }

        // Identities of any other type throw.
        throw new System.InvalidOperationException(string.Format("Cannot create inventory item with identity {0}", itemIdentity.GetType()));
    }

    public static InventoryItemStack<IInventoryItem> ToInventoryItemStack(this Dranera.Troopers.Common.InventoryItemIdentityStack stack)
    {
        // The stack holds a newly created item, with the count copied from the identity stack.
        IInventoryItem item = stack.ItemIdentity.ToItem();
        return new InventoryItemStack<IInventoryItem>(item, stack.ItemsCount);
    }

    public static Medal ToMedal(this MedalPart medalPart)
    {
        // Special parts keep their tier and soldier class; alpha parts keep their tier.
        SpecialMedalPart specialMedalPart = medalPart as SpecialMedalPart;
        if (specialMedalPart != null)
        {
            SpecialMedalIdentity specialMedalIdentity = new SpecialMedalIdentity(specialMedalPart.Identity.MedalTier, specialMedalPart.SoldierClass);
            return new SpecialMedal(specialMedalIdentity);
        }

        AlphaMedalPart alphaMedalPart = medalPart as AlphaMedalPart;
        if (alphaMedalPart != null)
        {
            AlphaMedalIdentity alphaMedalIdentity = new AlphaMedalIdentity(alphaMedalPart.Identity.MedalTier);
            return new AlphaMedal(alphaMedalIdentity);
        }

        // Any other part becomes a basic medal of the same tier rather than throwing.
        BasicMedalIdentity basicMedalIdentity = new BasicMedalIdentity(medalPart.Identity.MedalTier);
        return new Medal(basicMedalIdentity);
    }

    public static MedalPart ToMedalPart(this Medal medal)
    {
        SpecialMedal specialMedal = medal as SpecialMedal;
        if (specialMedal != null)
        {
            SpecialMedalPartIdentity specialMedalPartIdentity = new SpecialMedalPartIdentity(specialMedal.Identity.MedalTier, specialMedal.SoldierClass);
            return CreateMedalPart(specialMedalPartIdentity);
        }

        AlphaMedal alphaMedal = medal as AlphaMedal;
        if (alphaMedal != null)
        {
            AlphaMedalPartIdentity alphaMedalPartIdentity = new AlphaMedalPartIdentity(alphaMedal.Identity.MedalTier);
            return CreateMedalPart(alphaMedalPartIdentity);
        }

        // Mirrors ToMedal: any medal that is neither special nor alpha becomes a basic part of the
        // same tier.
        BasicMedalPartIdentity basicMedalPartIdentity = new BasicMedalPartIdentity(medal.Identity.MedalTier);
        return CreateMedalPart(basicMedalPartIdentity);
    }

    private static IInventoryItem CreateBadge(TrainingBadgeIdentity badgeIdentity)
    {
        // Basic identities become plain TrainingBadge objects, special ones SpecialTrainingBadge;
        // anything else throws.
        BasicTrainingBadgeIdentity basicBadgeIdentity = badgeIdentity as BasicTrainingBadgeIdentity;
        if (basicBadgeIdentity != null)
        {
            return new TrainingBadge(badgeIdentity);
        }

        SpecialTrainingBadgeIdentity specialBadgeIdentity = badgeIdentity as SpecialTrainingBadgeIdentity;
        if (specialBadgeIdentity != null)
        {
            return new SpecialTrainingBadge(specialBadgeIdentity);
        }

        throw new System.InvalidOperationException(string.Format("Cannot create inventory item with identity {0}", badgeIdentity.GetType()));
    }

    private static IInventoryItem CreateMedal(MedalIdentity medalIdentity)
    {
        // Basic, special and alpha identities each get their own medal class; any other medal
        // identity throws.
        BasicMedalIdentity basicMedalIdentity = medalIdentity as BasicMedalIdentity;
        if (basicMedalIdentity != null)
        {
            return new Medal(medalIdentity);
        }

        SpecialMedalIdentity specialMedalIdentity = medalIdentity as SpecialMedalIdentity;
        if (specialMedalIdentity != null)
        {
            return new SpecialMedal(specialMedalIdentity);
        }

        AlphaMedalIdentity alphaMedalIdentity = medalIdentity as AlphaMedalIdentity;
        if (alphaMedalIdentity != null)
        {
            return new AlphaMedal(alphaMedalIdentity);
        }

        throw new System.InvalidOperationException(string.Format("Cannot create inventory item with identity {0}", medalIdentity.GetType()));
    }

    private static MedalPart CreateMedalPart(MedalPartIdentity medalPartIdentity)
    {
        // A new config provider is created for every part, and its medal part configuration is
        // handed to the part, which reads its assemble threshold from it.
        GameConfigProvider configProvider = new GameConfigProvider();
        MedalPartConfiguration medalPartConfiguration = configProvider.MedalPartConfiguration;
        SpecialMedalPartIdentity specialMedalPartIdentity = medalPartIdentity as SpecialMedalPartIdentity;
        if (specialMedalPartIdentity != null)
        {
            return new SpecialMedalPart(specialMedalPartIdentity, medalPartConfiguration);
        }

        AlphaMedalPartIdentity alphaMedalPartIdentity = medalPartIdentity as AlphaMedalPartIdentity;
        if (alphaMedalPartIdentity != null)
        {
            return new AlphaMedalPart(alphaMedalPartIdentity, medalPartConfiguration);
        }

        BasicMedalPartIdentity basicMedalPartIdentity = medalPartIdentity as BasicMedalPartIdentity;
        if (basicMedalPartIdentity != null)
        {
            // Basic parts use the MedalPart base class itself; other identity types throw.
            return new MedalPart(medalPartIdentity, medalPartConfiguration);
        }

        throw new System.InvalidOperationException(string.Format("Cannot create inventory item with identity {0}", medalPartIdentity.GetType()));
    }
}
