using System.Collections.Generic;

namespace Tutorial
{
    /// <summary>
    /// Holds when any inner condition holds; with no inner conditions it does not hold.
    /// </summary>
    public sealed class OrCondition : TutorialCondition
    {
        private readonly List<TutorialCondition> conditions;

        public OrCondition(IEnumerable<TutorialCondition> conditions)
        {
            AssertUtils.NotNull(conditions, "conditions");

            this.conditions = new List<TutorialCondition>(conditions);
        }

        public override bool Check()
        {
            foreach (TutorialCondition condition in conditions)
            {
                if (condition.Check())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
