using System;
using System.Collections;
using UnityEngine;


/// <summary>
/// Object responsible for curve based scaling transition.
/// </summary>
public sealed class UIScaleCurveTransition : UITransition
{
	#region Fields

	/// <summary>
	/// Required; Awake reads AnimationTime from it.
	/// </summary>
	[SerializeField]
    private UIAnimationSettings settings;

	private bool isInProgress;

	private Transform cachedTransform;
	private UIWidget cachedWidget;

    private float? duration;
    
    private Coroutine animateCoroutine;

	#endregion


	#region Unity lifecycle

    public UIScaleCurveTransition()
    {
    }

	private Transform CachedTransform
	{
		get
		{
			if (cachedTransform == null)
			{
				cachedTransform = GetComponent<Transform>();
			}
			return cachedTransform;
		}        
	}

	private UIWidget CachedWidget
	{
		get
		{
			if (cachedWidget == null)
			{
				cachedWidget = GetComponent<UIWidget>();
			}
			return cachedWidget;
		}        
	}

	private void Awake()
	{
		cachedTransform = GetComponent<Transform>();
		cachedWidget = GetComponent<UIWidget>();
		// Sets duration in Awake, so the fallback to settings in AnimDuration is only used if
		// duration is later set to null.
		duration = settings.AnimationTime;
	}

	#endregion


	#region UITransition implementation

	#region Properties

	/// <summary>
	/// Gets a value indicating whether this transition is currently in progress.
	/// </summary>
	/// <value><c>true</c> if this transition is in progress; otherwise, <c>false</c>.</value>
	public override bool IsInProgress
    {
        get { return isInProgress; }
    }

	/// <summary>
	/// Gets a value indicating whether the animated object is visible on the screen.
	/// </summary>
	/// <value><c>true</c> if this instance is visible; otherwise, <c>false</c>.</value>
	public override bool IsVisible
    {
        // Active state only; a tile hidden with alpha 0 while still active counts as visible.
        get { return gameObject.activeSelf; }
    }

    public override float AnimDuration
    {
        get { return duration ?? settings.AnimationTime; }
        set { duration = value; }
    }

	#endregion

	#region Methods

    /// <summary>
    /// Show specified isInstant.
    /// </summary>
    /// <param name="isInstant">If set to <c>true</c> transition has immediate effect.</param>
	public override void Show(bool isInstant = false)
    {
        if (isInstant) {
            ShowImmediately();
        }
        else if (isActiveAndEnabled)
        {
            if (animateCoroutine != null)
            {
                StopCoroutine(animateCoroutine);
            }
            animateCoroutine = StartCoroutine(AnimateCoroutine(true));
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
        }
        else
        {
            // This coroutine is stored in animateCoroutine, so Interrupt and the immediate
            // methods can stop a running hide.
            if (animateCoroutine != null)
            {
                StopCoroutine(animateCoroutine);
            }
            animateCoroutine = StartCoroutine(AnimateCoroutine(false));
        }
    }

	/// <summary>
	/// Stops a running show and resets to full alpha and unit scale without raising Shown.
	/// </summary>
	public override void Interrupt()
	{
		isInProgress = false;
		if (animateCoroutine != null)
		{
			StopCoroutine(animateCoroutine);
		}
		CachedWidget.alpha = 1;
		CachedTransform.localScale = Vector3.one;
	}

	/// <summary>
	/// Immediately shows the specified transition with no animations applying.
	/// </summary>
	protected override void ShowImmediately()
    {
		isInProgress = false;
		if (animateCoroutine != null)
		{
			StopCoroutine(animateCoroutine);
		}
        CachedWidget.alpha = 1;
        CachedTransform.localScale = Vector3.one;
        OnShown();
    }

	/// <summary>
	/// Immediately hides the specified transition with no animations applying.
	/// </summary>
	protected override void HideImmediately()
    {
        isInProgress = false;
        if (animateCoroutine != null)
        {
            StopCoroutine(animateCoroutine);
        }
        // Scale is left unchanged; only alpha hides the tile.
        CachedWidget.alpha = 0;
        OnHidden();
    }

    #endregion


    #region Coroutines

    private IEnumerator AnimateCoroutine(bool forward)
    {
        var scaleCurve = forward ? settings.TileAppearCurve : settings.TileDisappearCurve;
        var alphaCurve = forward ? settings.TileAlphaAppearCurve : settings.TileAlphaDisappearCurve;
        var t = 0.0f;
        isInProgress = true;

        // The loop ends once t reaches AnimDuration; a zero or negative duration skips it and
        // jumps straight to the final values.
        while (t < AnimDuration)
        {
            CachedTransform.localScale = Vector3.one * scaleCurve.Evaluate(t / AnimDuration);
            CachedWidget.alpha = alphaCurve.Evaluate(t / AnimDuration);
            // Time is added after the frame yield, so the first frame always draws the curve at 0.
            yield return null;
            t += Time.deltaTime;
        }
        CachedWidget.alpha = alphaCurve.Evaluate(1f);
        CachedTransform.localScale = Vector3.one * scaleCurve.Evaluate(1f);
        isInProgress = false;
        if (forward) {
            OnShown();
        }
        else{
            // Alpha is forced to 0 whatever the disappear curve ends at, so a hidden tile is
            // always transparent.
            CachedWidget.alpha = 0;
            OnHidden();
        }
    }

    #endregion

    #endregion
}
