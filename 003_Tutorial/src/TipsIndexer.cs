/*
 * Hands out tip indices in a shuffled order that repeats. The constructor fills 0 to tipsCount-1
 * and applies Shuffle once. GetNextTipIndex walks that order cyclically, so 3 tips give positions
 * 0, 1, 2, 0. With no tips it returns 0.
 */
using System.Collections.Generic;

public sealed class TipsIndexer
{
    private readonly List<int> tipsIndices = new List<int>();

    private int lastTipIndex;

    public TipsIndexer(int tipsCount)
    {
        for (int i = 0; i < tipsCount; i++)
        {
            tipsIndices.Add(i);
        }
        tipsIndices.Shuffle();
    }

    public int GetNextTipIndex()
    {
        if (tipsIndices.Count > 0)
        {
            int tipIndex = tipsIndices[lastTipIndex++];
            lastTipIndex %= tipsIndices.Count;

            return tipIndex;
        }

        return 0;
    }
}
