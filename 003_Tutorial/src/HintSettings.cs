/*
 * Shared asset holding hint animation tuning. The fade and scale curves are sampled over
 * normalized show time. The two heights set the start point above the bound object and the extra
 * rise to the final position, and both default to 1.
 */
using UnityEngine;

public class HintSettings : ScriptableObject
{
    [SerializeField]
    private AnimationCurve fadeCurve;
    [SerializeField]
    private AnimationCurve scaleCurve;
    [SerializeField]
    private float startHeightOffset = 1f;
    [SerializeField]
    private float finalHintOffset = 1f;

    public HintSettings()
    {
    }

    public float StartHeightOffset
    {
        get
        {
            return this.startHeightOffset;
        }
    }

    public float FinalHintOffset
    {
        get
        {
            return this.finalHintOffset;
        }
    }

    public AnimationCurve FadeCurve
    {
        get
        {
            return this.fadeCurve;
        }
    }

    public AnimationCurve ScaleCurve
    {
        get
        {
            return this.scaleCurve;
        }
    }
}
