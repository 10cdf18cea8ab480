/*
 * Wraps another UITransition with a layout step. An animated show shifts the root 3000 units along
 * local x, activates it, asks the layout to reposition, then once that completes waits two frames,
 * starts the inner show, puts the root back at local x 0 and raises RepositionFinished. A hide
 * goes straight to the inner transition. Inner Shown and Hidden events clear the progress flag and
 * are passed on as this object's own events.
 */
using System;
using Dranera.Unity;
using UnityEngine;


public sealed class UIViewTransitionWithLayout : UITransition
{
    #region Fields

    /// <summary>
    /// Added to the root's local x so the view is laid out off screen.
    /// </summary>
    private const float DISMISSED_VIEW_OFFSET_X = 3000;
    private const int AWAIT_MOVE_ON_SCREEN_FRAMES_COUNT = 2;

#pragma warning disable 649
    [Tooltip("Root game object of the UI.")]
    [SerializeField]
    private Transform uiRoot;

    [Tooltip("Object responsible for layout of the UI.")]
    [SerializeField]
    private UILayout layout;

    [Tooltip("Object responsible the animated show/hide of the UI part.")]
    [SerializeField]
    private UITransition uiTransition;
#pragma warning restore 649

    /// <summary>
    /// Set by an animated Show or Hide. Cleared by instant calls or by the inner transition's Shown
    /// and Hidden events.
    /// </summary>
    private bool isInTransition;

    #endregion


    #region Event Handling

    /// <summary>
    /// Raised only at the end of an animated show, after the root is back on screen. An instant
    /// show repositions without raising it.
    /// </summary>
    public event Action RepositionFinished;

    #endregion


    #region Properties

    public override bool IsInProgress
    {
        get { return isInTransition; }
    }

    public override bool IsVisible
    {
        get { return uiTransition.IsVisible; }
    }

    public override float AnimDuration
    {
        get { return uiTransition.AnimDuration; }
        set { uiTransition.AnimDuration = value; }
    }

    #endregion


    #region Unity lifecycle

    private void Awake()
    {
        // Subscribing in Awake means inner events raised before this Awake are not passed on.
        uiTransition.Shown += UITransition_Shown;
        uiTransition.Hidden += UITransition_Hidden;
    }

    #endregion


    #region UITransition implementation

    public override void Show(bool isInstant = false)
    {
        if (isInstant)
        {
            ShowImmediately();
            OnShown();            
        }
        else
        {
            ShowAnimated();
        }
    }

    public override void Hide(bool isInstant = false)
    {
        if (isInstant)
        {
            HideImmediately();
            OnHidden();            
        }
        else
        {
            HideAnimated();
        }
    }

    [ContextMenu("Show")]
    protected override void ShowImmediately()
    {
        isInTransition = false;

        // The instant path repositions with no callback and neither shifts nor activates the root.
        layout.Reposition();
        uiTransition.Show(true);
    }

    [ContextMenu("Hide")]
    protected override void HideImmediately()
    {
        isInTransition = false;

        uiTransition.Hide(true);
    }

    #endregion
    

    #region Logic

    [ContextMenu("ShowAnimated")]
    private void ShowAnimated()
    {
        isInTransition = true;

        StartViewLayoutReposition(OnViewLayoutRepositioned);
    }

    [ContextMenu("HideAnimated")]
    private void HideAnimated()
    {
        isInTransition = true;

        uiTransition.Hide(false);
    }

    private void StartViewLayoutReposition(Action onRepositioned)
    {
        // The root is shifted before it is activated, so it is already off screen while the layout
        // repositions it.
        MoveViewOutOfScreen();
        uiRoot.gameObject.SetActive(true);
        layout.Reposition(onRepositioned);
    }

    private void OnViewLayoutRepositioned()
    {
        // ExecuteSequence receives, in this order, a two-frame wait, the inner show and the move
        // back on screen.
        var actions = new ExecutingAction[]
        {
            new WaitFramesAction(AWAIT_MOVE_ON_SCREEN_FRAMES_COUNT),
            new FunctionalityAction(StartShowTransition),
            new FunctionalityAction(FinishViewLayoutReposition)
        };
        ExecutingAction.ExecuteSequence(actions);
    }

    private void StartShowTransition()
    {
        // The inner show is skipped if the flag was cleared during the wait, for example by an
        // instant Show or Hide or an inner Shown or Hidden event.
        if (IsInProgress)
        {
            uiTransition.Show(false);
        }
    }

    private void FinishViewLayoutReposition()
    {
        // The root returns on screen and the event fires even when the inner show was skipped.
        MoveViewOnScreen();
        OnRepositionFinished();
    }

    private void MoveViewOutOfScreen()
    {
        // AddX is passed the offset, not a target position.
        uiRoot.localPosition = uiRoot.localPosition.AddX(DISMISSED_VIEW_OFFSET_X);
    }

    private void MoveViewOnScreen()
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so
        // nothing moves if this object was destroyed during the wait.
        if (this == null)
        {
            return;
        }

        // x is set to 0 rather than to its value before the shift, so the root always ends at
        // local x 0.
        uiRoot.localPosition = new Vector3(0, uiRoot.localPosition.y, uiRoot.localPosition.z);
    }

    #endregion


    #region Event Handling

    private void UITransition_Shown()
    {
        // The inner transition has finished, so this object is no longer in progress and passes
        // the Shown event on to its own listeners.
        isInTransition = false;
        OnShown();
    }

    private void UITransition_Hidden()
    {
        isInTransition = false;
        OnHidden();
    }

    private void OnRepositionFinished()
    {
        // With no subscribers nothing is raised.
        if (RepositionFinished != null)
        {
            RepositionFinished();
        }
    }

    #endregion
}
