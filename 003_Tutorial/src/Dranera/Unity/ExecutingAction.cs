/*
 * Chains actions into linked lists: each action holds one next link, and its OnExecute decides
 * when to call InvokeNext, so control passes down the chain as each step completes, either
 * synchronously or later from a coroutine or event. The static factories build sequences by
 * appending each list element to the one before it. Concurrent sets start every member at once and
 * join them through a shared counter. Break marks an action broken, lets the subclass clean up,
 * then breaks the rest of the chain; a broken action throws on Execute.
 */
using System;
using System.Collections.Generic;

namespace Dranera.Unity
{
    public abstract class ExecutingAction
    {
        private ExecutingAction next;

        protected ExecutingAction()
        {
        }

        /// <summary>
        /// Returns a fresh no-op action on every read, so appending to one empty chain never
        /// affects another.
        /// </summary>
        public static ExecutingAction Empty
        {
            get
            {
                return new FunctionalityAction(() => { });
            }
        }

        public bool IsBroken { get; private set; }

        #region Factory methods

        public static ExecutingAction CreateSequence(params ExecutingAction[] actions)
        {
            var action = CreateActionsChain(actions);
            return action;
        }

        public static ExecutingAction CreateSequence(IList<ExecutingAction> actions)
        {
            var action = CreateActionsChain(actions);
            return action;
        }

        /// <summary>
        /// Builds the chain and starts it at once; passing the returned head to Break stops the
        /// running step and everything after it.
        /// </summary>
        public static ExecutingAction ExecuteSequence(IList<ExecutingAction> actions)
        {
            var action = CreateActionsChain(actions);
            action.Execute();

            return action;
        }

        public static ExecutingAction ExecuteSequence(params ExecutingAction[] actions)
        {
            var action = CreateActionsChain(actions);
            action.Execute();

            return action;
        }

        public static ExecutingAction CreateConcurrentSet(IList<ExecutingAction> actions)
        {
            var action = new ParallelMultyAction(actions);
            return action;
        }

        #endregion

        public virtual void Execute()
        {
            if (IsBroken)
            {
                throw new InvalidOperationException("Cannot start execution of action becaus it has been broken.");
            }
            this.OnExecute();
        }

        /// <summary>
        /// The IsBroken guard makes repeated calls harmless; the next link is cleared after being
        /// broken so nothing can execute it from here later.
        /// </summary>
        public void Break()
        {
            if (!IsBroken)
            {
                this.IsBroken = true;

                this.OnBreak();
                if (this.next != null)
                {
                    this.next.Break();
                    this.next = null;
                }
            }
        }

        /// <summary>
        /// Walks to the tail, so appending to an action that already has a successor adds after the
        /// last link instead of replacing it.
        /// </summary>
        public void Append(ExecutingAction next)
        {
            AssertUtils.NotNull(next, "next");
            if (this.next == null)
            {
                this.next = next;
            }
            else
            {
                this.next.Append(next);
            }
        }

        protected abstract void OnExecute();

        protected abstract void OnBreak();

        protected void InvokeNext()
        {
            if (this.next != null)
            {
                this.next.Execute();
            }
        }

        /// <summary>
        /// Mutates the given actions: for [a, b, c] it calls a.Append(b) then b.Append(c) and
        /// returns a.
        /// </summary>
        static ExecutingAction CreateActionsChain(IList<ExecutingAction> actions)
        {
            if (actions == null || actions.Count == 0)
            {
                return Empty;
            }

            ExecutingAction head = actions[0];
            for (int i = 0; i < actions.Count - 1; i++)
            {
                ExecutingAction nextAction = actions[i + 1];
                actions[i].Append(nextAction);
            }

            return head; 
        }

        class ParallelMultyAction : ExecutingAction
        {
            private readonly IList<ExecutingAction> actions;

            public ParallelMultyAction(IList<ExecutingAction> actions)
            {
                AssertUtils.NotNull(actions, "actions");

                this.actions = actions;

                // The one counter is appended after every member, so it runs once per member
                // completion; with 3 members this action continues on the third.
                var counterAction = new CounterAction(actions.Count);
                counterAction.Append(new FunctionalityAction(InvokeNext));

                foreach (ExecutingAction action in actions)
                {
                    action.Append(counterAction);
                }
            }

            protected override void OnExecute()
            {
                if (actions.Count > 0)
                {
                    foreach (ExecutingAction action in actions)
                    {
                        action.Execute();
                    }
                }
                else
                {
                    this.InvokeNext();
                }
            }

            protected override void OnBreak()
            {
                foreach (ExecutingAction action in actions)
                {
                    action.Break();
                }
            }
        }
    }
}
