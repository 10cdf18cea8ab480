/*
 * Scales a target transform down while it is pressed and back to unit scale when released, using
 * scale tweens. OnPress, OnDragOver and OnDragStart are UI event callbacks. Shared flags record
 * whether the pointer is down, whether a drag is under way, and whether the last shrink tween has
 * finished, so a release during a shrink waits for it to end. Starting a drag on a scrollable
 * button cancels the press effect.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class UIButtonVisualBehaviour : MonoBehaviour
{
    [OptionalProperty]
    [SerializeField]
    [Tooltip("Transform for scaling, self if not set.")]
    private Transform tweenTarget;

    [Tooltip("Transition time for scaling.")]
    [SerializeField]
    private float transitionTime = 0.1f;

    [Tooltip("Value identifying if this button can be scrolled with scroll list.")]
    [SerializeField]
    private bool canBeScrolled;

    [Tooltip("Scale factor for pressed state.")]
    [SerializeField]
    private float scaleFactor = 0.9f;

    private bool isPointerDown;
    /// <summary>
    /// True when no shrink tween is running; the tween's finish callback sets it back to true.
    /// </summary>
    private bool isTransitionComplete = true;

    private TweenScale scale;
    private Vector3 initialScale;

    private bool isDragging;

    private void Awake()
    {
        if (tweenTarget == null)
        {
            tweenTarget = transform;
        }

        // Kept so that OnDisable can restore the original scale; press and release use unit scale
        // instead.
        initialScale = tweenTarget.localScale;
    }

    private void OnDisable()
    {
        if (tweenTarget != null && scale != null)
        {
            scale.value = initialScale;
            scale.enabled = false;
        }

        isTransitionComplete = true;
    }

    private void OnPress(bool isPressed)
    {
        if (isPressed && !isDragging)
        {
            // A press that arrives during a drag is handled as a release, so a scroll gesture does
            // not shrink the button.
            Press();
        }
        else
        {
            Release();
        }
    }

    private void OnDragOver()
    {
        if (isPointerDown && !isDragging)
        {
            Hover();
        }   
    }

    private void OnDragStart()
    {
        if (canBeScrolled)
        {
            isDragging = true;
            // Snaps to unit scale at once with a zero-duration tween, and marks the transition
            // done so the next press can start a new shrink.
            scale = TweenScale.Begin(tweenTarget.gameObject, 0, Vector3.one);
            isTransitionComplete = true;
        }
    }

    private void Press()
    {
        isPointerDown = true;

        // A shrink that is already running is not restarted by repeated presses.
        if (isTransitionComplete)
        {
            isTransitionComplete = false;
            // With scaleFactor 0.9 the target reaches (0.9, 0.9, 0.9) over transitionTime.
            scale = TweenScale.Begin(tweenTarget.gameObject, transitionTime, Vector3.one*scaleFactor);
            scale.method = UITweener.Method.Linear;
            scale.SetOnFinished(
                new EventDelegate(
                    () =>
                    {
                        isTransitionComplete = true;
                    }
                    ));
        }
    }

    private void Release()
    {
        isDragging = false;
        isPointerDown = false;

        if (isTransitionComplete)
        {
            scale = TweenScale.Begin(tweenTarget.gameObject, 0, Vector3.one);
        }
        else
        {
            // A release during a shrink appends a reset to run after it finishes, so the shrink
            // completes before the button springs back.
            scale.AddOnFinished(
                new EventDelegate(() =>
                                      {
                                          TweenScale.Begin(tweenTarget.gameObject, 0, Vector3.one);
                                      }
                    ));
        }
    }

    private void Hover()
    {
        // Unlike Press, dragging back over the button restarts the shrink even if one is already
        // running.
        isTransitionComplete = false;
        scale = TweenScale.Begin(tweenTarget.gameObject, transitionTime, Vector3.one*scaleFactor);
        scale.method = UITweener.Method.Linear;
        scale.SetOnFinished(
                new EventDelegate(
                    () =>
                    {
                        isTransitionComplete = true;
                    }
                    ));
    }

}
