/*
 * Opens chests from the player's chest inventory through a server request. OpenChest and
 * OpenAllChests send the request and remove the chests locally right away. A success callback
 * wraps the returned reward with the player into an ApplicableReward and raises ChestOpened or
 * AllChestsOpened. While a request is pending, a successful login is taken as a failure: the login
 * handler unsubscribes itself and raises ChestOpenFailed. ContentsChanged forwards subscriptions
 * directly to the inventory's update event.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using Dranera.Unity.Common.Core;
using Dranera.Troopers.Unity;
using Dranera.Unity.Common.Threading;

public sealed class Workbench
{
    private readonly IInventoryAccess<Chest> chestsInventory;
    private readonly IChestComponent chestComponent;
    private readonly AuthorizationController authorizationController;
    private readonly Player player;

    public Workbench(IInventoryAccess<Chest> chestsInventory, IChestComponent chestComponent, AuthorizationController authorizationController, Player player)
    {
        this.chestsInventory = chestsInventory;
        this.chestComponent = chestComponent;
        this.authorizationController = authorizationController;
        this.player = player;
    }

    public event Action<ChestOpenedEventArgs> ChestOpened;

    public event Action<ChestOpenedEventArgs> AllChestsOpened;

    public event Action ChestOpenFailed;

    /// <summary>
    /// Adds and removes handlers on chestsInventory.InventoryUpdated itself, so this class never
    /// raises it.
    /// </summary>
    public event Action ContentsChanged
    {
        add
        {
            this.chestsInventory.InventoryUpdated += value;
        }
        
        remove
        {
            this.chestsInventory.InventoryUpdated -= value;
        }
    }

    public IEnumerable<InventoryItemStack<Chest>> GetWorkbenchItems()
    {
        return this.chestsInventory.GetItemStacks();
    }

    public void OpenChest(Chest chest)
    {
        IAsyncOperation<OpenChestOperationEventArgs> operation = this.chestComponent.OpenChest(chest.Name, chest.Tier);
        operation.Succeeded += this.OpenChest_Succeeded;
        // Subscribed per request; whichever of success or login comes first removes it.
        authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;

        operation.Send();
        // Taken from the inventory as soon as the request is sent, without waiting for its result.
        this.chestsInventory.TakeItem(chest);
    }

    public void OpenAllChests()
    {
        var operation = this.chestComponent.OpenAllChests();
        operation.Succeeded += this.OpenAllChests_Succeeded;
        authorizationController.LoginSucceeded += this.AuthorizationController_LoginSucceeded;

        operation.Send();
        var chests = this.GetWorkbenchItems();

        foreach (InventoryItemStack<Chest> stack in chests)
        {
            // Takes one chest per unit in the stack: a stack with Count 3 calls TakeItem three
            // times.
            for (int i = 0; i < stack.Count; i++)
            {
                this.chestsInventory.TakeItem(stack.Item);
            }
        }       
    }

    private ApplicableReward CreateApplicableReward(PlayerReward reward)
    {
        // Pairs the server reward with the player this workbench was built for.
        return new ApplicableReward(reward, this.player);
    }

    private void OpenChest_Succeeded(OpenChestOperationEventArgs e)
    {
        // The login handler is removed first, so a later login no longer reports this opened
        // request as failed.
        this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        ChestOpenedEventArgs args = new ChestOpenedEventArgs(this.CreateApplicableReward(e.Reward));
        this.OnChestOpened(args);

        LogIncomeResources(e.Reward);
    }

    private void OpenAllChests_Succeeded(OpenChestOperationEventArgs e)
    {
        this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        ChestOpenedEventArgs args = new ChestOpenedEventArgs(this.CreateApplicableReward(e.Reward));
        this.OnAllChestsOpened(args);

        LogIncomeResources(e.Reward);
    }

    private void LogIncomeResources(PlayerReward reward)
    {
    }

    /// <summary>
    /// Shared by both open methods, so either kind of request ends up here and raises the same
    /// ChestOpenFailed.
    /// </summary>
    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        this.authorizationController.LoginSucceeded -= this.AuthorizationController_LoginSucceeded;
        this.OnChestOpenFailed();
    }

    private void OnChestOpened(ChestOpenedEventArgs contents)
    {
        Action<ChestOpenedEventArgs> handler = this.ChestOpened;
        if (handler != null)
        {
            handler(contents);
        }
    }

    private void OnAllChestsOpened(ChestOpenedEventArgs contents)
    {
        Action<ChestOpenedEventArgs> handler = this.AllChestsOpened;
        if (handler != null)
        {
            handler(contents);
        }
    }

    private void OnChestOpenFailed()
    {
        Action handler = this.ChestOpenFailed;
        if (handler != null)
        {
            handler();
        }
    }
}
