/*
 * Combines several child UITransition parts into one view transition. Each part's animated Show or
 * Hide starts after its own delay, counted from the call. Update adds up frame time and starts
 * each part once its delay has passed, then stops ticking when every part has started. Shown fires
 * after a show once the part Shown events reach the part count. Hidden fires when every part is
 * neither visible nor in progress. Instant calls pass Show(true) or Hide(true) to every part at
 * once.
 */
using System;
using Dranera.Unity;
using UnityEngine;


public sealed class UIViewTransition : UITransition
{
#pragma warning disable 649
    /// <summary>
    /// Index i of this array pairs with index i of both delay arrays. Awake checks only that the
    /// three lengths match.
    /// </summary>
    [Tooltip("Array of UI parts the whole animated UI consists of.")]
    [SerializeField, HideInInspector]
    private UITransition[] uiParts;

    [SerializeField, HideInInspector, Tooltip("Array of delays of showing UI parts with corresponding indexes.")]
    private float[] uiPartsShowDelays;    

    [Tooltip("Array of delays of hiding UI parts with corresponding indexes.")]
    [SerializeField, HideInInspector]
    private float[] uiPartsHideDelays;
#pragma warning restore 649

    /// <summary>
    /// True while at least one part in the current staged transition has not been started. Update
    /// does nothing while it is false.
    /// </summary>
    private bool isApplyingTransition;
    /// <summary>
    /// Time since the last StartTransition, the sum of Time.deltaTime over the ticking frames.
    /// </summary>
    private float delayPassed;
    
    /// <summary>
    /// Direction of the current or last staged transition. It picks the delay array in Update, and
    /// UiPart_Shown raises Shown only while it is true.
    /// </summary>
    private bool isShowingTransitionApplying = true;
    /// <summary>
    /// One flag per part, recreated on each animated Show or Hide.
    /// </summary>
    private bool[] transitionsStartedState;
    /// <summary>
    /// Reset only in Show and increased by every part Shown event, whether it came from an animated
    /// or an instant part show.
    /// </summary>
    private int showAnimationFinishedCount;

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this transition is currently in progress.
    /// </summary>
    /// <value><c>true</c> if this transition is in progress; otherwise, <c>false</c>.</value>
    public override bool IsInProgress
    {
        get
        {
            // True if any part is animating. With no parts this is false.
            for (var i = 0; i < uiParts.Length; i++)
            {
                var transition = uiParts[i];
                if (transition.IsInProgress)
                {
                    return true;
                }                
            }
            return false;
        }
    }

    /// <summary>
    /// Gets a value indicating whether target is visible on the screen.
    /// </summary>
    /// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
    public override bool IsVisible
    {
        get
        {
            // All parts must be visible. With no parts this is true.
            for (var i = 0; i < uiParts.Length; i++)
            {
                var transition = uiParts[i];
                if (transition.IsVisible == false)
                {
                    return false;
                }                
            }
            return true;
        }
    }

    /// <summary>
    /// Gets the duration of the current transition.
    /// </summary>
    /// <value>The duration of this transition.</value>
    public override float AnimDuration
    {
        get
        {
            // The longest part duration, without the delays. For parts of 0.2 and 0.3 this gives
            // 0.3. With no parts it gives 0.
            var maxDuration = 0.0f;
            for (var i = 0; i < uiParts.Length; i++)
            {
                var transition = uiParts[i];
                var transitionDuration = transition.AnimDuration;    
                if (maxDuration < transitionDuration)
                {
                    maxDuration = transitionDuration;                    
                }
            }
            return maxDuration;
        }

        set
        {
            // The same duration is written to every part, so the per-part delays still shift when
            // each part finishes.
            foreach (var uiPart in uiParts)
            {
                uiPart.AnimDuration = value;
            }            
        }
    }

    /// <summary>
    /// Stricter than IsVisible being false: every part must be invisible and also idle, so Hidden
    /// waits for the slowest part.
    /// </summary>
    private bool IsHidden
    {
        get
        {
            for (var i = 0; i < uiParts.Length; i++)
            {
                var transition = uiParts[i];
                if (transition.IsVisible || transition.IsInProgress)
                {
                    return false;
                }
            }
            return true;
        }
    }

    #endregion


    #region Unity lifecycle

    private void Awake()
    {
        // The lengths are checked before subscribing. A mismatch throws ArgumentException here,
        // and no part handlers are attached.
        AssertInitialization();
        AddEventHanlders();
    }

