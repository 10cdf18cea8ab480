// Stand-in for NGUI: TweenRotation, tweens an object's local rotation.
using UnityEngine;

/// <summary>
/// Tweens the object's local rotation between two sets of Euler angles.
/// </summary>
public class TweenRotation : UITweener
{
    public Vector3 from;

    public Vector3 to;

    public Quaternion value
    {
        get { return transform.localRotation; }
        set { transform.localRotation = value; }
    }

    /// <summary>Turns the object from its rotation now to the given one over the duration.</summary>
    public static TweenRotation Begin(GameObject go, float duration, Quaternion rot)
    {
        TweenRotation comp = Begin<TweenRotation>(go, duration);
        comp.from = comp.value.eulerAngles;
        comp.to = rot.eulerAngles;
        comp.FinishIfInstant();
        return comp;
    }

    protected override void OnUpdate(float factor, bool isFinished)
    {
        value = Quaternion.Euler(new Vector3(
            Mathf.LerpAngle(from.x, to.x, factor),
            Mathf.LerpAngle(from.y, to.y, factor),
            Mathf.LerpAngle(from.z, to.z, factor)));
    }
}
