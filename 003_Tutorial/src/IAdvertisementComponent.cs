/*
 * Grants a chest reward as an async operation that yields plain EventArgs.
 */
using Dranera.Unity.Common.Core;
using System;

public interface IAdvertisementComponent
{
    IAsyncOperation<EventArgs> ApplyChestReward();
}