    private void Update()
    {
        if (isApplyingTransition == false)
        {
            return;
        }

        delayPassed += Time.deltaTime;
        for (var i = 0; i < uiParts.Length; i++)
        {
            // The comparison is strict. With delays {0, 0.1} and 0.05 s frames, part 0 starts on
            // the first frame, and part 1 on the first frame where the sum exceeds 0.1.
            var delay = isShowingTransitionApplying ? uiPartsShowDelays[i] : uiPartsHideDelays[i];
            if (transitionsStartedState[i] == false && delay < delayPassed)
            {
                transitionsStartedState[i] = true;
                if (isShowingTransitionApplying)
                {
                    ShowUiPart(i);
                }
                else
                {
                    HideUiPart(i);
                }
            }
        }

        // Runs after the loop, so ticking stops in the same frame the last part starts.
        TryStopTransitionApplying();
    }

    #endregion


    #region UITransition implementation

    /// <summary>
    /// Show the specified isInstant.
    /// </summary>
    /// <param name="isInstant">If set to <c>true</c> transition has immediate effect.</param>
    public override void Show(bool isInstant = false)
    {
        // The count restarts on every Show call, animated or instant.
        showAnimationFinishedCount = 0;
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

    /// <summary>
    /// Hide the specified isInstant.
    /// </summary>
    /// <param name="isInstant">If set to <c>true</c> transition has immediate effect.</param>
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

    /// <summary>
    /// Immediately shows the specified transition with no animations applying.
    /// </summary>
    [ContextMenu("Show")]
    protected override void ShowImmediately()
    {
        // Clears staging so Update cannot later start parts left pending by an earlier animated
        // call.
        isApplyingTransition = false;

        for (var i = 0; i < uiParts.Length; i++)
        {
            uiParts[i].Show(true);
        }        
    }

    /// <summary>
    /// Immediately hides the specified transition with no animations applying.
    /// </summary>
    [ContextMenu("Hide")]
    protected override void HideImmediately()
    {
        isApplyingTransition = false;
        for (var i = 0; i < uiParts.Length; i++)
        {
            uiParts[i].Hide(true);
        }        
    }

    #endregion


    #region Initialization

    private void AssertInitialization()
    {
        var isInitializedCorrectly = uiParts.Length == uiPartsHideDelays.Length &&
            uiPartsHideDelays.Length == uiPartsShowDelays.Length;

        if (isInitializedCorrectly == false)
        {
            throw new ArgumentException(
                "Arrays of show and hide UI elements MUST contain the same elements and the same number of each same element.");
        }
    }

    private void AddEventHanlders()
    {
        for (var i = 0; i < uiParts.Length; i++)
        {
            var transition = uiParts[i];
            transition.Shown += UiPart_Shown;
            transition.Hidden += UiPart_Hidden;
        }
    }

    private void TryStopTransitionApplying()
    {
        // Assumes all parts have started, then switches back to true at the first part that has
        // not.
        isApplyingTransition = false;
        for (var i = 0; i < transitionsStartedState.Length; i++)
        {
            if (transitionsStartedState[i] == false)
            {
                isApplyingTransition = true;
                break;
            }
        }
    }

    #endregion

    #region Logic

    private void ShowAnimated()
    {
        StartTransition();
        // The direction can be set after StartTransition because parts are only started later, in
        // Update.
        isShowingTransitionApplying = true;
    }

    private void HideAnimated()
    {
        StartTransition();
        isShowingTransitionApplying = false;
    }

    private void StartTransition()
    {
        isApplyingTransition = true;
        delayPassed = 0;
        // A fresh array means parts already started by an earlier staged call are started again in
        // the new direction.
        transitionsStartedState = new bool[uiParts.Length];
    }


    private void ShowUiPart(int uiPartIndex)
    {
        var element = uiParts[uiPartIndex];
        // The part's own animation reports back through its Shown event, which UiPart_Shown
        // counts.
        element.Show();
    }

    private void HideUiPart(int uiPartIndex)
    {
        var element = uiParts[uiPartIndex];
        element.Hide();
    }
    #endregion


    #region Event handling
    
    private void UiPart_Hidden()
    {
        // Every part Hidden event rechecks all parts, so only the last part to settle raises
        // Hidden. This check does not look at the current direction.
        if (IsHidden)
        {
            OnHidden();
        }
    }

    private void UiPart_Shown()
    {
        showAnimationFinishedCount++;
        // For example, with 3 parts, Shown fires on the third part Shown event since the last Show
        // call, and only while showing.
        if (isShowingTransitionApplying && showAnimationFinishedCount == uiParts.Length)
        {
            OnShown();
        }
    }
    #endregion
}
