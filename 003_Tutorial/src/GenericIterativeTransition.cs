using System;
using UnityEngine;


/// <summary>
/// Object representing the generic transition based on iterative process.
/// </summary>
/// <typeparam name="T">Generic type that transition is based on.</typeparam>
public abstract class GenericIterativeTransition<T> : UITransition
{    
    /// <summary>
    /// Every transition needs this; the IterativeProcess property and StartTransition read it
    /// without a null check.
    /// </summary>
    [Tooltip("Object providing generic parameters of transition.")]
    [SerializeField] private TransitionParametersProvider transitionParametersProvider;

    /// <summary>
    /// Hide duration is the show duration divided by this; 0.2 seconds with a factor of 2 hides in
    /// 0.1 seconds. It must not be zero.
    /// </summary>
    [Tooltip("Value defining how many times hiding animation faster than showing one.")]
    [SerializeField] private float hideSpeedFactor = 1.0f;

    private IterativeProcess<T> iterativeProcess;
    /// <summary>
    /// Duration override set through AnimDuration; when null, the provider's duration is used.
    /// </summary>
    private float? animDuration;

    #region Properties

    /// <summary>
    /// Gets a value indicating whether the target is completely visible on the screen.
    /// </summary>
    /// <returns><c>true</c> if the target is completely visible; otherwise, <c>false</c>.</returns>
    protected abstract bool IsCompletelyVisible { get; }

    /// <summary>
    /// Gets the upper bound of generic value the animation is based on.
    /// </summary>
    /// <value>The upper bound of the animation.</value>
    protected abstract T UpperBound { get; }
    
    /// <summary>
    /// Gets the lower bound of generic value the animation is based on.
    /// </summary>
    /// <value>The lower bound of the animation.</value>
    protected abstract T LowerBound { get; }
    #endregion


    #region Abstract methods

    /// <summary>
    /// Sets the animated generic value.
    /// </summary>
    /// <param name="value">Value.</param>
    protected abstract void SetAnimatedValue(T value);

    /// <summary>
    /// Gets the interpolated value based on the current state of iterative process.
    /// </summary>
    /// <returns>The interpolated value.</returns>
    /// <param name="from">Lower bound of the generic type value.</param>
    /// <param name="to">Upper bound of the generic type value.</param>
    /// <param name="processNormalizedValue">Value of the process normalized in range of [0.0f, 1.0f].</param>
    protected abstract T GetInterpolatedValue(T from, T to, float processNormalizedValue);

    #endregion


    #region UITransition implementation

    #region Properties

    /// <summary>
    /// Gets a value indicating whether this transition is in progress.
    /// </summary>
    /// <value><c>true</c> if this transition is in progress; otherwise, <c>false</c>.</value>
    public override sealed bool IsInProgress
    {
        // Reading this creates the process on first access.
        get { return IterativeProcess.IsRunning; }
    }

    public override sealed float AnimDuration
    {
        get { return IterativeProcess.Duration; }
        // Only the override is stored here; the getter still returns the process duration until
        // the next transition starts.
        set { animDuration = value; }
    }

    #endregion

    #endregion


    #region Properties
    
    /// <summary>
    /// Created lazily so the provider's duration is read on first use rather than in a fixed
    /// lifecycle order.
    /// </summary>
    private IterativeProcess<T> IterativeProcess
    {
        get
        {
            if (iterativeProcess == null)
            {
                var transitionParameters = transitionParametersProvider.GetTransitionParameters();
                iterativeProcess = new IterativeProcess<T>();
                iterativeProcess.SetDuration(animDuration ?? transitionParameters.Duration);
            }
            return iterativeProcess;
        }
    }

    #endregion

    #region Unity lifecycle

    private void Update()
    {
        if (IterativeProcess.IsRunning)
        {
            var processNormValue = IterativeProcess.EvaluateNext(Time.deltaTime);
            // On the finishing frame the value snaps to To instead of the interpolated one, so the
            // transition always ends exactly on its bound.
            if (IterativeProcess.IsFinished == false)
            {
                var animatedValue = GetInterpolatedValue(IterativeProcess.From, IterativeProcess.To, processNormValue);
                SetAnimatedValue(animatedValue);                
            }
            else
            {
                SetAnimatedValue(IterativeProcess.To);
                IterativeProcess.Stop();
                // Which event fires depends on the final value as read by IsVisible, not on the
                // direction that was asked for.
                if (IsVisible)
                {
                    OnShown();        
                }
                else
                {
                    OnHidden();                    
                }
            }
        }
    }

    /// <summary>
    /// Jumps to the end value when disabled, so the object is never left part way. Finishes
    /// silently, raising neither Shown nor Hidden.
    /// </summary>
    private void OnDisable()
    {
        if (IterativeProcess.IsRunning)
        {
            FinishProcess();
        }
    }

    #endregion


    #region UITransition implementation

    public override sealed void Show(bool isInstant = false)
    {
        // Already fully visible means nothing needs animating; Shown is still raised so listeners
        // finish as they would after an animation.
        if (isInstant || IsCompletelyVisible)
        {
            ShowImmediately();
            OnShown();
        }
        else
        {
            TryStartTransition(true);
        }
    }

    public override sealed void Hide(bool isInstant = false)
    {
        if (isInstant || IsVisible == false)
        {
            HideImmediately();
            OnHidden();
        }
        else
        {
            TryStartTransition(false);
        }
    }

    [ContextMenu("Show")]
    protected override sealed void ShowImmediately()
    {
        IterativeProcess.Stop();
        SetAnimatedValue(UpperBound);
    }

    [ContextMenu("Hide")]
    protected override sealed void HideImmediately()
    {
        IterativeProcess.Stop();
        SetAnimatedValue(LowerBound);
    }

    #endregion


    #region Logic

    private void TryStartTransition(bool isShowing)
    {
        // A request made during a running transition reverses it from where it is rather than
        // restarting from the bound.
        if (IterativeProcess.IsRunning)
        {
            TryReverseTransition(isShowing);
        }
        else
        {
            StartTransition(isShowing);
        }
    }

    private void TryReverseTransition(bool isShowing)
    {
        // A request in the same direction as the running one is ignored.
        if (isShowing != IterativeProcess.IsForward)
        {
            IterativeProcess.Reverse();
        }
    }

    private void StartTransition(bool isShowing)
    {
        var transitionParameters = transitionParametersProvider.GetTransitionParameters();
        var duration = animDuration ?? transitionParameters.Duration;

        if (isShowing)
        {
            // Both directions get Lower then Upper; the direction comes from StartForward or
            // StartBackward.
            IterativeProcess.StartForward(LowerBound, UpperBound, duration,
                                      transitionParameters.EvaluateTransitionNormValue);
        }
        else
        {
            IterativeProcess.StartBackward(LowerBound, UpperBound, duration / hideSpeedFactor,
                                       transitionParameters.EvaluateTransitionNormValue);            
        }
    }

    private void FinishProcess()
    {
        SetAnimatedValue(IterativeProcess.To);
        IterativeProcess.Stop();
    }

    #endregion
}
