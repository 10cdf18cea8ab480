using QuickGraph;

namespace Dranera.Troopers.Common.MissionMap
{
    /// <summary>
    /// A graph edge that carries an id and keeps its ends in the order they were given.
    /// </summary>
    public sealed class IdentifiableEdge<TId, TVertex> : IEdge<TVertex>, IIdentifiable<TId>
    {
        public IdentifiableEdge(TId id, TVertex source, TVertex target)
        {
            Id = id;
            Source = source;
            Target = target;
        }

        public TId Id { get; private set; }

        public TVertex Source { get; private set; }

        public TVertex Target { get; private set; }
    }
}
