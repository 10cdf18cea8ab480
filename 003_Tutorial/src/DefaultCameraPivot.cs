/*
 * Reports the pivot of one fixed transform and draws a camera icon and frustum at it in the Scene
 * view.
 */
using Dranera.Utils.Unity;
using UnityEngine;

public sealed class DefaultCameraPivot : CameraPivot
{

    [SerializeField]
    private Transform initialCameraPivotTransform;

    public override PivotInfo GetPivot()
    {
        return new PivotInfo(initialCameraPivotTransform);
    }

    protected override void OnDrawGizmos()
    {
        if (initialCameraPivotTransform)
        {
            // The Gizmos matrix is switched to the transform's local-to-world matrix for drawing
            // and restored afterwards, so later gizmos are unaffected.
            var currentMatrix = Gizmos.matrix;
            Gizmos.matrix = initialCameraPivotTransform.localToWorldMatrix;
            Gizmos.DrawIcon(initialCameraPivotTransform.position, "Camera Icon");
            Gizmos.DrawFrustum(initialCameraPivotTransform.position, 30.0f, 1.0f, 0.1f, 1.0f);
            Gizmos.matrix = currentMatrix;
        }
    }
}
