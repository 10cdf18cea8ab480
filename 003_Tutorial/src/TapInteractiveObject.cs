/*
 * Turns single-finger gesture events into Tap, DoubleTap and StrongPress events for this world
 * object. A press records whether the finger went down over UI and on the object, and may start a
 * coroutine that watches touch pressure. Taps are filtered by that state and by the configured
 * mode. A double tap is detected by a coroutine that waits doubleTapMaxTapsInterval after a first
 * tap: a second tap while it runs is a double tap. Subscriptions, and any pending wait, are
 * removed in OnDisable.
 */
using UnityEngine;
using System;
using System.Collections;
using Dranera.Unity;

/// <summary>
/// Defines interactive world object that can be interacted by tap.
/// </summary>
public sealed class TapInteractiveObject : InteractiveObject
{
    /// <summary>
    /// Defines <see cref="TapInteractiveObject"/> notification behaviour.
    /// </summary>
    public enum TapNotificationMode
    {
        /// <summary>
        /// Reports each tap at once and never reports double taps.
        /// </summary>
        Tap,
        /// <summary>
        /// Reports only double taps; single taps raise nothing.
        /// </summary>
        DoubleTap,
        /// <summary>
        /// Reports either a double tap or, when the interval passes with no second tap, a delayed
        /// single tap.
        /// </summary>
        TapOrDoubleTap,
        /// <summary>
        /// Reports every tap at once, and the second tap within the interval also raises DoubleTap.
        /// </summary>
        TapAndDoubleTap
    }

    [Tooltip("Value indicating how object notifies about taps on it.")]
    [SerializeField]
    TapNotificationMode tapNotificationMode;
    /// <summary>
    /// When true, IsInteractWithMe rejects this object, so taps and strong presses are blocked
    /// until a later qualifying press clears it.
    /// </summary>
    bool isInteractedWithUI;

    SingleFingerGestures singleFingerGestures;

    /// <summary>
    /// Cleared on any release. The pressure coroutine stops once it is false.
    /// </summary>
    bool isFingerDown;
    /// <summary>
    /// Reset by each press that hits the object. While it is set, taps are ignored, so the tap that
    /// ends a strong press raises no Tap.
    /// </summary>
    bool strongPressExecuted;
    /// <summary>
    /// Non-null exactly while a first tap waits for a possible second one; IsDoubleTap relies on
    /// this.
    /// </summary>
    Coroutine doubleTapAwaitingCoroutine;

    [Tooltip("Value defining the maximal amount of time which can pass between taps to detect double tap.")]
    [SerializeField]
    float doubleTapMaxTapsInterval = 0.2f;

    bool IsForceTouchEnabled
    {
        get { return ScriptableSingleton<FeatureConfiguration>.Instance.IsTouchForceEnabled 
                && Input.touchPressureSupported; }
    }

    public event Action<ObjectInteractionEventArgs> Tap;
    public event Action<ObjectInteractionEventArgs> DoubleTap;
    public event Action<ObjectInteractionEventArgs> StrongPress;

    void Awake()
    {
        singleFingerGestures = LazyPersistentSingleton<SingleFingerGestures>.Instance;
    }

    void OnEnable()
    {
        singleFingerGestures.Tap += SingleFingerGestures_Tap;
        singleFingerGestures.Pressed += SingleFingerGestures_Pressed;
        singleFingerGestures.Released += SingleFingerGestures_Released;
    }

    void OnDisable()
    {
        singleFingerGestures.Tap -= SingleFingerGestures_Tap;
        singleFingerGestures.Pressed -= SingleFingerGestures_Pressed;
        singleFingerGestures.Released -= SingleFingerGestures_Released;
        StopDoubleTapAwaiting();
    }

    /// <summary>
    /// Wraps the base raycast check. It returns the hit point, or Vector3.zero on a miss, and
    /// rejects the hit when the last qualifying press was over UI.
    /// </summary>
    bool IsInteractWithMe(Vector2 gestureStartPosition, out Vector3 eventArgs)
    {
        RaycastHit hit;

        bool hitAccepted = base.IsInteractWithMe(gestureStartPosition, out hit);
        eventArgs = hitAccepted ? hit.point : Vector3.zero;

        return hitAccepted && !isInteractedWithUI;        
    }

    void ProcessTap(Vector2 fingerPos)
    {
        Vector3 eventArgs;

        // Skipping taps after a strong press keeps one gesture from raising both events.
        if (!strongPressExecuted && IsInteractWithMe(fingerPos, out eventArgs))
        {
            // In TapAndDoubleTap mode both taps raise Tap, and the second also raises DoubleTap.
            if (IsNotifyInstantlyAboutTap())
                TriggerTap(eventArgs);

            if (IsNotifyAboutDoubleTap())
            {
                // A running wait means this is the second tap within the interval. Stopping the
                // wait keeps the delayed Tap from also firing.
                if (IsDoubleTap())
                {
                    TriggerDoubleTap(eventArgs);
                    StopDoubleTapAwaiting();
                }
                else
                {
                    StartDoubleTapAwaiting(eventArgs);
                }
            }
        }
    }

