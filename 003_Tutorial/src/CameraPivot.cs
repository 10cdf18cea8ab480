/*
 * Base for components that report where the camera should sit and draw that pivot in the editor.
 */
using UnityEngine;

public abstract class CameraPivot : MonoBehaviour
{
    public abstract PivotInfo GetPivot();

    protected abstract void OnDrawGizmos();
}
