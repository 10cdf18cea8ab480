using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// Algorithm services.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IAlgorithmServices
    {
        /// <summary>
        /// Gets the cancel manager.
        /// </summary>
        /// <value>The cancel manager.</value>
        ICancelManager CancelManager { get; }
    }
}
