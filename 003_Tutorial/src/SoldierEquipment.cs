/*
 * Keeps one slot for each EquipmentItemClass value, fills the slots from saved equipment data, and
 * turns the equipped items plus their sets into soldier and attack stat bonuses. Update clears
 * every slot, puts each item into the slot for its class, then recomputes both bonuses and caches
 * them. The bonus getters return those cached values and do not recompute. Set membership, set
 * abilities and set stat impacts all come from EquipmentConfiguration, which is given the
 * identities of the equipped items. UpdateStatsBonus recomputes and raises StatsBonusChanged,
 * while Update recomputes without raising it.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;

public class SoldierEquipment : ISoldierEquipment, ISoldierStatsBonusProvider, ISoldierAttackStatsBonusProvider
{
    /// <summary>
    /// Created once in the constructor, one per enum value; later updates change only what each
    /// slot holds.
    /// </summary>
    private readonly List<AdjustableSoldierEquipmentSlot> slots;
    /// <summary>
    /// Cached sums of item and set bonuses, refreshed only by Update or UpdateStatsBonus.
    /// </summary>
    private SoldierStatsImpact statsBonus;
    private AttackStatsImpact attackStatsBonus;

    public SoldierEquipment(SoldierEquipmentData equipmentData)
    {
        GameConfigProvider gameConfigProvider = new GameConfigProvider();
        this.EquipmentConfiguration = gameConfigProvider.EquipmentConfiguration;
        // The slots must exist before Update runs, because Update clears and looks up slots by
        // class.
        this.slots = CreateSlots();
        this.Update(equipmentData);
    }

    public event Action StatsBonusChanged;

    public IEnumerable<SoldierEquipmentSlot> Slots
    {
        // Exposes the slots as the base type, whose Equipment setter is protected, so callers can
        // read but not place items.
        get { return this.slots.Select(slot => (SoldierEquipmentSlot)slot); }
    }

    protected EquipmentConfiguration EquipmentConfiguration { get; private set; }

    public void Update(SoldierEquipmentData equipmentData)
    {
        foreach (AdjustableSoldierEquipmentSlot slot in this.slots)
        {
            // Clearing first ensures that an item missing from the new data does not stay
            // equipped.
            slot.RemoveEquipment();
        }

        foreach (EquipmentItemIdentity equipmentItemIdentity in equipmentData.ItemsData)
        {
            var equipmentItem = new EquipmentItem(equipmentItemIdentity);
            // Throws if no slot has this class; because the slots cover every enum value, any
            // defined class finds one. Two items of the same class target the same slot.
            AdjustableSoldierEquipmentSlot slot = this.GetAdjustableSlot(equipmentItem.Class);
            slot.SetEquipment(equipmentItem);
        }

        // No StatsBonusChanged event is raised here, unlike UpdateStatsBonus.
        this.UpdateSoldierStatsBonus();
        this.UpdateAttackStatsBonus();
    }

    public bool HasEquipment(EquipmentItemClass equipmentItemClass)
    {
        var slot = this.GetSlot(equipmentItemClass);
        return slot.HasEquipment;
    }

    public bool HasEquipmentItem(EquipmentItemName equipmentItemName, Rarity rarity)
    {
        // An item must match both the name and the exact rarity. Empty slots are filtered out
        // before Equipment is read.
        if (this.Slots.Any(slot => slot.HasEquipment && slot.Equipment.Name == equipmentItemName && slot.Equipment.Rarity == rarity))
        {
            return true;
        }

        return false;
    }

    public EquipmentItem GetEquipment(EquipmentItemClass equipmentItemClass)
    {
        var slot = this.GetSlot(equipmentItemClass);
        return slot.Equipment;
    }

    public IEnumerable<EquipmentItem> GetEquippedItems()
    {
        // The slot count is the upper bound on equipped items, so it is used as the initial
        // capacity.
        var equippedItems = new List<EquipmentItem>(this.slots.Count);

        foreach (SoldierEquipmentSlot slot in this.Slots.Where(item => item.HasEquipment))
        {
            equippedItems.Add(slot.Equipment);
        }

        return equippedItems;
    }

    /// <summary>
    /// Each equipped set yields its own ability list; these are flattened into one list, which is
    /// empty when no set is equipped.
    /// </summary>
    public IList<SoldierAbility> GetSetsBonusAbilities()
    {
        return
            this.GetEquippedSets().Select(set => this.EquipmentConfiguration.GetEquipmentSetAbilities(set.Name, set.Rarity, set.Level))
                .SelectMany(item => item)
                .ToList();
    }

    /// <summary>
    /// Walks the equipped sets in turn and lets each one claim items from the pool of items not yet
    /// claimed, so an item counts toward at most one set. The result is true only if the given
    /// item's identity is among the claimed items. Throws, through SelectSetEquipmentItems, if a
    /// set cannot find enough unclaimed items.
    /// </summary>
    public bool IsSetCompleted(EquipmentItem item)
    {
        var processed = new List<EquipmentItem>();
        IEnumerable<EquipmentSetData> sets = this.GetEquippedSets();
        List<EquipmentItem> equippedItems = this.GetEquippedItems().ToList();

        foreach (EquipmentSetData set in sets)
        {
            List<EquipmentItem> setItems = equippedItems.Except(processed).ToList();
            IEnumerable<EquipmentItem> appliedItems = this.SelectSetEquipmentItems(set, setItems);
            processed.AddRange(appliedItems);
        }

        return processed.Any(setItem => setItem.Identity.IsIdentical(item.Identity));
    }

    public SoldierStatsImpact GetSoldierStatsBonus()
    {
        return this.statsBonus;
    }

    public AttackStatsImpact GetAttackStatsBonus()
    {
        return this.attackStatsBonus;
    }

    public SoldierEquipmentSlot GetSlot(EquipmentItemClass equipmentItemClass)
    {
        return this.GetAdjustableSlot(equipmentItemClass);
    }

    protected AdjustableSoldierEquipmentSlot GetAdjustableSlot(EquipmentItemClass equipmentItemClass)
    {
        // First throws InvalidOperationException when no slot has the class.
        return this.slots.First(slotItem => slotItem.EquipmentClass == equipmentItemClass);
    }

    /// <summary>
    /// Recomputes both bonuses before raising the event, so handlers read updated values.
    /// </summary>
    protected void UpdateStatsBonus()
    {
        this.UpdateSoldierStatsBonus();
        this.UpdateAttackStatsBonus();
        this.OnStatsBonusChanged();
    }

    private IEnumerable<EquipmentSetData> GetEquippedSets()
    {
        IEnumerable<EquipmentItem> equippedItems = this.GetEquippedItems();
        IEnumerable<EquipmentItemIdentity> itemIdentities = equippedItems.Select(setItem => setItem.Identity);
        return this.EquipmentConfiguration.GetEquipmentSets(itemIdentities);
    }

    private IEnumerable<EquipmentItem> SelectSetEquipmentItems(EquipmentSetData equippedSet, IEnumerable<EquipmentItem> items)
    {
        int requiredItemsCount = this.EquipmentConfiguration.GetEquipmentSetRequiredItemsCount(equippedSet.Name);
        // Keeps items of this set whose rarity is at least the set's rarity, orders them by rarity
        // comparison, and takes only the required count. For example, with a required count of 3
        // and four matching items, three are used.
        var usedItems = items.Where(item => item.SetName == equippedSet.Name && item.Rarity.IsHigherOrEqualTo(equippedSet.Rarity))
            .OrderBy((item1, item2) => item1.Rarity.CompareRarities(item2.Rarity)).Take(requiredItemsCount).ToList();

        // Fewer matching items than the set requires means the set is not actually equipped.
        if (usedItems.Count < requiredItemsCount)
        {
            throw new InvalidOperationException(string.Format("There is no set of equipment {0} {1} on soldier.", equippedSet.Name, equippedSet.Rarity));
        }

        return usedItems;
    }

    private List<AdjustableSoldierEquipmentSlot> CreateSlots()
    {
        var slotsList = new List<AdjustableSoldierEquipmentSlot>();
        // Builds one slot per declared enum value, in declaration order.
        var allSlots = (EquipmentItemClass[])Enum.GetValues(typeof(EquipmentItemClass));

        foreach (EquipmentItemClass equipmentItemClass in allSlots)
        {
            var slot = new AdjustableSoldierEquipmentSlot(equipmentItemClass);
            slotsList.Add(slot);
        }

        return slotsList;
    }

    private SoldierStatsImpact GetEqipmentSoldierStatsBonus()
    {
        return this.GetEquippedItems().Sum(item => item.SoldierStatsBonus);
    }

    private SoldierStatsImpact GetEquipmentSetsSoldierStatsBonus()
    {
        return this.GetEquippedSets().Sum(item => this.EquipmentConfiguration.GetSoldierStatsImpact(item.Name, item.Level, item.Rarity));
    }

    private AttackStatsImpact GetEqipmentAttackStatsBonus()
    {
        return this.GetEquippedItems().Sum(item => item.AttackStatsBonus);
    }

    private AttackStatsImpact GetEquipmentSetsAttackStatsBonus()
    {
        return this.GetEquippedSets().Sum(item => this.EquipmentConfiguration.GetAttackStatsImpact(item.Name, item.Level, item.Rarity));
    }

    private void UpdateSoldierStatsBonus()
    {
        // The total is the sum of the per-item bonuses plus the bonuses of the equipped sets;
        // attack bonuses follow the same pattern below.
        this.statsBonus = SoldierStatsImpact.Add(GetEqipmentSoldierStatsBonus(), GetEquipmentSetsSoldierStatsBonus());
    }

    private void UpdateAttackStatsBonus()
    {
        this.attackStatsBonus = AttackStatsImpact.Add(GetEqipmentAttackStatsBonus(), GetEquipmentSetsAttackStatsBonus());
    }

    private void OnStatsBonusChanged()
    {
        // The handler is copied to a local so the null check and the call use the same delegate.
        var handler = this.StatsBonusChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
