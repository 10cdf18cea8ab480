/*
 * A preparation mode that can be switched on and off and selects one soldier at a time; Deactivate
 * takes a flag for a full deactivation.
 */
using Dranera.Troopers.Common.Simulation;

public interface IBattlePreparationMode
{
    void Activate();

    void Deactivate(bool isFullDeactivate);

    void SelectSoldier(SoldierIdentity identity);

    void DeselectSoldier();
}
