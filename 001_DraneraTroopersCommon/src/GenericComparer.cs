using System;
using System.Collections.Generic;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// The generic comparer which uses the specified comparison function.
    /// </summary>
    /// <typeparam name="T">The type of items to compare.</typeparam>
    public sealed class GenericComparer<T> : IComparer<T>
    {
        private readonly Func<T, T, int> comparerFunc;

        /// <summary>
        /// Initializes a new instance of the <see cref="GenericComparer{T}"/> class.
        /// </summary>
        /// <param name="comparerFunc">The comparison function.</param>
        public GenericComparer(Func<T, T, int> comparerFunc)
        {
            AssertUtils.NotNull(comparerFunc, "comparerFunc");

            this.comparerFunc = comparerFunc;
        }
        
        /// <summary>
        /// Nulls are handled here, so comparerFunc only ever gets two non-null values. A null sorts
        /// before any non-null value, and two nulls compare equal.
        /// </summary>
        public int Compare(T x, T y)
        {
            if (x != null)
            {
                if (y != null)
                {
                    return comparerFunc(x, y);
                }

                return 1;
            }
            else if (y != null)
            {
                return -1;
            }
            else
            {
                return 0;
            }
        }
    }
}
