using System;

namespace Dranera.Unity
{
    /// <summary>
    /// Represents the condition which indicates whether the action must be finished or not.
    /// </summary>
    public sealed class ExecutingActionFinishCondition : IExecutingActionFinishCondition
    {
        public ExecutingActionFinishCondition()
        {
        }

        public event Action ConditionSatisfied;

        public bool IsConditionSatisfied { get; private set; }

        /// <summary>
        /// The state stays satisfied for good, so later waiters complete immediately. Each call
        /// raises the event again.
        /// </summary>
        public void GainSatisfaction()
        {
            IsConditionSatisfied = true;
            OnConditionSatisfied();
        }

        void OnConditionSatisfied()
        {
            Action handler = ConditionSatisfied;
            if (handler != null)
            {
                handler();
            }
        }
    }
}
