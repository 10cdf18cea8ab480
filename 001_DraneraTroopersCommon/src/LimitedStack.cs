/*
 * Keeps a bounded last-in-first-out sequence in an internal list whose last element is the top.
 * Push appends at the end, and once Count has reached Limit it first removes the item at index 0,
 * so the oldest item is dropped and the newest Limit items remain. Peek, Pop and Clear work
 * directly on that list, and Items hands out the list itself rather than a copy. The private
 * constructor and the private Items setter give a path that builds an instance with no arguments
 * and then replaces its contents through SetItems.
 */
using System.Collections.Generic;
using System.Linq;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents a fixed size last-in-first-out (LIFO) collection of instances of the same specified type.
    /// </summary>
    /// <typeparam name="T">The type of the items to push.</typeparam>
    public class LimitedStack<T>
    {
        public LimitedStack(int limit)
            : this(limit, new T[] { })
        {
        }

        /// <summary>
        /// Starts as an empty list so an instance made by the private constructor still has a list;
        /// the public constructors replace it.
        /// </summary>
        private IList<T> internalList = new List<T>();

        public LimitedStack(int limit, IEnumerable<T> items)
        {
            AssertUtils.NotNull(items, "items");
            // The initial items must fit under the limit, so a limit of 3 with 4 items is
            // rejected, and so is any negative limit.
            AssertUtils.IsValidArg(limit >= items.Count(), "limit");

            this.Limit = limit;
            this.internalList = new List<T>(items);
        }

        private LimitedStack()
        {
        }

        public IEnumerable<T> Items
        {
            get
            {
                return this.internalList;
            }

            private set
            {
                SetItems(value);
            }
        }

        public int Limit { get; private set; }

        public int Count
        {
            get
            {
                return this.internalList.Count;
            }
        }

        /// <summary>
        /// Returns the most recently pushed item without removing it; on an empty stack, Last()
        /// throws InvalidOperationException.
        /// </summary>
        public T Peek()
        {
            return this.internalList.Last();
        }

        public void Pop()
        {
            // Removes the top item; on an empty stack the index is -1 and RemoveAt throws.
            this.internalList.RemoveAt(this.Count - 1);
        }

        public void Push(T item)
        {
            AssertUtils.NotNull(item, "item");

            // Example with Limit 3 holding [a, b, c]: Push(d) removes a, then appends d, leaving
            // [b, c, d].
            if (this.Count == this.Limit)
            {
                this.internalList.RemoveAt(0);
            }

            this.internalList.Add(item);
        }

        public void Clear()
        {
            this.internalList.Clear();
        }

        private void SetItems(IEnumerable<T> newItems)
        {
            // An IList is adopted as is, so later changes to the passed list show up in the stack;
            // any other sequence is copied into the existing list.
            if (newItems is IList<T>)
            {
                this.internalList = (IList<T>)newItems;
            }
            else
            {
                this.internalList.Clear();
                ((List<T>)this.internalList).AddRange(newItems);
            }
        }
    }
}
