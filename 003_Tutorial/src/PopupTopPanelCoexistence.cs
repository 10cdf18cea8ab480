/// <summary>
/// Popup rules for the top panel; RequireTopPanelFadedIfVisible is 0, the default.
/// </summary>
public enum PopupTopPanelCoexistence {
	RequireTopPanelFadedIfVisible = default(int),
	RequireTopPanelHidden,
	RequireTopPanelOnTop
}
