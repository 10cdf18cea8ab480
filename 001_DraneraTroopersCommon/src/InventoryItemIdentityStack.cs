using Dranera.Troopers.Common.Utils;
using System;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents an inventory item identity stack.
    /// </summary>
    public sealed class InventoryItemIdentityStack
    {
        /// <summary>
        /// Initializes a new instance of <see cref="InventoryItemIdentityStack" /> class.
        /// </summary>
        /// <param name="itemIdentity">The item identity.</param>
        /// <param name="itemsCount">The items count.</param>
        public InventoryItemIdentityStack(IInventoryItemIdentity itemIdentity, int itemsCount)
        {
            // A null identity is rejected because Add calls IsIdentical on it. The count is not
            // checked, so zero or negative counts are accepted.
            AssertUtils.NotNull(itemIdentity, "itemIdentity");

            ItemIdentity = itemIdentity;
            ItemsCount = itemsCount;
        }

        /// <summary>
        /// Initializes a new instance of <see cref="InventoryItemIdentityStack"/> class.
        /// </summary>
        private InventoryItemIdentityStack()
        {
        }

        /// <summary>
        /// Gets the item identity.
        /// </summary>
        public IInventoryItemIdentity ItemIdentity { get; private set; }

        /// <summary>
        /// Gets the items count.
        /// </summary>
        public int ItemsCount { get; private set; }

        /// <summary>
        /// Adds the specified item stack to this instance.
        /// </summary>
        /// <param name="itemStack">The item stack to add.</param>
        public void Add(InventoryItemIdentityStack itemStack)
        {
            AssertUtils.NotNull(itemStack, "itemStack");

            // This stack keeps its own identity and only the counts merge. A mismatched identity
            // throws and leaves the count unchanged.
            if (ItemIdentity.IsIdentical(itemStack.ItemIdentity))
            {
                // The added stack keeps its own count, so the same items are now counted in both
                // stacks.
                ItemsCount += itemStack.ItemsCount;
            }
            else
            {
                throw new InvalidOperationException("Only stack with identical item can be added.");
            }
        }
    }
}
