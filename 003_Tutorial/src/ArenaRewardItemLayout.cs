/*
 * Resizes a reward item's background and main widget to fit its reward grid. The width is the grid
 * width plus padding on both sides, but never less than minBackWidth. Heights stay as the
 * background's current height, and the main widget's collider is updated to the new size.
 */
using System;
using UnityEngine;

public class ArenaRewardItemLayout : UILayout
{
    [SerializeField]
    UIDoubleFillingDirectionsGrid rewardGrid;

    [SerializeField]
    UIWidget background;

    [SerializeField]
    UIWidget mainWidget;

    [SerializeField]
    float minBackWidth = 1018f;

    [SerializeField]
    float edgeContentsOffset = 10f;

    public override void Reposition()
    {
        rewardGrid.Reposition();
        UpdateSizes();
        OnRepositioned();
    }

    /// <summary>
    /// This overload does not call OnRepositioned itself. It passes the callback to the grid and
    /// resizes right after the grid call returns.
    /// </summary>
    public override void Reposition(Action onRepositioned)
    {
        rewardGrid.Reposition(onRepositioned);
        UpdateSizes();
    }

    private void UpdateSizes()
    {
        float backWidth = GetPopupBackgroundWidth();
        background.SetDimensions((int) backWidth, background.height);

        mainWidget.SetDimensions((int) backWidth, background.height);
        NGUITools.UpdateWidgetCollider(mainWidget.cachedGameObject);
    }

    /// <summary>
    /// A 1100 grid gives 1100 + 2*10 = 1120, which is used. A 900 grid gives 920, so the 1018
    /// minimum is used instead.
    /// </summary>
    private float GetPopupBackgroundWidth()
    {
        float gridWidth = rewardGrid.Width;
        float contentWidth = gridWidth + (2 * edgeContentsOffset);

        return contentWidth < minBackWidth ? minBackWidth : contentWidth;
    }
}
