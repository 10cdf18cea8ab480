/*
 * Keeps the named clip of a legacy Animation component in step with a pinch-driven normalized
 * value instead of letting it play on its own. The clip state is looked up by name and kept at
 * speed zero. Each frame, Update copies the pinching value into the state's normalizedTime and
 * raises AnimationFrameChanged, but only while calculation is enabled and the two values differ.
 */
using System;
using UnityEngine;

/// <summary>
/// Responsible for setting time position for animation.
/// Useful in tutorial steps where need control animation normalized time.
/// </summary>
public sealed class AnimationNormalizedPositionController : NormalizedPositionController
{
    /// <summary>
    /// Occurs when animation frame changed.
    /// </summary>
    public event Action AnimationFrameChanged;

    public override bool IsEnabled
    {
        get
        {
            return animValueChange.IsEnabledCalculation;
        }
        set
        {
            animValueChange.IsEnabledCalculation = value;

            // Only enabling restarts the clip. Disabling just turns off the pinch calculation,
            // which stops Update from moving the clip.
            if (value)
            {
                SetActiveAnimation(true);
            }
        }
    }

    public override float NormalizedPosition
    {
        get
        {
            return animationState.normalizedTime;
        }
        set
        {
            // The value is stored in the pinching component, not in the clip state. The getter
            // reads the state, so it returns the old time until the next Update copies the value
            // across.
            animValueChange.SetValue(value, false);
        }
    }

    [SerializeField]
    private string animationName;
    [SerializeField]
    private Animation targetAnimation;
    [SerializeField]
    private NormalizedValueChangePinching animValueChange;

    private AnimationState animationState;

    private void Awake()
    {
        animationState = targetAnimation[animationName];
    }

    private void Start()
    {
        SetActiveAnimation(animValueChange.IsEnabledCalculation);
    }

    private void Update()
    {
        // Approximately skips frames where the clip already matches, so AnimationFrameChanged is
        // not raised every frame with an unchanged value.
        if (animValueChange.IsEnabledCalculation && !Mathf.Approximately(animValueChange.Value, animationState.normalizedTime))
        {
            SetAnimationState(animValueChange.Value);
        }
    }

    public void SampleFrame(int frame)
    {
        NormalizedPosition = GetNormalizedTimeAtFrame(frame);
        // Samples the clip at the value just stored, so the pose changes now instead of on the
        // next Update.
        targetAnimation.Sample(animationName, animValueChange.Value);
    }

    public float GetNormalizedTimeAtFrame(int frame)
    {
        var clip = animationState.clip;
        // Float product, so the division below is not integer division. Example: 30 fps by 2 s
        // gives 60 frames, and frame 15 gives 0.25. A frame past the end gives a value above 1.
        var totalFrames = clip.frameRate * clip.length;
        var normalized = frame / totalFrames;
        return normalized;
    }

    public void SetTargetAnimation(string animationName)
    {
        this.animationName = animationName;
        // The name must exist in targetAnimation, as in Awake; a later Play or Stop uses it too.
        this.animationState = targetAnimation[animationName];
    }

    private void SetActiveAnimation(bool isActive)
    {
        // Speed zero stops the clip advancing by itself. Its time then changes only through
        // SetAnimationState.
        animationState.speed = 0f;
        if (isActive)
        {
            targetAnimation.Play(animationName);
        }
        else
        {
            targetAnimation.Stop(animationName);
        }
    }

    private void SetAnimationState(float normalizedTime)
    {
        animationState.normalizedTime = normalizedTime;
        OnAnimationFrameChanged();
    }

    private void OnAnimationFrameChanged()
    {
        var handler = AnimationFrameChanged;
        if (handler != null)
        {
            handler();
        }
    }
}
