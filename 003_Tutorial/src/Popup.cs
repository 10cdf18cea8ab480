using Dranera.Utils.Unity.Editor;
using System;
using UnityEngine;

/// <summary>
/// Use this component for every pop-up. Main pop-up object MUST have this component on it.
/// </summary>
public abstract class Popup : UIWidgetContainer
{
    [SerializeField][Tooltip("Object responsible for animated show/hide of the popup.")]
    private PopupShowHideTransition uiAnimation;
    [SerializeField][Tooltip("Main UI root of the pop-up.")]
    private UIPanel rootPanel;
    [SerializeField][Tooltip("Label which show the caption of the popup.")][OptionalProperty]
    private UILabel captionLabel;
    [SerializeField][Tooltip("Button closing the popup.")][OptionalProperty]
    private UIEventButton closeButton;
    [SerializeField][Tooltip("Object containing settings of coexistence of pop-up with UI.")]
    private PopupUICoexistenceSettings uiCoexistenceSettings;
    [Separator(false)][SerializeField][Tooltip("Script responsible for animated redraw of the pop-up without closing it.")][OptionalProperty]
    private UIRedraw popupRedraw;

    private Action onBeforeClose;
    private Action onAfterClose;
    private PopupCoexistenceManager popupCoexistenceManager;

    public event Action<Popup> Closed;

    /// <summary>
    /// Gets a value indicating whether this instance is active.
    /// </summary>
    public bool IsActive { get; private set; }

    /// <summary>
    /// Gets the co-existence manager of the popup, managing its order and co-exisiting with UI elements in scene.
    /// </summary>
    /// <value>
    /// The co-existence manager.
    /// </value>
    public IPopupCoexistenceManager CoexistenceManager { get { return popupCoexistenceManager; } }

    /// <summary>
    /// Gets the contents depth. That is the top depth, value which all UI in pop-up has in its panels.
    /// </summary>
    /// <value>
    /// The contents depth.
    /// </value>
    public int ContentsDepth { get { return popupCoexistenceManager.PopupDepth; } }

    /// <summary>
    /// Subscribes to the transition's events here, so the transition reference must be assigned in
    /// the inspector before Awake runs; the close button is optional and is skipped when unset.
    /// </summary>
    protected virtual void Awake()
    {
        if (closeButton != null)
        {
            closeButton.Click += CloseButton_Click;
        }

        uiAnimation.Shown += UIAnimation_Shown;
        uiAnimation.Hidden += UIAnimation_Hidden;
    }

    /// <summary>
    /// Must be called before Show, Hide or ContentsDepth; until then the coexistence manager is
    /// null and those calls throw.
    /// </summary>
    public void Initialize(PopupsCoexistenceManager popupsCoexistenceManager)
    {
        popupCoexistenceManager = new PopupCoexistenceManager(popupsCoexistenceManager, this, rootPanel, uiCoexistenceSettings);
    }

    /// <summary>
    /// Show this popup dialog.
    /// </summary>
    public void Show()
    {
        // Showing an already active pop-up does not replay the animation; it only moves the pop-up
        // above the others.
        if (!IsActive)
        {
            // A show request made while the show/hide animation is still running is dropped rather
            // than queued.
            if (CanShow())
            {
                StartShow();
            }
        }
        else
        {
            ShowPopupOnTop();
        }
    }

    /// <summary>
    /// Hide this popup dialog.
    /// </summary>
    public void Hide()
    {
        if (IsActive)
        {
            StartHide();
        }
    }

    /// <summary>
    /// Setups caption for this popup.
    /// </summary>
    /// <param name="caption">The caption.</param>
    protected void SetCaption(string caption)
    {
        // Throws if the pop-up has no caption label assigned, since that field is optional.
        captionLabel.text = caption;
    }

    /// <summary>
    /// Setups the caption with custom color.
    /// </summary>
    /// <param name="caption">The caption.</param>
    /// <param name="color">To custom color.</param>
    protected void SetCaption(string caption, Color color)
    {
        captionLabel.text = caption;
        captionLabel.color = color;
    }

    /// <summary>
    /// Sets the close button enabled.
    /// </summary>
    /// <param name="isEnabled">if set to <c>true</c> [is enabled].</param>
    protected void SetCloseButtonEnabled(bool isEnabled)
    {
        // Silently does nothing for pop-ups without a close button.
        if (closeButton)
        {
            closeButton.gameObject.SetActive(isEnabled);
        }
    }

    /// <summary>
    /// Redraws the contents of the pop-up, applying animated transition between old and new contents.
    /// </summary>
    protected void Redraw()
    {
        if (popupRedraw)
        {
            popupRedraw.Redraw();
        }
    }

    /// <summary>
    /// Hooks for subclasses: start hooks run right after the animation begins, finish hooks run
    /// from the transition's Shown and Hidden events.
    /// </summary>
    protected virtual void OnStartShow() { }
    protected virtual void OnFinishShow() { }
    protected virtual void OnStartHide() { }
    protected virtual void OnFinishHide() { }

