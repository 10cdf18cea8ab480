/*
 * Turns one part's data into a TutorialPart using three injected factories: the messages and
 * wait-user-actions factories make each step, and the conditions factory makes the start and skip
 * conditions. GetTutorialPart builds every step first, then both conditions, and hands them to the
 * part along with the original data.
 */
using System.Collections.Generic;

namespace Tutorial
{
    /// <summary>
    /// Builds a tutorial part from its data: a step for each step data (its message and the user
    /// action it waits for) and the part's start and skip conditions.
    /// </summary>
    public sealed class TutorialPartsFactory
    {
        private readonly ITutorialMessagesFactory messagesFactory;
        private readonly IWaitUserActionsFactory waitUserActionsFactory;
        private readonly ITutorialConditionsFactory conditionsFactory;

        public TutorialPartsFactory(
            ITutorialMessagesFactory messagesFactory,
            IWaitUserActionsFactory waitUserActionsFactory,
            ITutorialConditionsFactory conditionsFactory)
        {
            AssertUtils.NotNull(messagesFactory, "messagesFactory");
            AssertUtils.NotNull(waitUserActionsFactory, "waitUserActionsFactory");
            AssertUtils.NotNull(conditionsFactory, "conditionsFactory");

            this.messagesFactory = messagesFactory;
            this.waitUserActionsFactory = waitUserActionsFactory;
            this.conditionsFactory = conditionsFactory;
        }

        public TutorialPart GetTutorialPart(ITutorialPartData data)
        {
            AssertUtils.NotNull(data, "data");

            // The list is sized to the step count and filled in data order, so the part's steps
            // keep the configured order; data with no steps gives a part with an empty list.
            var steps = new List<TutorialStep>(data.Steps.Count);
            foreach (ITutorialStepData stepData in data.Steps)
            {
                steps.Add(CreateStep(stepData));
            }

            // Both conditions go through the same factory, which picks the condition type from
            // each condition's data.
            TutorialCondition startCondition = conditionsFactory.CreateCondition(data.StartCondition);
            TutorialCondition skipCondition = conditionsFactory.CreateCondition(data.SkipCondition);

            return new TutorialPart(steps, data, startCondition, skipCondition);
        }

        /// <summary>
        /// A step pairs the message built from its message data with the wait-user-action built
        /// from its action data; each comes from its own factory.
        /// </summary>
        private TutorialStep CreateStep(ITutorialStepData data)
        {
            TutorialMessage message = messagesFactory.CreateMessage(data.Message);
            WaitUserAction waitUserAction = waitUserActionsFactory.CreateWaitUserAction(data.WaitUserAction);

            return new TutorialStep(message, waitUserAction);
        }
    }
}
