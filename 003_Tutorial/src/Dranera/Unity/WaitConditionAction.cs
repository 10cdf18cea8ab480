/*
 * Holds a chain until a shared finish condition is satisfied: if it already is at execution time
 * the chain continues at once, otherwise the action subscribes to the condition's event and
 * continues when it fires.
 */
namespace Dranera.Unity
{
    /// <summary>
    /// Represents the action which executes only after the certain condition has been satisfied.
    /// </summary>
    public sealed class WaitConditionAction : ExecutingAction
    {
        private readonly IExecutingActionFinishCondition condition;

        public WaitConditionAction(IExecutingActionFinishCondition condition)
        {
            AssertUtils.NotNull(condition, "condition");
            this.condition = condition;
        }

        protected override void OnExecute()
        {
            if (condition.IsConditionSatisfied)
            {
                InvokeNext();
            }
            else
            {
                condition.ConditionSatisfied += Condition_ConditionSatisfied;
            }
        }

        protected override void OnBreak()
        {
            condition.ConditionSatisfied -= Condition_ConditionSatisfied;
        }

        private void Condition_ConditionSatisfied()
        {
            // Unsubscribing before continuing means the condition advances this action only once,
            // even if it signals again.
            condition.ConditionSatisfied -= Condition_ConditionSatisfied;
            InvokeNext();
        }
    }
}
