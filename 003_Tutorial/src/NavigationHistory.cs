/*
 * Keeps the path of visited anchors as a linked list whose last entry is the current anchor and
 * whose one-before-last is the anchor that Back returns to. The list is never empty: it starts
 * with one anchor, and EraseLast refuses to remove the last remaining one.
 */
using System.Collections.Generic;

public sealed class NavigationHistory
{
    private readonly LinkedList<MilitaryBaseCameraAnchorId> anchorsHistory;

    public NavigationHistory(MilitaryBaseCameraAnchorId current)
    {
        this.anchorsHistory = new LinkedList<MilitaryBaseCameraAnchorId>();
        anchorsHistory.AddFirst(current);
    }

    public MilitaryBaseCameraAnchorId CurrentAnchor
    {
        get { return anchorsHistory.Last.Value; }
    }

    public MilitaryBaseCameraAnchorId PreviousAnchor
    {
        get
        {
            // With one entry there is no previous anchor, so the current one is returned.
            if (anchorsHistory.Count > 1 && anchorsHistory.Last.Previous != null) {
                return anchorsHistory.Last.Previous.Value;
            } else {
                return CurrentAnchor;
            }
        }
    }

    public void RecordLast(MilitaryBaseCameraAnchorId next)
    {
        // Revisiting an anchor already in the list cuts the history back to just before it.
        // Example: with A, B, C, D and next B, the loop removes D, C and B, then B is appended,
        // giving A, B.
        TrimLoops(next);
        anchorsHistory.AddLast(next);
    }

    public void EraseLast()
    {
        if (anchorsHistory.Count > 1) {
            anchorsHistory.RemoveLast();
        }
    }

    private void TrimLoops(MilitaryBaseCameraAnchorId anchor)
    {
        // Contains ensures the loop meets the anchor before the list runs empty.
        if (anchorsHistory.Contains(anchor)) {
            MilitaryBaseCameraAnchorId removed;
            do {
                removed = anchorsHistory.Last.Value;
                anchorsHistory.RemoveLast();
            } while (removed != anchor);
        }
    }

    public sealed class CachedAnchor
    {
        public MilitaryBaseCameraAnchorId AnchorId { get; private set; }
        public PivotInfo Pivot { get; private set; }

        public CachedAnchor(MilitaryBaseCameraAnchorId anchorId, PivotInfo pivot)
        {
            AnchorId = anchorId;
            Pivot = pivot;
        }
    }
}
