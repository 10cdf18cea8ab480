/*
 * Splits a PlayerReward into a stash part, holding every inventory item that is not a consumable,
 * and a remaining part holding cash, gold, experience and the consumables. The static methods
 * return one side of that split, while AddReward keeps the stash part in the accumulated Reward
 * and returns the rest to the caller.
 */
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    public sealed class Stash
    {
        /// <summary>
        /// Positions of the two parts in the array built by SplitReward.
        /// </summary>
        private const int StashItemIndex = 0;
        private const int NotStashItemIndex = 1;

        public Stash()
        {
            Reward = new PlayerReward();
        }

        public PlayerReward Reward { get; private set; }

        public static PlayerReward GetStashReward(PlayerReward reward)
        {
            AssertUtils.NotNull(reward, "reward");

            return SplitReward(reward)[StashItemIndex];
        }

        public static PlayerReward GetNotStashReward(PlayerReward reward)
        {
            AssertUtils.NotNull(reward, "reward");

            return SplitReward(reward)[NotStashItemIndex];
        }

        public PlayerReward AddReward(PlayerReward reward)
        {
            AssertUtils.NotNull(reward, "reward");

            // The reward is split once; only the stash part is accumulated here and the remainder
            // goes back to the caller.
            var splitted = SplitReward(reward);
            Reward.Add(splitted[StashItemIndex]);

            return splitted[NotStashItemIndex];
        }

        private static PlayerReward[] SplitReward(PlayerReward reward)
        {
            var resultRewards = new PlayerReward[2];
            var stashReward = new PlayerReward();
            // Cash, gold and experience always go to the non-stash part; the stash part starts
            // empty.
            var onlyValuableReward = new PlayerReward(reward.Cash, reward.Gold, reward.Experience);

            foreach (var inventoryItem in reward.InventoryItems)
            {
                // Example: a reward with 100 cash, one consumable and one medal puts the medal in
                // the stash and returns 100 cash with the consumable.
                if (inventoryItem.ItemIdentity is ConsumableItemIdentity)
                {
                    onlyValuableReward.AddInventoryItem(inventoryItem);
                }
                else
                {
                    stashReward.AddInventoryItem(inventoryItem);
                }
            }

            resultRewards[StashItemIndex] = stashReward;
            resultRewards[NotStashItemIndex] = onlyValuableReward;

            return resultRewards;
        }
    }
}
