/*
 * Wait step that completes when any soldier whose training was active at start finishes training.
 * OnStart scans the army once, caching each active PlayerSoldierTraining and subscribing to its
 * SoldierTrained event. OnFinish unsubscribes from every cached training and drops the cache.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using JetBrains.Annotations;

namespace Tutorial
{
    public sealed class WaitTrainSoldierAction : WaitUserAction
    {
        private readonly IArmy army;

        private List<PlayerSoldierTraining> activeTrainings;

        public WaitTrainSoldierAction([NotNull] ITutorialActionPointer actionPointer, [NotNull] TutorialLocation requiredLocation, IArmy army)
            : base(actionPointer, requiredLocation)
        {
            this.army = army;
        }

        protected override void OnStart()
        {
            this.CacheActiveTrainings();
        }

        protected override void OnFinish()
        {
            this.ClearTrainingsCache();
        }

        private void CacheActiveTrainings()
        {
            var soldiers = this.army.GetSoldiers();
            this.activeTrainings = new List<PlayerSoldierTraining>(soldiers.Count);

            foreach (var soldier in soldiers)
            {
                var training = soldier.Progress.Training;

                // Only trainings active at start are watched, and a training that starts later
                // does not complete this step. With none active, the step just waits without
                // interrupting.
                if (training.IsActive)
                {
                    this.activeTrainings.Add(training);
                    training.SoldierTrained += this.Training_SoldierTrained;
                }
            }
        }

        private void ClearTrainingsCache()
        {
            // Null means nothing was cached yet or the cache was already cleared.
            if (this.activeTrainings != null)
            {
                foreach (var training in this.activeTrainings)
                {
                    training.SoldierTrained -= Training_SoldierTrained;
                }

                this.activeTrainings = null;
            }
        }

        private void Training_SoldierTrained(SoldierTrainedEventArgs e)
        {
            this.Complete();
        }
    }
}
