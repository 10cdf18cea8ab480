/*
 * Lists the three marks a graph search gives vertices.
 */
using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// A graph node color/mark.
    /// </summary>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    [System.Serializable]
    public enum GraphColor
    {
        /// <summary>
        /// White is 0, so it is the default colour.
        /// </summary>
        White = 0,
        Gray = 1,
        Black = 2
    }
}
