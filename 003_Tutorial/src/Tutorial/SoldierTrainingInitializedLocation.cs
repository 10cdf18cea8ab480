/*
 * Tutorial location that is current when some soldier in the army has an active training and the
 * price collector can cover that training's price.
 */
using Dranera.Troopers.Common;

namespace Tutorial
{
    public sealed class SoldierTrainingInitializedLocation : TutorialLocation
    {
        private readonly IArmy army;
        private readonly IPriceCollector priceCollector;

        public SoldierTrainingInitializedLocation(IArmy army, IPriceCollector priceCollector)
        {
            this.army = army;
            this.priceCollector = priceCollector;
        }

        protected override bool IsCurrent()
        {
            var activeSoldierTraining = GetActiveSoldierTraining();

            if (activeSoldierTraining != null)
            {
                var requiredInstantFinish = activeSoldierTraining.GetTrainPrice();
                return priceCollector.CanCoverPrice(requiredInstantFinish);
            }

            return false;
        }

        private PlayerSoldierTraining GetActiveSoldierTraining()
        {
            // Returns the first soldier whose training is active, in GetSoldiers order. With none
            // active the result is null and IsCurrent yields false.
            foreach (var soldier in this.army.GetSoldiers())
            {
                if (soldier.Progress.Training.IsActive)
                {
                    return soldier.Progress.Training;
                }
            }

            return null;
        }
    }
}
