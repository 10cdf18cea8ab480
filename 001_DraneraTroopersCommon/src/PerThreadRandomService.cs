using System;
using System.Threading;

namespace Dranera.Troopers.Common
{
    /// <summary>
    /// Represents an implementation that is bound to a thread.
    /// </summary>
    public sealed class PerThreadRandomService : IRandomService
    {
        /// <summary>
        /// ThreadStatic gives each thread its own generator. An initializer would run on only one
        /// thread, so Instance fills the field lazily.
        /// </summary>
        [ThreadStatic]
        private static IRandomService randomImpl;

        /// <summary>
        /// The starting seed differs per process, because it comes from a fresh Guid hash.
        /// </summary>
        private static int seedCounter = Guid.NewGuid().GetHashCode();

        /// <inheritdoc />
        public int Seed
        {
            // Reports the calling thread's seed, so the value differs between threads.
            get { return Instance.Seed; }
        }

        /// <inheritdoc />
        public int Range(int minValue, int maxValue)
        {
            return Instance.Range(minValue, maxValue);
        }

        /// <inheritdoc />
        public double Range(double minValue, double maxValue)
        {
            return Instance.Range(minValue, maxValue);
        }

        /// <inheritdoc />
        public bool CheckChance(double chance)
        {
            return Instance.CheckChance(chance);
        }

        /// <inheritdoc />
        public bool CheckChanceInPercents(int chance)
        {
            return Instance.CheckChanceInPercents(chance);
        }

        private static IRandomService Instance
        {
            get
            {
                // No lock is needed: the field is per-thread, and each thread creates its
                // generator on first use.
                if (randomImpl == null)
                {
                    // NOTE: using interlocked increment gives guarantee one seed will never given to different random instances 
                    // http://blogs.msdn.com/b/pfxteam/archive/2009/02/19/9434171.aspx
                    randomImpl = new DefaultRandomService(Interlocked.Increment(ref seedCounter));
                }

                return randomImpl;
            }
        }
    }
}
