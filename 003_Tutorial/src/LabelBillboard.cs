/*
 * Each frame, turns the billboard transform to face the same way as a pivot transform. With no
 * pivot assigned, the billboard is left alone. Other code can swap the pivot and the label text.
 */
using UnityEngine;

public sealed class LabelBillboard : MonoBehaviour
{
    [Tooltip("Rank value label.")]
    [SerializeField]
    private TMPro.TextMeshPro rankLabel;

    [Tooltip("Pivot view transform.")]
    [SerializeField]
    private Transform billboardTransform;

    [Tooltip("Pivot the rank billboard should always look at.")]
    [SerializeField]
    private Transform lookAtPivot;

    private void Update()
    {
        if (lookAtPivot)
        {
            // Looks at a point one unit along the pivot's forward, so the billboard copies the
            // pivot's facing rather than pointing at it.
            billboardTransform.LookAt(billboardTransform.position + lookAtPivot.forward, lookAtPivot.up);
        }
    }

    public void SetTarget(Transform target)
    {
        this.lookAtPivot = target;
    }

    public void SetText(string text)
    {
        this.rankLabel.text = text;
    }
}
