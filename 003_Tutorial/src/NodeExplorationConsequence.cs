/// <summary>
/// Bundles an exploration consequence summary with the id of the node to move to next, both fixed
/// at construction.
/// </summary>
public sealed class NodeExplorationConsequence
{
    public NodeExplorationConsequence(NodeExplorationConsequenceSummary consequenceSummary, int nextNode)
    {
        Summary = consequenceSummary;
        NextNode = nextNode;
    }

    public NodeExplorationConsequenceSummary Summary { get; private set; }
    public int NextNode { get; private set; }
}
