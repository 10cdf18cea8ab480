/*
 * Checks the inner conditions in the order given and stops at the first one that fails, so the
 * conditions after it are not evaluated on that call.
 */
using System.Collections.Generic;

namespace Tutorial
{
    /// <summary>
    /// Holds when every inner condition holds; with no inner conditions it holds.
    /// </summary>
    public sealed class AndCondition : TutorialCondition
    {
        private readonly List<TutorialCondition> conditions;

        public AndCondition(IEnumerable<TutorialCondition> conditions)
        {
            AssertUtils.NotNull(conditions, "conditions");

            // The sequence is copied into a list once, so later changes to the caller's collection
            // do not change this condition.
            this.conditions = new List<TutorialCondition>(conditions);
        }

        public override bool Check()
        {
            foreach (TutorialCondition condition in conditions)
            {
                if (!condition.Check())
                {
                    return false;
                }
            }

            return true;
        }
    }
}
