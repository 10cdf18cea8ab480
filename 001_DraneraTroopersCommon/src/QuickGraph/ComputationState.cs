/*
 * Lists the lifecycle states that IComputation.State reports for a graph algorithm.
 */
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// The computation state of an algorithm
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1602:Elements must be documented", Justification = "Reviewed")]
    [System.Serializable]
    public enum ComputationState
    {
        /// <summary>
        /// NotRunning is 0, so a state field that was never set reads as NotRunning.
        /// </summary>
        NotRunning = 0,
        Running = 1,
        PendingAbortion = 2,
        Finished = 3,
        Aborted = 4
    }
}
