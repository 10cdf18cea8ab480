using Dranera.Troopers.Common;

namespace Tutorial
{
    /// <summary>
    /// The consumable that heals a battle soldier, which the tutorial's healing steps point at and
    /// wait for.
    /// </summary>
    public static class HealingsInventoryAction
    {
        public const ConsumableItemName HealingItemName = ConsumableItemName.Heal;
    }
}
