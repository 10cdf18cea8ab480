/*
 * Is current when the battle preparation modes manager exists and an attacker soldier is selected.
 * Only the Attacker camp can ever match; any other camp gives false.
 */
namespace Tutorial
{
    public sealed class SoldierSelectedLocation : TutorialLocation
    {
        private Dranera.Troopers.Common.Simulation.Camp camp;

        private BattlePreparationModesManager BattlePreparationModesManager => Singleton<BattlePreparationModesManager>.Instance;

        public SoldierSelectedLocation(Dranera.Troopers.Common.Simulation.Camp camp)
        {
            this.camp = camp;
        }

        protected override bool IsCurrent()
        {
            // A null manager returns false before its selection flag is read.
            if (this.BattlePreparationModesManager == null)
            {
                return false;
            }

            return this.camp == Dranera.Troopers.Common.Simulation.Camp.Attacker && this.BattlePreparationModesManager.IsAttackerSoldierSelected;
        }
    }
}
