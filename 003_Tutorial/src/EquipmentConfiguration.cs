/*
 * Wraps the shared equipment rules from the base class for the client, turning lookup failures
 * into logged errors with fallback values, and adds presentation data such as item and set
 * abilities. Overridden getters catch InvalidOperationException from the base lookups, log under
 * the "CONFIGURATION" category and return a default instead of throwing. Item presentation entries
 * are indexed once in the constructor by name, level and rarity, while set rules and set
 * presentation are searched linearly on each call. Remove and upgrade prices are built as cash,
 * and upgrade and salvage return new EquipmentItem values rather than changing the one passed in.
 */
using InvalidOperationException = System.InvalidOperationException;
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common;
using Dranera.Troopers.Common.Configuration;
using Dranera.Troopers.Common.Configuration.Data;

public sealed class EquipmentConfiguration : EquipmentConfigurationBase
{
    /// <summary>
    /// Tuple keys compare by value, so any lookup built from the same name, level and rarity finds
    /// the stored entry.
    /// </summary>
    private readonly IDictionary<Tuple<EquipmentItemName, int, Rarity>, EquipmentItemPresentationConfig> equipmentItemPresentationConfigLookup;
    private readonly ClientGameConfig cfg;
    private readonly ClientPresentationConfig presentationCfg;

    public EquipmentConfiguration(ClientGameConfig cfg, ClientPresentationConfig presentationCfg)
        : base(cfg)
    {
        this.cfg = cfg;
        this.presentationCfg = presentationCfg;
        // Built once here and never refreshed; a changed presentation config needs a new
        // EquipmentConfiguration instance.
        this.equipmentItemPresentationConfigLookup = CreateEquipmentItemPresentationConfigLookup(presentationCfg);
    }

    public override EquipmentSetName GetEquipmentSetName(EquipmentItemName equipmentItemName)
    {
        try
        {
            return base.GetEquipmentSetName(equipmentItemName);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Equipment set name is not configured for the item {0}", equipmentItemName), "CONFIGURATION");
            return EquipmentSetName.None;
        }
    }

    public override EquipmentItemClass GetItemClass(EquipmentItemName equipmentItemName)
    {
        try
        {
            return base.GetItemClass(equipmentItemName);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Equipment class is not configured for the item {0}", equipmentItemName), "CONFIGURATION");
            // An unconfigured item falls back to Boots, so callers always get a concrete class
            // instead of an exception.
            return EquipmentItemClass.Boots;
        }
    }

    public override int GetUpgradeItemsCount(int nextLevel)
    {
        try
        {
            return base.GetUpgradeItemsCount(nextLevel);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Cannot find upgrade items count for equipment level {0}", nextLevel), "CONFIGURATION");
            // Zero is returned for an unconfigured level, so callers see no upgrade items rather
            // than an error.
            return 0;
        }
    }

    public override int GetItemMaxLevel(Rarity itemRarity)
    {
        try
        {
            return base.GetItemMaxLevel(itemRarity);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Cannot find equipment item max level for rarity {0}", itemRarity), "CONFIGURATION");
            return 0;
        }
    }

    /// <summary>
    /// Needs an exact match on name, level and rarity. A missing entry logs and returns a new empty
    /// list, so callers can iterate without a null check; a found entry returns the configured list
    /// itself.
    /// </summary>
    public IList<SoldierAbility> GetItemAbilities(EquipmentItemName equipmentName, int equipmentLevel, Rarity rarity)
    {
        EquipmentItemPresentationConfig itemPresentationCfg =
            GetEquipmentItemPresentationConfig(equipmentName, equipmentLevel, rarity);
        if (itemPresentationCfg != null)
        {
            return itemPresentationCfg.SoldierAbilities;
        }
        Logger.LogError(string.Format("Cannot find abilities for equipment with name {0}, level {1} and rarity {2}", equipmentName, equipmentLevel, rarity), "CONFIGURATION");
        return new List<SoldierAbility>();
    }

    /// <summary>
    /// Produces an item one level higher with the same name and rarity, e.g. level 3 becomes level
    /// 4. Items already at max level throw InvalidOperationException, which this method does not
    /// catch.
    /// </summary>
    public EquipmentItem CreateUpgradedItem(EquipmentItem equipmentItem)
    {
        if (equipmentItem.HasMaxLevel)
        {
            throw new InvalidOperationException("The equipment item already has max level");
        }
        var itemId = new EquipmentItemIdentity(equipmentItem.Name, equipmentItem.Rarity, equipmentItem.Level + 1);
        return new EquipmentItem(itemId);
    }

    public Price GetItemRemovePrice(EquipmentItem equipmentItem)
    {
        try
        {
            int price = GetItemRemovePriceCash(equipmentItem.Rarity);
            return new Price(PriceType.Cash, price);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Cannot find equipment item remove price for rarity {0}", equipmentItem.Rarity), "CONFIGURATION");
            return new Price(PriceType.Cash, 0);
        }
    }

