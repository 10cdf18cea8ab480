// Stand-in for NGUI: UIDragDropContainer, marks where dragged items may be dropped.
using UnityEngine;

/// <summary>
/// A place that dragged items may be dropped on; they go under reparentTarget, or (when it is not set)
/// under this object.
/// </summary>
public class UIDragDropContainer : MonoBehaviour
{
    public Transform reparentTarget { get; set; }
}
