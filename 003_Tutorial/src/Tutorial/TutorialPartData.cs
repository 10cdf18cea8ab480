using System.Collections.Generic;

namespace Tutorial
{
    /// <summary>
    /// The data of one tutorial part, as read from the configuration.
    /// </summary>
    public sealed class TutorialPartData : ITutorialPartData
    {
        public TutorialPartData()
        {
            Steps = new List<ITutorialStepData>();
        }

        public string Id { get; set; }

        public bool CanSkip { get; set; }

        public int Priority { get; set; }

        public ITutorialConditionData StartCondition { get; set; }

        public ITutorialConditionData SkipCondition { get; set; }

        public IList<ITutorialStepData> Steps { get; set; }
    }
}
