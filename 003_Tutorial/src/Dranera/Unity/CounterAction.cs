using System;

namespace Dranera.Unity
{
    /// <summary>
    /// Represents the action which executes only after certain amount of calls.
    /// </summary>
    public sealed class CounterAction : ExecutingAction
    {
        private int executionTimes;

        /// <summary>
        /// The next action runs once OnExecute has been called count times. A count of 0 or 1 fires
        /// on the first call.
        /// </summary>
        public CounterAction(int count)
        {
            this.executionTimes = 0;
            this.Count = count;
        }

        public int Count { get; private set; }

        protected override void OnExecute()
        {
            this.executionTimes++;
            // Uses >= rather than ==, so every call after the count is reached invokes next again.
            if (this.executionTimes >= this.Count)
            {
                InvokeNext();
            }
        }

        protected override void OnBreak()
        {
        }
    }
}
