/*
 * Wraps a delegate as a chain step that runs the delegate, if any, and then immediately continues
 * to the next link.
 */
using System;

namespace Dranera.Unity
{
    /// <summary>
    /// Represents the functionality wrapper for actions chains.
    /// </summary>
    public sealed class FunctionalityAction : ExecutingAction
    {
        private Action function;

        public FunctionalityAction(Action function)
        {
            this.function = function;
        }

        /// <summary>
        /// Starts a two-step chain right away: wait the given seconds, then run the action;
        /// breaking the returned head stops both.
        /// </summary>
        public static ExecutingAction ExecuteDelayed(Action action, float delay)
        {
            var waitAction = new WaitForSecondsAction(delay);
            var functionalityAction = new FunctionalityAction(action);

            return ExecuteSequence(waitAction, functionalityAction);
        }

        protected override void OnExecute()
        {
            if (this.function != null)
            {
                this.function();
            }
            this.InvokeNext();
        }

        protected override void OnBreak()
        {
            this.function = null;
        }
    }
}
