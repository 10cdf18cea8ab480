using System.Collections.Generic;
using Dranera.Troopers.Common.Utils;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents the comparer which returns result opposite to the source comparer.
    /// </summary>
    /// <typeparam name="T">The type of objects to compare.</typeparam>
    public sealed class ReverseComparer<T> : IComparer<T>
    {
        private readonly IComparer<T> comparer;

        /// <summary>
        /// Initializes a new instance of the <see cref="ReverseComparer{T}"/> class.
        /// </summary>
        /// <param name="comparer">The comparer function.</param>
        public ReverseComparer(IComparer<T> comparer)
        {
            AssertUtils.NotNull(comparer, "comparer");

            this.comparer = comparer;
        }

        public int Compare(T x, T y)
        {
            // Swapping the arguments, instead of negating the result, keeps this correct even when
            // the source comparer returns int.MinValue.
            return comparer.Compare(y, x);
        }
    }
}
