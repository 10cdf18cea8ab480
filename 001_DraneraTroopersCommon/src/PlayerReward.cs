/*
 * Accumulates a player's cash, gold, experience, glory points and item stacks, with stacks merged
 * by item identity. Add folds in a whole reward by summing the four counters and passing each of
 * the other reward's stacks through AddInventoryItem, so the same merge rule applies either way.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public class PlayerReward
    {
        /// <summary>
        /// Holds at most one stack per item identity, because entries are only added by
        /// AddInventoryItem after it finds no identical identity.
        /// </summary>
        private IList<InventoryItemIdentityStack> inventoryItems;

        public PlayerReward()
            : this(0, 0, 0, 0) 
        {
        }

        public PlayerReward(int cash, int gold)
            : this(cash, gold, 0, 0)
        {
        }

        public PlayerReward(int cash, int gold, int experience)
            : this(cash, gold, experience, 0)
        {
        }

        public PlayerReward(int cash, int gold, int experience, int gloryPoints)
        {
            Cash = cash;
            Gold = gold;
            Experience = experience;
            GloryPoints = gloryPoints;
            inventoryItems = new List<InventoryItemIdentityStack>();
        }

        public int Cash { get; private set; }

        public int Gold { get; private set; }

        public int Experience { get; private set; }

        public int GloryPoints { get; private set; }

        public IEnumerable<InventoryItemIdentityStack> InventoryItems
        {
            get { return inventoryItems; }
            private set { inventoryItems = (IList<InventoryItemIdentityStack>)value; }
        }

        public void AddInventoryItem(InventoryItemIdentityStack itemStack)
        {
            AssertUtils.NotNull(itemStack, "itemStack");

            // Matches with IsIdentical on the identity rather than by reference, so a stack from
            // another reward with the same identity is merged instead of listed twice.
            var existingInventoryItem = InventoryItems.FirstOrDefault(item => item.ItemIdentity.IsIdentical(itemStack.ItemIdentity));
            if (existingInventoryItem != null)
            {
                existingInventoryItem.Add(itemStack);
                return;
            }

            // Stores a newly built stack with the same identity and count rather than the argument
            // itself, so later merges into this reward change its own stack, never the caller's
            // object.
            inventoryItems.Add(new InventoryItemIdentityStack(itemStack.ItemIdentity, itemStack.ItemsCount));
        }

        public void Add(PlayerReward reward)
        {
            AssertUtils.NotNull(reward, "reward");

            Cash += reward.Cash;
            Gold += reward.Gold;
            Experience += reward.Experience;
            GloryPoints += reward.GloryPoints;

            foreach (var item in reward.InventoryItems)
            {
                AddInventoryItem(item);
            }
        }
    }
}
