using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// The same as UITransparentEventButton is, the difference is 
/// that the object doesn't have ability to change sprites. 
/// It's the way to replace generic UIImageEventButton object in four cases:
/// 1) When you need to have plain events monitoring for object with collider.
/// 2) When object is not a sprite but a panel for instance or any other 
/// faceless object.
/// 3) For collider optimization. Each UIWidget component requires Collider
/// because of OnPress and OnClick events. So that it's better to use 
/// event listener via UIEventControl - there is no performance penalty
/// for eight UIRays if we goes this way.
/// 4) For improved performance. As long as we don't need UISprite component
/// recalculations on, for instance, GameObject requires Update. This is why
/// we lose performance if we use UISprite generic object for loads of the
/// usual transparent buttons.
/// </summary>
[AddComponentMenu("Dranera/UI/Controls/UIEventButton")]
public sealed class UIEventButton : MonoBehaviour, IUIEventControl
{
    public enum UIEventButtonState
    {
        Enabled,
        Disabled,
        DisabledInteractive,
        Selected
    }
    
    /// <summary>
    /// Sound to play on press.
    /// </summary>
    [Tooltip("Sound to play on press")]
    [SerializeField]
    private AudioKeys.UISfx onClickSound = AudioKeys.UISfx.ButtonClick;

    /// <summary>
    /// The collider is enlarged by 30% and moved toward the camera while pressed, so a finger
    /// drifting slightly off the button still counts.
    /// </summary>
    private float colliderEnlargeCoeff = 1.3f;
    private float colliderCenterZOffset = -5f;

    private Vector3 colliderSize;
    private Vector3 colliderCenter;

    private UIEventButtonState state;
    private Collider cachedCollider;
    private bool isFingerDown;
    private bool strongPressExecuted;

    /// <summary>
    /// The event occurs with bool true value on press and with false on release.
    /// </summary>
    public event Action<bool> Pressed;

    /// <summary>
    /// The hover event transmits on.
    /// </summary>
    public event Action<bool> Hover;

    /// <summary>
    /// The click event or tap on the control if it wasn't powered.
    /// </summary>
    public event Action Click;

    /// <summary>
    /// Raised when active state changed on button switched.
    /// </summary>
    public event Action ActiveStateChanged;

    public event Action StrongPress;

    /// <summary>
    /// Force press needs both the feature flag and touch-pressure support on the device.
    /// </summary>
    private bool IsForceTouchEnabled
    {
        get
        {
            return ScriptableSingleton<FeatureConfiguration>.Instance.IsTouchForceEnabled && Input.touchPressureSupported;
        }   
    }

    /// <summary>
    /// Gets or sets a value indicating whether the button is enabled.
    /// </summary>
    /// <value>
    /// If it is true - button switched on.
    /// If it is false - the button look or act disabled.
    /// </value>
    public bool IsEnabled
    {
        get
        {
            // Selected counts as enabled, even though its collider is turned off.
            return state == UIEventButtonState.Enabled || state == UIEventButtonState.Selected;
        }
    }

    private Collider CachedCollider
    {
        get
        {
            if (cachedCollider == null)
            {
                cachedCollider = GetComponent<Collider>();
            }

            return cachedCollider;
        }
    }

    /// <summary>
    /// Sets active state of the button.
    /// </summary>
    /// <param name="isEnabled">If set to <c>true</c> then button will be enabled.</param>
    public void SetState(bool isEnabled)
    {
        if (isEnabled)
        {
            SetEnabled();
        }
        else
        {
            SetDisabled();
        }
    }

    /// <summary>
    /// Sets the state of the button.
    /// </summary>
    /// <param name="state">State, which will be setted.</param>
    public void SetState(UIEventButtonState state)
    {
        switch (state)
        {
            case UIEventButtonState.Enabled:
                SetEnabled();
                break;

            case UIEventButtonState.Disabled:
                SetDisabled();
                break;

            case UIEventButtonState.DisabledInteractive:
                SetDisabledInteractive();
                break;

            case UIEventButtonState.Selected:
                SetSelected();
                break;

            default:
                Logger.LogError(string.Format("UI event button state {0} is not defined.", state),
                    "UI");
                break;
        }
    }

