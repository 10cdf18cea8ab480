/*
 * Places a target object relative to an anchor transform. The target is reparented under the
 * anchor, SetPivot is applied there with the given PivotInfo, and then the target is returned to
 * its previous parent.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class GameObjectAnchor : MonoBehaviour
{
    [Tooltip("Game object serving as an anchor for target game object, specified from script. If not specified - containing game object is considered pivot.")]
    [SerializeField]
    [OptionalProperty]
    private Transform anchor;

    public void Anchor(GameObject target, PivotInfo pivotInfo)
    {
        // Unity's bool test also treats a destroyed anchor as missing, and the fallback is stored
        // so that later calls reuse this object's own transform.
        if (!this.anchor)
        {
            this.anchor = this.transform;
        }

        Transform parentTransform = target.transform.parent;

        // SetParent keeps the world pose by default, so the target does not jump here. SetPivot
        // runs while the anchor is the parent.
        target.transform.SetParent(this.anchor);
        target.transform.SetPivot(pivotInfo);
        target.transform.SetParent(parentTransform);
    }
}
