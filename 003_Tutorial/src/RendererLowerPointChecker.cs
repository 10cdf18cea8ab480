/*
 * Once initialized, moves this object each late update to a point below the target renderer's
 * bounds centre, at a chosen fraction of the half-height.
 */
using UnityEngine;

public sealed class RendererLowerPointChecker : MonoBehaviour
{
    private Renderer targetRenderer;

    private bool initialized;

    private Transform objectTransform;

    private float yDeltaPercent;

    public void Initialize(Renderer targetRenderer, float yDeltaPercent = 1f)
    {
        initialized = true;
        this.targetRenderer = targetRenderer;
        this.yDeltaPercent = yDeltaPercent;
        objectTransform = transform;
    }

    void LateUpdate()
    {
        if (initialized)
        {
            var targetPosition = targetRenderer.bounds.center;
            // A fraction of 1 lands on the bottom of the bounds; 0.5 lands halfway between centre
            // and bottom.
            targetPosition.y -= targetRenderer.bounds.extents.y * yDeltaPercent;
            objectTransform.position = targetPosition;
        }
    }
}
