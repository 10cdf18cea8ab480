using QuickGraph;

namespace Dranera.Troopers.Common.MissionMap
{
    /// <summary>
    /// A graph vertex that carries an id. Vertices are compared by reference.
    /// </summary>
    public sealed class IdentifiableVertex<T> : IIdentifiable<T>
    {
        public IdentifiableVertex(T id)
        {
            Id = id;
        }

        public T Id { get; private set; }
    }
}
