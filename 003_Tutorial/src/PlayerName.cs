/*
 * Holds the player's display name and rename count, and sends name validation and name change
 * requests to the server. Validate reports the server's resulting name through Validated. A
 * successful change charges gold at the price of the next rename. It then stores the returned name
 * with the count raised by one and raises Changed.
 */
using System;
using Dranera.Unity.Common.Core;

public sealed class PlayerName
{
    private readonly IPlayerComponent playerComponent;
    private PlayerResources resources;
    private int renamesCount;

    public PlayerName(PlayerResources resources, IPlayerComponent playerComponent, string name, int renamesCount)
    {
        this.resources = resources;
        this.playerComponent = playerComponent;
        this.renamesCount = renamesCount;
        this.Value = name;
    }

    public event Action<string> Validated;

    public event Action Changed;

    public string Value { get; private set; }

    public int NameChangePriceGold
    {
        get
        {
            // The price of the next rename: with 2 renames done, the price for rename 3 is looked
            // up.
            return this.GetConfiguration().GetRenamePriceGold(this.renamesCount + 1);
        }
    }

    public void Update(string name, int renamesCount)
    {
        this.renamesCount = renamesCount;
        this.Value = name;
        this.OnChanged();
    }

    public void Validate(string name)
    {
        var operation = this.playerComponent.ValidateName(name);
        operation.Succeeded += this.NameValidation_Succeeded;
        operation.Send();
    }

    public void Change(string name)
    {
        var operation = this.playerComponent.ChangeName(name);
        operation.Succeeded += this.NameChange_Succeeded;
        operation.Send();
    }

    private PlayerConfiguration GetConfiguration()
    {
        var configProvider = new GameConfigProvider();
        return configProvider.PlayerConfiguration;
    }

    private void NameValidation_Succeeded(string resultName)
    {
        this.OnValidated(resultName);
    }

    private void NameChange_Succeeded(string resultName)
    {
        // Gold is subtracted before Update raises the count, so the charge is the price that was
        // shown before the change.
        this.resources.SubtractGold(this.NameChangePriceGold);
        this.Update(resultName, renamesCount + 1);
    }

    private void OnValidated(string e)
    {
        var handler = this.Validated;
        if (handler != null) handler(e);
    }

    private void OnChanged()
    {
        var handler = this.Changed;
        if (handler != null) handler();
    }
}
