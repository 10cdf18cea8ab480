/*
 * Soldier preview over a disposition controller: it remembers the current soldier and points the
 * slots camera at that soldier's preview pivot. Switching is always allowed.
 */
using System.Collections.Generic;

public class OpponentArmySoldiersPreview : ISoldiersPreview
{
    private SlotsLineNavigation slotsLineNavigation;
    private readonly ISoldiersDispositionController dispositionController;

    public OpponentArmySoldiersPreview(ISoldiersDispositionController dispositionController, SlotsLineNavigation slotsLineNavigation)
    {
        this.dispositionController = dispositionController;
        this.slotsLineNavigation = slotsLineNavigation;
    }

    public bool CanSwitchCurrentSoldier
    {
        get { return true; }
    }

    public ISoldierPassport CurrentSoldier { get; private set; }

    public IList<ISoldierPassport> SoldiersLine
    {
        get
        {
            return dispositionController.SoldiersLine;
        }
    }

    public void ShowCurrent()
    {
        // The current soldier's disposition supplies the camera pivot to focus on.
        SoldierDispositionInfo info = dispositionController.GetSoldierDisposition(CurrentSoldier);
        slotsLineNavigation.Focus(info.PreviewCamPivot);
    }

    public void HideCurrent()
    {
        // Releases focus with false, whereas the presenter releases with true after a scan.
        slotsLineNavigation.Release(false);
    }

    public void SwitchCurrentSoldier(ISoldierPassport soldierPassport)
    {
        // This condition is always true here, so every switch sets the soldier and refocuses at
        // once.
        if (CanSwitchCurrentSoldier)
        {
            CurrentSoldier = soldierPassport;
            ShowCurrent();
        }
    }
}
