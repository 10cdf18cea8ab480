using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// Algorithm observer. Able to attach and detach an algorithm.
    /// </summary>
    /// <typeparam name="TAlgorithm">Type of the algorithm.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IObserver<TAlgorithm>
    {
        /// <summary>
        /// Attach and Detach take the same algorithm, so each Attach should be matched by a Detach
        /// on that instance.
        /// </summary>
        void Attach(TAlgorithm algorithm);

        void Detach(TAlgorithm algorithm);
    }
}
