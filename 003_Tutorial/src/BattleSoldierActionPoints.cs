using System;

/// <summary>
/// A battle soldier's action points as the log gives them after each of its actions. The
/// normalized value is what a bar shows: the points, never below zero.
/// </summary>
public sealed class BattleSoldierActionPoints
{
    private int value;

    public BattleSoldierActionPoints(int value)
    {
        this.value = value;
    }

    /// <summary>
    /// Raised with the change of the normalized value.
    /// </summary>
    public event Action<int> NormalizedActionPointsChanged;

    public int Value
    {
        get
        {
            return value;
        }

        set
        {
            int oldNormValue = NormValue;
            this.value = value;
            int delta = NormValue - oldNormValue;

            if (delta != 0)
            {
                var handler = NormalizedActionPointsChanged;
                if (handler != null)
                {
                    handler(delta);
                }
            }
        }
    }

    public int NormValue
    {
        get { return Math.Max(0, value); }
    }
}