    /// <summary>
    /// Sets callback, called once when pop-up is closed, but before OnAfterClose callback.
    /// </summary>
    /// <param name="onBeforeClose">Callback.</param>
    protected void SetOnBeforeCloseCallback(Action onBeforeClose)
    {
        this.onBeforeClose = onBeforeClose;
    }

    /// <summary>
    /// Sets the callback, called once when pop-up is closed after OnBeforeClose callback.
    /// </summary>
    /// <param name="onAfterClose">Callback.</param>
    protected void SetOnAfterCloseCallback(Action onAfterClose)
    {
        this.onAfterClose = onAfterClose;
    }

    /// <summary>
    /// Guards only against starting while animating; the active flag is checked by the caller.
    /// </summary>
    private bool CanShow()
    {
        return !uiAnimation.IsAnimating;
    }

    private void StartShow()
    {
        // Blur and hidden UI layers are applied before the animation starts so the background is
        // already covered on the first frame.
        EnableBackgroundBlur();
        DisableUiDepthLayers();
        // An in-progress contents redraw is completed first so the show or hide animation does not
        // overlap it.
        FinishRedraw();
        ShowAnimated();

        // Depth is assigned after the animation starts; the coexistence manager shifts every panel
        // of the pop-up by the depth it receives.
        popupCoexistenceManager.UpdateForShowingPopup();
    }

    private void ShowPopupOnTop()
    {
        popupCoexistenceManager.BringInForward();
    }

    /// <summary>
    /// Undoes StartShow step for step; blur and camera layers are restored as soon as hiding
    /// starts, not when the animation ends.
    /// </summary>
    private void StartHide()
    {
        DisableBackgroundBlur();
        EnableUiDepthLayers();
        FinishRedraw();
        HideAnimated();

        popupCoexistenceManager.UpdateForHidingPopup();
    }

    private void EnableBackgroundBlur()
    {
        if (uiCoexistenceSettings.IsBackgroundBlurred)
        {
            Singleton<BlurredBackground>.Instance.Show();
        }
    }

    private void DisableBackgroundBlur()
    {
        if (uiCoexistenceSettings.IsBackgroundBlurred)
        {
            Singleton<BlurredBackground>.Instance.Hide();
        }
    }

    /// <summary>
    /// Uses the same depth list as DisableUiDepthLayers, so each camera disabled on show is
    /// re-enabled on hide.
    /// </summary>
    private void EnableUiDepthLayers()
    {
        foreach (int depth in uiCoexistenceSettings.DisableUiDepthLayers)
        {
            UICamerasQueue.EnableCamera(depth);
        }
    }

    private void DisableUiDepthLayers()
    {
        foreach (int depth in uiCoexistenceSettings.DisableUiDepthLayers)
        {
            UICamerasQueue.DisableCamera(depth);
        }
    }

    private void ShowAnimated()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.PopupInTone);

        // IsActive flips at the start of the animation, so a pop-up counts as active during its
        // show animation and inactive during its hide animation.
        IsActive = true;
        uiAnimation.Show();

        OnStartShow();
    }

    private void HideAnimated()
    {
        IsActive = false;
        uiAnimation.Hide();

        OnStartHide();
    }

    private void FinishRedraw()
    {
        if (popupRedraw && popupRedraw.IsRedrawing)
        {
            popupRedraw.Finish();
        }
    }

    /// <summary>
    /// The field is cleared before invoking, so the callback runs at most once even if it sets a
    /// new callback or reopens the pop-up.
    /// </summary>
    private void InvokeOnBeforeCloseCallback()
    {
        var onBeforeCloseAction = onBeforeClose;
        if (onBeforeCloseAction != null)
        {
            onBeforeClose = null;
            onBeforeCloseAction();
        }
    }

    private void InvokeOnAfterCloseCallback()
    {
        var onAfterCloseAction = onAfterClose;
        if (onAfterCloseAction != null)
        {
            onAfterClose = null;
            onAfterCloseAction();
        }
    }

    /// <summary>
    /// Order is fixed: before-close callback, then the Closed event, then the after-close callback.
    /// </summary>
    private void Close()
    {
        InvokeOnBeforeCloseCallback();
        OnClosed();
        InvokeOnAfterCloseCallback();
    }

    private void CloseButton_Click()
    {
        Hide();
    }

    private void UIAnimation_Shown()
    {
        OnFinishShow();
    }

    /// <summary>
    /// Close happens only after the hide animation ends, not when Hide is called.
    /// </summary>
    private void UIAnimation_Hidden()
    {
        OnFinishHide();
        Close();
    }

    private void OnClosed()
    {
        var handler = Closed;
        if (handler != null)
        {
            handler(this);
        }
    }
}
