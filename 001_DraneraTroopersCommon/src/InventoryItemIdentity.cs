namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Provides an identity of the inventory item.
    /// </summary>
    public abstract class InventoryItemIdentity : IInventoryItemIdentity
    {
        /// <summary>
        /// Returns a value indicating whether the inventory item identity is identical to another item identity.
        /// </summary>
        /// <param name="other">The another item identity to compare to.</param>
        /// <returns>Returns a value indicating whether the inventory item identity is identical to another item identity.</returns>
        public virtual bool IsIdentical(IInventoryItemIdentity other)
        {
            // Compares exact runtime types, not assignability. Subclasses never match siblings or
            // a base type. Overrides depend on this before they cast other.
            return other != null && other.GetType() == GetType();
        }
    }
}
