/*
 * Lays out the two reward rows of the PvE info popup. Both grids are repositioned, the background
 * is sized to the wider row, each underline is sized to its row, and the scroll views are
 * recentred one frame later.
 */
using System.Collections;
using UnityEngine;

public sealed class PopupPveInfoLayout : UILayout
{
	private const float MIN_BACKGROUND_WIDTH = 1018.0f;
	private const float MAX_BACKGROUND_WIDTH = 2400.0f;

	[SerializeField] private UIWidget completionRewardUnderline;
	[SerializeField] private UIWidget explorationRewardUnderline;
	[SerializeField] private UIWidget popupBackouround;

	[SerializeField] private UISingleLineGridsColumn completionRewardGrid;
	[SerializeField] private UISingleLineGridsColumn explorationRewardGrid;

	[SerializeField] private UIScrollView completionScrollView;
	[SerializeField] private UIScrollView explorationScrollView;

	[SerializeField] private float popupEdgeContentsOffset = 20f;
	[SerializeField] private float underlineEdgeContentsOffset = -24f;

	public override void Reposition()
	{
		completionRewardGrid.Reposition();
		explorationRewardGrid.Reposition();
		// The background is resized before the underlines because each underline's width is capped
		// by the background's new width.
		UpdatePopupBackground();
		UpdateCompletionRewardUnderline();
		UpdateExplorationRewardUnderline();
		OnRepositioned();
	}

	/// <summary>
	/// onRepositioned is invoked unconditionally, so it must not be null.
	/// </summary>
	public override void Reposition(System.Action onRepositioned)
	{
		Reposition();
		onRepositioned();
	}

	private void UpdateCompletionRewardUnderline()
	{
		// With the default offset of -24, a 600-wide grid gives a 552-wide underline, clamped
		// between 0 and the background width plus 48.
		var width = completionRewardGrid.Width + 2 * underlineEdgeContentsOffset;
		width = Mathf.Clamp(width, 0f, popupBackouround.width - 2 * underlineEdgeContentsOffset);
		completionRewardUnderline.SetDimensions((int)width, completionRewardUnderline.height);
	}

	private void UpdateExplorationRewardUnderline()
	{
		var width = explorationRewardGrid.Width + 2 * underlineEdgeContentsOffset;
		width = Mathf.Clamp(width, 0f, popupBackouround.width - 2 * underlineEdgeContentsOffset);
		explorationRewardUnderline.SetDimensions((int)width, explorationRewardUnderline.height);
	}

	private void UpdatePopupBackground()
	{
		var width = GetPopupBackgroundWidth();
		// The width is the wider grid plus 20 on each side, clamped to 1018..2400; grids of 600
		// and 900 give 940, which is raised to 1018.
		width = Mathf.Clamp(width, MIN_BACKGROUND_WIDTH, MAX_BACKGROUND_WIDTH);
		popupBackouround.SetDimensions((int)width, popupBackouround.height);
		StartCoroutine(UpdateScrollView());
	}

	private IEnumerator UpdateScrollView()
	{
		// Waiting one frame lets the new background size take effect before the scroll views reset
		// and centre.
		yield return null;
		completionScrollView.ResetPosition();
		completionScrollView.SetCentered();
		explorationScrollView.ResetPosition();
		explorationScrollView.SetCentered();
	}

	private float GetPopupBackgroundWidth()
	{
		return Mathf.Max(explorationRewardGrid.Width, completionRewardGrid.Width) + 2 * popupEdgeContentsOffset;
	}
}
