/*
 * Describes one tutorial part: its name, whether it can be skipped, its priority, whether it is
 * active, start and skip conditions, and its steps.
 */
using System.Collections.Generic;

namespace Dranera.Troopers.Common.Configuration.Data
{
    public class TutorialPartConfig
    {
        /// <summary>
        /// Parts are active by default. Both conditions start as empty nodes rather than null.
        /// </summary>
        public TutorialPartConfig()
        {
            IsActive = true;

            StartCondition = new TutorialActionCondition();
            SkipCondition = new TutorialActionCondition();
            StepsConfig = new List<TutorialStepConfig>();
        }

        public string Name { get; set; }

        public bool CanSkip { get; set; }

        public int Priority { get; set; }

        public bool IsActive { get; set; }

        public TutorialActionCondition StartCondition { get; set; }

        public TutorialActionCondition SkipCondition { get; set; }

        public IList<TutorialStepConfig> StepsConfig { get; private set; }
    }
}
