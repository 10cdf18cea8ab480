// Stand-in for NGUI: TweenPosition, tweens an object's local position.
using UnityEngine;

/// <summary>
/// Tweens the object's local position.
/// </summary>
public class TweenPosition : UITweener
{
    public Vector3 from;

    public Vector3 to;

    private Vector3 value
    {
        get { return transform.localPosition; }
        set { transform.localPosition = value; }
    }

    /// <summary>Moves the object from where it is to the local position over the duration.</summary>
    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition comp = Begin<TweenPosition>(go, duration);
        comp.from = comp.value;
        comp.to = pos;
        comp.FinishIfInstant();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = from * (1f - factor) + to * factor;
    }
}