    void StartDoubleTapAwaiting(Vector3 tapPoint)
    {
        doubleTapAwaitingCoroutine = StartCoroutine(DoubleTapDetectingCoroutine(tapPoint));
    }

    void StopDoubleTapAwaiting()
    {
        if (doubleTapAwaitingCoroutine != null)
        {
            StopCoroutine(doubleTapAwaitingCoroutine);
            doubleTapAwaitingCoroutine = null;
        }
    }

    bool IsDoubleTap()
    {
        return doubleTapAwaitingCoroutine != null;
    }

    /// <summary>
    /// This only finishes when no second tap arrives in time; otherwise it is stopped first.
    /// Clearing the field makes the next tap count as a first tap.
    /// </summary>
    IEnumerator DoubleTapDetectingCoroutine(Vector3 firstTapPoint)
    {
        yield return new WaitForSeconds(doubleTapMaxTapsInterval);

        if (IsNotifyDelayedAboutTap())
            TriggerTap(firstTapPoint);

        doubleTapAwaitingCoroutine = null;
    }

    void ProcessFingerDown(Vector2 fingerPos)
    {
        // When IsBlockedByUI is false the press is ignored, and the UI and finger flags keep their
        // previous values.
        if (IsBlockedByUI)
        {
            // Updated on every press that passes IsBlockedByUI, before this press is checked, and
            // whether or not the press hit this object.
            isInteractedWithUI = IsInteractWithUI(fingerPos);
            Vector3 eventArgs;
            if (IsInteractWithMe(fingerPos, out eventArgs))
            {
                strongPressExecuted = false;
                isFingerDown = true;
                // Each qualifying press starts its own pressure coroutine. It ends when the finger
                // lifts or a strong press fires.
                if (IsForceTouchEnabled)
                    StartCoroutine(ProcessFingerPressure());
            }
        }
    }

    /// <summary>
    /// Polls the first touch every frame. A pressure ratio above 0.8 on this object, such as 0.9 of
    /// the maximum, raises StrongPress once, and that also ends the loop.
    /// </summary>
    IEnumerator ProcessFingerPressure()
    {
        while (isFingerDown && !strongPressExecuted)
        {
            if (Input.touchCount > 0)
            {
                var touch = Input.GetTouch(0);
                Vector3 eventArgs;
                if ((touch.pressure/touch.maximumPossiblePressure) > 0.8f 
                    && IsInteractWithMe(touch.position, out eventArgs))
                {
                    TriggerStrongPress(eventArgs);
                }
            }
            yield return null;
        }
    }

    bool IsNotifyAboutDoubleTap()
    {
        return tapNotificationMode == TapNotificationMode.DoubleTap
            || tapNotificationMode == TapNotificationMode.TapOrDoubleTap
            || tapNotificationMode == TapNotificationMode.TapAndDoubleTap;
    }

    bool IsNotifyInstantlyAboutTap()
    {
        return tapNotificationMode == TapNotificationMode.Tap
            || tapNotificationMode == TapNotificationMode.TapAndDoubleTap;
    }

    /// <summary>
    /// Only TapOrDoubleTap mode delays the single tap until the double-tap wait ends.
    /// </summary>
    bool IsNotifyDelayedAboutTap()
    {
        return tapNotificationMode == TapNotificationMode.TapOrDoubleTap;
    }

    void TriggerTap(Vector3 interactionPoint)
    {
        var e = new ObjectInteractionEventArgs(this, interactionPoint);
        OnTap(e);
    }

    void TriggerDoubleTap(Vector3 interactionPoint)
    {
        var e = new ObjectInteractionEventArgs(this, interactionPoint);
        OnDoubleTap(e);
    }

    void TriggerStrongPress(Vector3 interactionPoint)
    {
        strongPressExecuted = true;
        var e = new ObjectInteractionEventArgs(this, interactionPoint);
        OnStrongPress(e);
    }

    void SingleFingerGestures_Pressed(Vector2 fingerPos)
    {
        // Presses are gated only on IsCameraEnabled, while taps also require IsInteractive.
        if (IsCameraEnabled)
        {
            ProcessFingerDown(fingerPos);
        }
    }

    void SingleFingerGestures_Released(Vector2 position)
    {
        // Release clears the flag even when the press was not on this object.
        isFingerDown = false;
    }

    void SingleFingerGestures_Tap(Vector2 fingerPos)
    {
        if (IsCameraEnabled && IsInteractive)
        {
            ProcessTap(fingerPos);
        }
    }

    void OnTap(ObjectInteractionEventArgs e)
    {
        var handler = Tap;
        if (handler != null)
            handler(e);
    }

    void OnDoubleTap(ObjectInteractionEventArgs e)
    {
        var handler = DoubleTap;
        if (handler != null)
            handler(e);
    }

    void OnStrongPress(ObjectInteractionEventArgs e)
    {
        var handler = StrongPress;
        if (handler != null)
            handler(e);
    }
}
