/*
 * Moves this transform from its saved local position toward a target's local position as the
 * effect value goes from 0 to 1.
 */
using UnityEngine;

public class UIMoveToTargetFx : UIEffect
{
    [SerializeField]
    private Transform target;

    private Vector3 initialPosition;

    public Transform Target
    {
        get
        {
            return target;
        }

        set
        {
            target = value;
        }
    }

    public override void SaveInitialState()
    {
        initialPosition = transform.localPosition;
    }

    public override void ResetToInitialState()
    {
        transform.localPosition = initialPosition;
    }

    protected override void SetCurveValue(float normalizedCurveValue)
    {
        // Both positions are local, each in its own parent's space; a value of 0.5 lands halfway
        // between them.
        transform.localPosition = Vector3.Lerp(initialPosition, Target.transform.localPosition, normalizedCurveValue);
    }
}