    private void SetEnabled()
    {
        state = UIEventButtonState.Enabled;
        CachedCollider.enabled = true;
        OnActiveStateChanged();
    }

    private void SetDisabled()
    {
        state = UIEventButtonState.Disabled;
        CachedCollider.enabled = false;
        OnActiveStateChanged();
    }

    private void SetDisabledInteractive()
    {
        // The collider is turned on so the button still receives input while looking disabled.
        state = UIEventButtonState.DisabledInteractive;
        CachedCollider.enabled = true;
        OnActiveStateChanged();
    }

    private void SetSelected()
    {
        state = UIEventButtonState.Selected;
        // Selected turns off input like Disabled, but IsEnabled reports true.
        CachedCollider.enabled = false;
        OnActiveStateChanged();
    }

    private void ExtendCollider()
    {
        if (CachedCollider != null)
        {
            var boxCollider = CachedCollider as BoxCollider;
            if (boxCollider != null)
            {
                // The original size and centre are saved here and restored on release; a second
                // press before release would save the already enlarged values.
                colliderSize = boxCollider.size;
                boxCollider.size = new Vector3(colliderSize.x * colliderEnlargeCoeff, colliderSize.y * colliderEnlargeCoeff, colliderSize.z);

                colliderCenter = boxCollider.center;
                boxCollider.center = new Vector3(
                    colliderCenter.x, 
                    colliderCenter.y, 
                    colliderCenter.z + colliderCenterZOffset);
            }
        }
    }

    private void SqueezeCollider()
    {
        if (CachedCollider != null)
        {
            var boxCollider = CachedCollider as BoxCollider;
            if (boxCollider != null)
            {
                boxCollider.size = colliderSize;
                boxCollider.center = colliderCenter;
            }
        }
    }
    
    private IEnumerator ProcessFingerPressure()
    {
        // Polls once per frame until the finger is lifted or a strong press has fired.
        while (isFingerDown && !strongPressExecuted)
        {
            if (Input.touchCount > 0)
            {
                // Only the first touch is read, whichever finger it belongs to.
                var touch = Input.GetTouch(0);
                // A strong press fires when pressure exceeds 80% of the maximum the device can
                // report.
                if (((float)touch.pressure) / touch.maximumPossiblePressure > 0.8f)
                {
                    // Set before the event fires so the click that follows release is suppressed.
                    strongPressExecuted = true;
                    InvokeOnStrongPress( );
                    Handheld.Vibrate();
                }
            }

            yield return null;
        }
    }

    private void InvokeOnPress(bool isPressed)
    {
        if (Pressed != null)
        {
            Pressed(isPressed);
        }
    }

    private void OnActiveStateChanged()
    {
        if (ActiveStateChanged != null)
        {
            ActiveStateChanged();
        }
    }

    private void OnPress(bool isPressed)
    {
        InvokeOnPress(isPressed);
        if (isPressed)
        {
            ExtendCollider();
            // Each new press resets the strong-press flag so that a click can happen again.
            strongPressExecuted = false;
            isFingerDown = true;
            if (IsForceTouchEnabled)
            {
                RaycastHit hit = UICamera.lastHit;
                // Pressure tracking starts only if this button's own collider was the one hit.
                if (ReferenceEquals(hit.collider, CachedCollider))
                {
                    StartCoroutine(ProcessFingerPressure());
                }
            }
        }
        else
        {
            SqueezeCollider();
            isFingerDown = false;
        }
    }

    private void OnClick()
    {
        RaycastHit hit = UICamera.lastHit;
        // The click is ignored after a strong press, or if the last hit was a different collider.
        if(!strongPressExecuted && ReferenceEquals(hit.collider, CachedCollider))
        {
            OnEventButtonClick();
        }
    }

    private void OnHover(bool isOver)
    {
        if (Hover != null)
        {
            Hover(isOver);
        }
    }

    private void OnEventButtonClick()
    {
        // The sound is skipped when it is None or no audio controller exists.
        if (onClickSound != AudioKeys.UISfx.None && PersistentGenericSingleton<AudioController>.Instance != null)
        {
            PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(onClickSound);
        }

        if(Click != null)
        {
            Click();
        }
    }

    private void InvokeOnStrongPress()
    {
        if(StrongPress != null)
        {
            StrongPress();
        }
    }
}
