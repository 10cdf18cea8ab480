/*
 * Base for UI effects that a caller drives by progress. SetProgress maps progress through the
 * cycle count and the animation curve and hands the curve value to the subclass, which applies it.
 * SaveInitialState and ResetToInitialState let a subclass capture and restore its target.
 */
using UnityEngine;

public abstract class UIEffect : MonoBehaviour
{
    [SerializeField]
    [Tooltip("Number of cycles the effect should play.")]
    private int cycleCount = 1;

    [SerializeField]
    [Tooltip("Animation curve, defining the way of changing effect.")]
    private AnimationCurve animationCurve = null;

    public int CycleCount
    {
        get
        {
            return cycleCount;
        }

        set
        {
            cycleCount = (value < 1) ? 1 : value;
        }
    }

    public abstract void SaveInitialState();

    public abstract void ResetToInitialState();

    public void SetProgress(float progress)
    {
        SetCurveValue(GetCycledAndNormalizedProgress(progress, CycleCount));
    }

    protected abstract void SetCurveValue(float normalizedCurveValue);

    private float GetCycledAndNormalizedProgress(float progress, int cycleCount)
    { 
        if (progress >= 1.0f)
        {
            return animationCurve.Evaluate(1.0f);
        }

        // Below 1 the progress repeats cycleCount times: with 2 cycles, 0.75 evaluates the curve
        // at 0.5. Progress of 1 or more evaluates it at 1, so the end state is exact.
        return animationCurve.Evaluate((progress * cycleCount) % 1.0f);
    }
}
