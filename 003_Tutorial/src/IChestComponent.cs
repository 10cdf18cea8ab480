/*
 * Opens one chest by name and tier, or all chests at once, as async operations.
 */
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Common;

public interface IChestComponent
{
    IAsyncOperation<OpenChestOperationEventArgs> OpenChest(ChestName chestName, ChestTier chestTier);

    IAsyncOperation<OpenChestOperationEventArgs> OpenAllChests();
}
