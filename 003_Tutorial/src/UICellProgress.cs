/*
 * Builds a row of cell sprites from the assigned atlas. Setting MaxValue or Value stores the
 * number, destroys all existing children and creates max new cells spaced offset apart. The first
 * Value cells use the active sprite and the rest use the inactive one. Unless
 * isActiveReplaceInactiveCells is set, each active sprite is parented under an inactive background
 * sprite one depth below it.
 */
using System;
using UnityEngine;

/// <summary>
/// Class that represents cell progress.
/// </summary>
public class UICellProgress : UIWidgetContainer
{
    [SerializeField]
    private UIAtlas atlas;
    [SerializeField]
    private bool isActiveReplaceInactiveCells = false;
    [SerializeField]
    private float offset = 45;
    [SerializeField]
    private string inactiveCellSpriteName = string.Empty;
    [SerializeField]
    private string activeCellSpriteName = string.Empty;
    [SerializeField]
    private Vector2 filledCellOffset = Vector2.zero;

    private int maxValue = 5;
    private int highlightedCount = 1;

    public float CellsOffset
    {
        get
        {
            return offset;
        }
    }

    public int MaxValue
    {
        get
        {
            return maxValue;
        }

        set
        {
            maxValue = value;
            Set(highlightedCount, maxValue);
        }
    }

    public int Value
    {
        get
        {
            return highlightedCount;
        }

        set
        {
            highlightedCount = value;
            Set(highlightedCount, maxValue);
        }
    }

    /// <summary>
    /// Throws if atlas is unassigned. Cells sit at x = offset * i: with offset 45, highlighted 2
    /// and max 4, it creates active cells at 0 and 45 and inactive cells at 90 and 135.
    /// </summary>
    private void Set(int highlighted, int max)
    {
        if (atlas == null)
        {
            throw new MissingReferenceException("Atlas must be assigned to setup cell progress properly.");
        }

        highlightedCount = highlighted;
        maxValue = max;
        // Clears every existing cell. The loop ends only because each call removes child 0 from
        // this transform.
        while (transform.childCount > 0)
        {
            NGUITools.Destroy(transform.GetChild(0).gameObject);
        }

        for (var i = 0; i < max; i++)
        {
            bool active = i < highlighted;
            string spriteName = active ? activeCellSpriteName : inactiveCellSpriteName;
            string nameGo = active ? "Foreground" : "Background";

            var cellSprite = CreateSprite(spriteName, nameGo);
            var offsetVctr = active ?
                new Vector3(filledCellOffset.x, filledCellOffset.y) : Vector3.zero;
            // Active cells are also shifted by filledCellOffset, while their background copy stays
            // at the plain slot position.
            cellSprite.transform.localPosition = new Vector3(offset * i, 0, 0) + offsetVctr;
            cellSprite.depth = NGUITools.CalculateNextDepth(transform.parent.gameObject);

            if (!isActiveReplaceInactiveCells && active)
            {
                var inactiveSprite = CreateSprite(inactiveCellSpriteName, "Background");
                inactiveSprite.transform.localPosition = new Vector3(offset * i, 0, 0);
                cellSprite.depth = NGUITools.CalculateNextDepth(cellSprite.transform.parent.gameObject);
                inactiveSprite.depth = cellSprite.depth - 1;
                cellSprite.transform.parent = inactiveSprite.transform;
            }
        }
    }

    private UISprite CreateSprite(string spriteName, string goName)
    {
        // int.MaxValue is only the initial depth; Set overrides each sprite's depth after
        // creation.
        const int depth = int.MaxValue;
        UISprite sprite = NGUITools.AddSprite(gameObject, atlas, spriteName, depth);
        sprite.name = goName;
        sprite.type = UISprite.Type.Simple;
        sprite.MakePixelPerfect();
        return sprite;
    }
}
