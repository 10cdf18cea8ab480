// Stand-in for NGUI: TweenRotation, tweens an object's local rotation.
using UnityEngine;

/// <summary>
/// Tweens the object's local rotation, the short way round.
/// </summary>
public class TweenRotation : UITweener
{
    public Quaternion from = Quaternion.identity;

    public Quaternion to = Quaternion.identity;

    private Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    /// <summary>Turns the object from its rotation now to the given one over the duration.</summary>
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value;
        comp.to = rot;
        comp.FinishIfInstant();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Slerp(from, to, factor);
    }
}
