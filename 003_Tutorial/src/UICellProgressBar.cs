using UnityEngine;

/// <summary>
/// Class that represents the specified behavior of culturally
/// accepted model view of cell progress.
/// </summary>
public class UICellProgressBar : UIWidgetContainer
{
    /// <summary>
    /// Foreground widget which represents the pilot path.
    /// </summary>
    [SerializeField]
    private UISprite foregroundSprite;

    /// <summary>
    /// Middleground widget which represents the current level path.
    /// </summary>
    [SerializeField]
    private UISprite backgroundSprite;

    /// <summary>
    /// Bottomground widget which mean inactive item cells.
    /// </summary>
    [SerializeField]
    private UISprite bottomgroundSprite;

    /// <summary>
    /// Offset in pixels between cells.
    /// </summary>
    [SerializeField]
    private float offset = 42;

    public float CellsOffset
    {
        get
        {
            return offset;
        }
    }

    /// <summary>
    /// Progress bar supports only three states: highlighted, max and total.
    /// Total depends on item level and count. Highlighted cells are cells 
    /// from the first to highlighted. Active max items count
    /// depends on pilot level. Active cells are that cells from the first to max.
    /// </summary>
    /// <param name="highlighted">How much cells will be highlighted.</param>
    /// <param name="max">How much totaly active.</param>
    /// <param name="total">Count of cells in total.</param>
    public void Set(int highlighted, int max, int total)
    {
        // Values are clamped so that highlighted ≤ max ≤ total; for example 7, 5, 4 becomes 4, 4,
        // 4.
        max = Mathf.Min(max, total);
        highlighted = Mathf.Min(highlighted, max);
        // Width is offset times cell count; the offset is truncated to int first, so 42.5 counts
        // as 42. The foreground height is taken from the background sprite.
        backgroundSprite.SetDimensions((int)offset * max, (int)backgroundSprite.localSize.y);
        foregroundSprite.SetDimensions((int)offset * highlighted, (int)backgroundSprite.localSize.y);
        bottomgroundSprite.SetDimensions((int)offset * total, (int)bottomgroundSprite.localSize.y);
    }

    public void Set(int highlighted, int max)
    {
        // This overload clamps only highlighted to max and leaves the bottom sprite unchanged.
        highlighted = Mathf.Min(highlighted, max);
        backgroundSprite.SetDimensions((int)offset * max, (int)backgroundSprite.localSize.y);
        foregroundSprite.SetDimensions((int)offset * highlighted, (int)backgroundSprite.localSize.y);
    }
}