    public Price GetItemUpgradePrice(EquipmentItem equipmentItem)
    {
        try
        {
            // The price comes from the level being reached, not the current one: an item at level
            // 2 is priced by the level 3 entry.
            int price = GetItemUpgradePriceCash(equipmentItem.Rarity, equipmentItem.Level + 1);
            return new Price(PriceType.Cash, price);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Cannot find equipment item upgrade price for rarity {0} and level {1}", equipmentItem.Rarity, equipmentItem.Level + 1), "CONFIGURATION");
            return new Price(PriceType.Cash, 0);
        }
    }

    /// <summary>
    /// Returns count copies of the item at level 0 with the same name and rarity, where count
    /// depends on the item's current level. If the count is not configured the error is logged and
    /// count stays 0, giving an empty list.
    /// </summary>
    public IEnumerable<EquipmentItem> GetSalvageItemParts(EquipmentItem equipmentItem)
    {
        var count = 0;
        try
        {
            count = GetSalvageItemsCount(equipmentItem.Level);
        }
        catch (InvalidOperationException)
        {
            Logger.LogError(string.Format("Cannot find equipment item salvage count for level {0}", equipmentItem.Level), "CONFIGURATION");
        }
        var items = new List<EquipmentItem>();
        for (int i = 0; i < count; i++)
        {
            var itemId = new EquipmentItemIdentity(equipmentItem.Name, equipmentItem.Rarity, 0);
            items.Add(new EquipmentItem(itemId));
        }
        return items;
    }

    public int GetEquipmentSetRequiredItemsCount(EquipmentSetName equipmentSetName)
    {
        // An unknown set name logs an error and yields a freshly constructed EquipmentSetConfig,
        // so RequiredItemsCount is whatever that default object holds.
        EquipmentSetConfig cfg = GetEquipmentSetConfig(equipmentSetName);
        return cfg.RequiredItemsCount;
    }

    public IList<SoldierAbility> GetEquipmentSetAbilities(EquipmentSetName setName, Rarity setRarity, int setLevel)
    {
        // Same fallback pattern: an unmatched set yields a new EquipmentSetPresentationConfig and
        // its SoldierAbilities value is returned as is.
        EquipmentSetPresentationConfig presentationCfg = GetEquipmentSetPresentationConfig(setName, setRarity, setLevel);
        return presentationCfg.SoldierAbilities;
    }

    private static IDictionary<Tuple<EquipmentItemName, int, Rarity>, EquipmentItemPresentationConfig> CreateEquipmentItemPresentationConfigLookup(ClientPresentationConfig presentationCfg)
    {
        // ToDictionary throws ArgumentException when two entries share name, level and rarity, so
        // duplicates make the constructor fail.
        return presentationCfg.EquipmentItemsConfig.ToDictionary(item => new Tuple<EquipmentItemName, int, Rarity>(item.ItemName, item.ItemLevel, item.ItemRarity));
    }

    private EquipmentSetConfig GetEquipmentSetConfig(EquipmentSetName setName)
    {
        // Linear search over the game config sets; the first entry with a matching name wins.
        EquipmentSetConfig cfg = this.cfg.EquipmentSetsConfig.FirstOrDefault(setCfg => setCfg.SetName == setName);
        if (cfg == null)
        {
            Logger.LogError(string.Format("Cannot find equipment set configuration for set name {0}", setName), "CONFIGURATION");
            return new EquipmentSetConfig();
        }
        return cfg;
    }

    private EquipmentItemPresentationConfig GetEquipmentItemPresentationConfig(EquipmentItemName itemName, int itemLevel, Rarity itemRarity)
    {
        var itemKey = new Tuple<EquipmentItemName, int, Rarity>(itemName, itemLevel, itemRarity);
        EquipmentItemPresentationConfig cfg = null;
        // TryGetValue leaves cfg null when the key is absent, and that null is what
        // GetItemAbilities checks for.
        equipmentItemPresentationConfigLookup.TryGetValue(itemKey, out cfg);
        return cfg;
    }

    private EquipmentSetPresentationConfig GetEquipmentSetPresentationConfig(EquipmentSetName setName, Rarity setRarity, int setLevel)
    {
        // Name, rarity and level must all match; with duplicates, the first entry in list order is
        // used.
        EquipmentSetPresentationConfig cfg = presentationCfg.EquipmentSetsConfig.FirstOrDefault(cfg1 => cfg1.SetName == setName && cfg1.SetRarity == setRarity && cfg1.SetLevel == setLevel);
        if (cfg == null)
        {
            Logger.LogError(string.Format("Cannot find equipment set configuration for name {0}, rarity {1} and level {2}", setName, setRarity, setLevel), "CONFIGURATION");
            return new EquipmentSetPresentationConfig();
        }
        return cfg;
    }
}
