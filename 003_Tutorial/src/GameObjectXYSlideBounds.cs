/*
 * Holds an axis-aligned X/Y rectangle that ClampPosition uses to restrict a position. An optional
 * wider "stretched" rectangle extends it on each side by the spring extensions. The bounds come
 * lazily from the two optional edge transforms on the first ClampPosition call, or on every gizmo
 * draw in edit mode, or explicitly from either SetBounds overload. isLocalMovement selects local
 * or world coordinates for reading the edges and pivot, so callers must pass positions in the same
 * space. Clamped results always take Z from the pivot.
 */
using System.Collections.Generic;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class GameObjectXYSlideBounds : MonoBehaviour
{
    [Tooltip("Position and \"forward\" vector (treated as normal vector) specify the movement plane of the camera.")]
    [SerializeField]
    private Transform movementPlanePivot;

    [Tooltip("Projection of the position of this transform onto the movement plane specify one horizontal and one vertical movement bounds.")]
    [OptionalProperty]
    [SerializeField]
    private Transform boundingEdge1;

    [Tooltip("Projection of the position of this transform onto the movement plane specify one horizontal and one vertical movement bounds.")]
    [OptionalProperty]
    [SerializeField]
    private Transform boundingEdge2;

    [Tooltip("Value indicating whether the object should be slided locally.")]
    [SerializeField]
    private bool isLocalMovement;

    [Tooltip("Maximal x-axis extra value change beyond bounds.")]
    [SerializeField]
    private float maxSpringXAxisExtension;

    [Tooltip("Maximal y-axis extra value change beyond bounds.")]
    [SerializeField]
    private float maxSpringYAxisExtension;

    private bool isInitialized;
    private Vector3 initialPivot;

    /// <summary>
    /// Until bounds are set up, every axis is effectively unbounded.
    /// </summary>
    private float maxX = float.MaxValue;
    private float minX = float.MinValue;

    private float minY = float.MinValue;
    private float maxY = float.MaxValue;

    /// <summary>
    /// Example: maxX 10 with an extension of 2 gives 12. Adding a small extension to float.MaxValue
    /// leaves it unchanged, so an unbounded side stays unbounded.
    /// </summary>
    private float MaxXStretched
    {
        get
        {
            return maxX + maxSpringXAxisExtension;
        }
    }

    private float MinXStretched
    {
        get
        {
            return minX - maxSpringXAxisExtension;
        }
    }

    private float MaxYStretched
    {
        get
        {
            return maxY + maxSpringYAxisExtension;
        }
    }

    private float MinYStretched
    {
        get
        {
            return minY - maxSpringYAxisExtension;
        }
    }

    public bool IsLocal
    {
        get
        {
            return isLocalMovement;
        }
    }

    #region Unity messages
    /// <summary>
    /// Unity calls this when the component is reset in the editor; it clears the references so no
    /// stale edges are used.
    /// </summary>
    private void Reset()
    {
        movementPlanePivot = null;
        boundingEdge2 = boundingEdge1 = null;
    }

    private void OnDrawGizmos()
    {
        // In edit mode the bounds are rebuilt on every draw, so the gizmo follows edges while they
        // are being moved; in play mode the cached bounds are drawn.
        if (!Application.isPlaying)
        {
            Initialize();
        }

        DrawMovementRectangle();
    }
    #endregion

    #region Public methods
    public void SetBounds(Vector3 vertex1, Vector3 vertex2)
    {
        // The two vertices can be any opposite corners, because SetupMovementBounds takes the min
        // and max per axis. initialPivot is also refreshed from movementPlanePivot if it is
        // assigned.
        var newBounds = new[] { vertex1, vertex2 };
        SetupMovementBounds(newBounds);
        isInitialized = true;
    }

    /// <summary>
    /// Sets a rectangle centred on pivot, e.g. pivot x 10 and width 4 gives x from 8 to 12.
    /// </summary>
    public void SetBounds(Vector3 pivot, float width, float height)
    {
        // Unlike the other overload, this sets the pivot, and therefore the Z of clamped results,
        // directly from the argument.
        initialPivot = pivot;

        minX = pivot.x - (width / 2f);
        maxX = pivot.x + (width / 2f);

        minY = pivot.y - (height / 2f);
        maxY = pivot.y + (height / 2f);
        isInitialized = true;
    }

    public Vector3 ClampPosition(Vector3 position, bool extendedBounds)
    {
        // Initialization happens once; later moves of the edge transforms are ignored in play mode
        // unless SetBounds is called.
        if (!isInitialized)
        {
            Initialize();
        }

        if (extendedBounds)
        {
            return GetClampedPositionStretched(position);
        }

        return GetClampedPositionRigid(position);
    }
    #endregion

    #region Private methods
    private void Initialize()
    {
        // The list holds 0, 1 or 2 points, depending on which edges are assigned.
        var bounds = new List<Vector3>(2);
        if (boundingEdge1)
        {
            bounds.Add(isLocalMovement ? boundingEdge1.localPosition : boundingEdge1.position);
        }

        if (boundingEdge2)
        {
            bounds.Add(isLocalMovement ? boundingEdge2.localPosition : boundingEdge2.position);
        }

        SetupMovementBounds(bounds.ToArray());

        isInitialized = true;
    }

    private void SetupMovementBounds(Vector3[] bounds)
    {
        // Without a pivot transform, initialPivot keeps its previous value, or zero.
        if (movementPlanePivot)
        {
            initialPivot = isLocalMovement ? movementPlanePivot.localPosition : movementPlanePivot.position;
        }

        if (bounds.Length == 2)
        {
            var x0 = bounds[0].x;
            var x1 = bounds[1].x;

            var y0 = bounds[0].y;
            var y1 = bounds[1].y;

            minX = Mathf.Min(x0, x1);
            maxX = Mathf.Max(x0, x1);

            minY = Mathf.Min(y0, y1);
            maxY = Mathf.Max(y0, y1);
        }
        else if (bounds.Length == 1)
        {
            var bound = bounds[0];
            if (bound.x > initialPivot.x)
            {
                maxX = bound.x;
                minX = float.MinValue;
            }
            else
            {
                minX = bound.x;
                maxX = float.MaxValue;
            }

            if (bound.y > initialPivot.y)
            {
                maxY = bound.y;
                minY = float.MinValue;
            }
            else
            {
                minY = bound.y;
                maxY = float.MaxValue;
            }
        }
        else
        {
            // With no edges, the rectangle collapses to the point (0, 0), so every clamp returns X
            // and Y of zero.
            minY = maxY = minX = maxX = 0f;
        }
    }

    private Vector3 GetClampedPositionRigid(Vector3 position)
    {
        var xClamped = Mathf.Clamp(position.x, minX, maxX);
        var yClamped = Mathf.Clamp(position.y, minY, maxY);

        // Z is replaced by the pivot's Z, so results always lie in the pivot's plane.
        return new Vector3(xClamped, yClamped, initialPivot.z);
    }

    private Vector3 GetClampedPositionStretched(Vector3 position)
    {
        var xClamped = Mathf.Clamp(position.x, MinXStretched, MaxXStretched);
        var yClamped = Mathf.Clamp(position.y, MinYStretched, MaxYStretched);

        return new Vector3(xClamped, yClamped, initialPivot.z);
    }

    private void DrawMovementRectangle()
    {
        DrawMovementRectangleRigid();
        DrawMovementRectangleStretched();
    }

    private void DrawMovementRectangleRigid()
    {
        Gizmos.color = Color.cyan;
        // In local mode the corners are treated as local to this component's transform and
        // converted to world space for drawing.
        if (isLocalMovement)
        {
            var leftBottomCorner = transform.TransformPoint(new Vector3(minX, minY, initialPivot.z));
            var leftTopCorner = transform.TransformPoint(new Vector3(minX, maxY, initialPivot.z));
            var rightBottomCorner = transform.TransformPoint(new Vector3(maxX, minY, initialPivot.z));
            var rightTopCorner = transform.TransformPoint(new Vector3(maxX, maxY, initialPivot.z));

            Gizmos.DrawLine(leftBottomCorner, rightBottomCorner);
            Gizmos.DrawLine(rightBottomCorner, rightTopCorner);
            Gizmos.DrawLine(rightTopCorner, leftTopCorner);
            Gizmos.DrawLine(leftTopCorner, leftBottomCorner);
        }
        else
        {
            var leftBottomCorner = new Vector3(minX, minY, initialPivot.z);
            var leftTopCorner = new Vector3(minX, maxY, initialPivot.z);
            var rightBottomCorner = new Vector3(maxX, minY, initialPivot.z);
            var rightTopCorner = new Vector3(maxX, maxY, initialPivot.z);

            Gizmos.DrawLine(leftBottomCorner, rightBottomCorner);
            Gizmos.DrawLine(rightBottomCorner, rightTopCorner);
            Gizmos.DrawLine(rightTopCorner, leftTopCorner);
            Gizmos.DrawLine(leftTopCorner, leftBottomCorner);
        }
    }

    private void DrawMovementRectangleStretched()
    {
        Gizmos.color = Color.magenta;
        if (isLocalMovement)
        {
            var leftBottomCorner = transform.TransformPoint(new Vector3(MinXStretched, MinYStretched, initialPivot.z));
            var leftTopCorner = transform.TransformPoint(new Vector3(MinXStretched, MaxYStretched, initialPivot.z));
            var rightBottomCorner = transform.TransformPoint(new Vector3(MaxXStretched, MinYStretched, initialPivot.z));
            var rightTopCorner = transform.TransformPoint(new Vector3(MaxXStretched, MaxYStretched, initialPivot.z));

            Gizmos.DrawLine(leftBottomCorner, rightBottomCorner);
            Gizmos.DrawLine(rightBottomCorner, rightTopCorner);
            Gizmos.DrawLine(rightTopCorner, leftTopCorner);
            Gizmos.DrawLine(leftTopCorner, leftBottomCorner);
        }
        else
        {
            var leftBottomCorner = new Vector3(MinXStretched, MinYStretched, initialPivot.z);
            var leftTopCorner = new Vector3(MinXStretched, MaxYStretched, initialPivot.z);
            var rightBottomCorner = new Vector3(MaxXStretched, MinYStretched, initialPivot.z);
            var rightTopCorner = new Vector3(MaxXStretched, MaxYStretched, initialPivot.z);

            Gizmos.DrawLine(leftBottomCorner, rightBottomCorner);
            Gizmos.DrawLine(rightBottomCorner, rightTopCorner);
            Gizmos.DrawLine(rightTopCorner, leftTopCorner);
            Gizmos.DrawLine(leftTopCorner, leftBottomCorner);
        }
    }
    #endregion
}
