using System;
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// A computation.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IComputation
    {
        /// <summary>
        /// A sycnchronization object
        /// </summary>
        object SyncRoot { get; }

        /// <summary>
        /// Computation state.
        /// </summary>
        ComputationState State { get; }

        /// <summary>
        /// Compute.
        /// </summary>
        void Compute();

        /// <summary>
        /// Aborts the current computation.
        /// </summary>
        void Abort();

        /// <summary>
        /// Event fired when the state changed.
        /// </summary>
        event EventHandler StateChanged;

        /// <summary>
        /// Event fired when the algorithm has started
        /// </summary>
        event EventHandler Started;

        /// <summary>
        /// Event fired when the algorithm is finished.
        /// </summary>
        event EventHandler Finished;

        /// <summary>
        /// Event fired when the algorihtm is aborted.
        /// </summary>
        event EventHandler Aborted;
    }
}
