/// <summary>
/// Settings popup. It creates a SettingsPresenter over its view in Start, activates the presenter
/// when showing, deactivates it when hiding, and redraws whenever the view reports a change.
/// </summary>
public sealed class PopupSettings : Popup
{
    [UnityEngine.SerializeField]
    private SettingsView view;
    private SettingsPresenter presenter;

    private void Start()
    {
        presenter = new SettingsPresenter(view);

        view.ViewChanged += View_ViewChanged;
    }

    protected override void OnStartShow()
    {
        presenter.Activate();
    }

    protected override void OnStartHide()
    {
        presenter.Deactivate();
    }

    private void View_ViewChanged()
    {
        Redraw();
    }
}
