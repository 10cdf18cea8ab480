using UnityEngine;

/// <summary>
/// Conversions of pivots between a parent's space and the world.
/// </summary>
public partial struct PivotInfo
{
    /// <summary>
    /// The world pivot of a pivot given in the parent's space.
    /// </summary>
    public static PivotInfo FromLocal(Transform parent, PivotInfo localPivot)
    {
        return new PivotInfo(parent.TransformPoint(localPivot.Position), parent.rotation * localPivot.Rotation);
    }
}
