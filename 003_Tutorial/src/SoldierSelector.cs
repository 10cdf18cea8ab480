/*
 * Relays clicks on any alive soldier of a grid, including soldiers added later, as one
 * SoldierSelected event. Initialize subscribes and Clear unsubscribes; Clear needs Initialize to
 * have set the grid first.
 */
using System;
using Dranera.Troopers.Common.Simulation;

public sealed class SoldierSelector : Singleton<SoldierSelector>
{
    private Grid grid;

    public event Action<SoldierIdentity> SoldierSelected;

    public void Initialize(Grid grid)
    {
        // Calling Initialize again without Clear subscribes the handlers a second time, so each
        // click would be reported twice.
        this.grid = grid;
        var aliveSoldiers = grid.GetAliveSoldiers();
        foreach (var soldierView in aliveSoldiers)
        {
            soldierView.Clicked += Soldier_Clicked;
        }

        grid.SoldierAdded += Grid_SoldierAdded;
    }

    public void Clear()
    {
        var aliveSoldiers = grid.GetAliveSoldiers();
        foreach (var soldierView in aliveSoldiers)
        {
            soldierView.Clicked -= Soldier_Clicked;
        }

        grid.SoldierAdded -= Grid_SoldierAdded;
    }

    private void AddSoldier(SoldierIdentity identity)
    {
        var soldierView = grid.GetAliveSoldier(identity);
        // A soldier added to the grid who is not alive is not hooked.
        if (soldierView != null)
        {
            soldierView.Clicked += Soldier_Clicked;
        }
    }

    private void Grid_SoldierAdded(SoldierIdentity identity)
    {
        AddSoldier(identity);
    }

    private void Soldier_Clicked(SoldierIdentity identity)
    {
        OnSoldierSelected(identity);
    }

    private void OnSoldierSelected(SoldierIdentity identity)
    {
        var handler = SoldierSelected;
        if (handler != null)
        {
            handler(identity);
        }
    }
}
