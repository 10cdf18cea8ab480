/*
 * Picks one of two camera pivots for the squad preview depending on whether the fighter count is
 * even or odd. SetFightersCount must be called before GetPivot for the choice to match the squad.
 * Both candidate pivots are drawn as gizmos.
 */
using UnityEngine;

public sealed class FightingSquadPreviewCameraPivot : CameraPivot
{

    [SerializeField]
    private Transform evenFightersCountCameraPivotTransform;

    [SerializeField]
    private Transform oddFightersCountCameraPivotTransform;

    /// <summary>
    /// Starts at 0, which counts as even.
    /// </summary>
    private int fightersCount;

    public override PivotInfo GetPivot()
    {
        return new PivotInfo(GetCameraPivotTransform());
    }

    public void SetFightersCount(int count)
    {
        fightersCount = count;
    }

    protected override void OnDrawGizmos()
    {
        DrawGizmosForPivotTransform(evenFightersCountCameraPivotTransform);
        DrawGizmosForPivotTransform(oddFightersCountCameraPivotTransform);
    }

    private Transform GetCameraPivotTransform()
    {
        // Example: 3 fighters gives 3 % 2 == 1, so the odd pivot is used; 4 gives 0 and the even
        // one. A negative odd count gives -1 in C#, which also picks the odd pivot.
        return fightersCount % 2 == 0 ? evenFightersCountCameraPivotTransform : oddFightersCountCameraPivotTransform;
    }

    private void DrawGizmosForPivotTransform(Transform pivot)
    {
        if (pivot)
        {
            Matrix4x4 currentMatrix = Gizmos.matrix;
            Gizmos.matrix = pivot.localToWorldMatrix;
            Gizmos.DrawIcon(pivot.position, "Camera Icon");
            Gizmos.DrawFrustum(pivot.position, 30.0f, 1.0f, 0.1f, 1.0f);
            Gizmos.matrix = currentMatrix;
        }
    }
}
