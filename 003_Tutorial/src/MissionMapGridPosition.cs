/// <summary>
/// A cell of the mission map's grid: X along the map's width, Y along its depth. Two positions
/// with the same coordinates are equal.
/// </summary>
public sealed class MissionMapGridPosition
{
    public MissionMapGridPosition(int x, int y)
    {
        X = x;
        Y = y;
    }

    public int X { get; private set; }

    public int Y { get; private set; }

    public override bool Equals(object obj)
    {
        var other = obj as MissionMapGridPosition;
        return other != null && other.X == X && other.Y == Y;
    }

    public override int GetHashCode()
    {
        return (X * 397) ^ Y;
    }

    public override string ToString()
    {
        return string.Format("[{0}, {1}]", X, Y);
    }
}
