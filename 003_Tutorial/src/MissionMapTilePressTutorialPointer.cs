/*
 * Highlights one grid cell of the map found by a tag while the pointer is shown, and removes that
 * highlight when it is hidden. The map is looked up again on every call, so a map registered after
 * construction is still reached.
 */
using Tutorial;

/// <summary>
/// Pointer that keeps selected tile of a mission world map highlighted.
/// </summary>
public sealed class MissionMapTilePressTutorialPointer : ITutorialActionPointer
{
    private readonly GameObjectTagName mapTag;
    private readonly int x;
    private readonly int y;

    public MissionMapTilePressTutorialPointer(GameObjectTagName mapTag, int x, int y)
    {
        this.mapTag = mapTag;
        this.x = x;
        this.y = y;
    }

    public void Show()
    {
        // When no map is registered under the tag, a warning is logged and nothing is highlighted.
        ExplorableMissionMap explorableMissionMap = GameObjectTag.GetTaggedComponent<ExplorableMissionMap>(this.mapTag);
        if (explorableMissionMap)
        {
            explorableMissionMap.TurnOnTileHighlight(new MissionMapGridPosition(this.x, this.y));
        }
    }

    public void Hide()
    {
        ExplorableMissionMap explorableMissionMap = GameObjectTag.GetTaggedComponent<ExplorableMissionMap>(this.mapTag);
        if (explorableMissionMap)
        {
            explorableMissionMap.TurnOffTileHighlight(new MissionMapGridPosition(this.x, this.y));
        }
    }
}
