/// <summary>
/// One tile of the mission map at its grid position; the pivot is the tile's place under the map's
/// tiles parent.
/// </summary>
public sealed class MissionMapCell
{
    public MissionMapCell(MissionMapTile tile, int x, int y)
    {
        AssertUtils.NotNull(tile, "tile");

        Tile = tile;
        Position = new MissionMapGridPosition(x, y);
    }

    public MissionMapTile Tile { get; private set; }

    public MissionMapGridPosition Position { get; private set; }

    public PivotInfo LocalPivot
    {
        get { return new PivotInfo(Tile.transform, true); }
    }
}
