/*
 * Ad-acquired chest view that opens the workbench screen once acquisition finishes.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class ChestAdProductView : AdProductView
{
    public override bool CanShow(ShopProduct product)
    {
        return product is ChestAdProduct;
    }

    /// <summary>
    /// Replaces the empty AdProductView hook that runs after acquisition.
    /// </summary>
    protected override void OnAcquiringFinished()
    {
        ShowWorkbenchAction action = new ShowWorkbenchAction();
        action.Execute();
    }
}
