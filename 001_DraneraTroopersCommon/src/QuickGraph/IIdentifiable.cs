using System.Diagnostics.CodeAnalysis;

namespace QuickGraph
{
    /// <summary>
    /// An identifiable object.
    /// </summary>
    /// <typeparam name="T">Type of the identifier.</typeparam>
    [SuppressMessage("StyleCop.CSharp.DocumentationRules", "SA1600:Elements must be documented", Justification = "Reviewed")]
    public interface IIdentifiable<T>
    {
        /// <summary>
        /// Identifier of the object, typed by T.
        /// </summary>
        T Id { get; }
    }
}
