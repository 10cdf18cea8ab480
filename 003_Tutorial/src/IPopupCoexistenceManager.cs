/// <summary>
/// How a popup sits among others: its depth, whether it hides on losing focus, its top panel rule,
/// and HidePopup.
/// </summary>
public interface IPopupCoexistenceManager {
	int PopupDepth { get; }
	bool IsHiddenOnLosingFocus { get; }
	PopupTopPanelCoexistence TopPanelCoexistence { get; }

	void HidePopup();
}
