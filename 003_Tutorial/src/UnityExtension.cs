using System.Linq;
using UnityEngine;

/// <summary>
/// Helpers over the engine's vectors and transforms.
/// </summary>
public static class UnityExtension
{
    public static Vector3 AddX(this Vector3 vector, float x)
    {
        return new Vector3(vector.x + x, vector.y, vector.z);
    }

    public static Vector3 AddY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, vector.y + y, vector.z);
    }

    public static Vector3 AddZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, vector.z + z);
    }

    /// <summary>
    /// Whether the point is in front of the camera and within its view.
    /// </summary>
    public static bool IsVisible(this Vector3 point, Camera camera)
    {
        Vector3 viewportPoint = camera.WorldToViewportPoint(point);
        return viewportPoint.z > 0f
            && viewportPoint.x >= 0f && viewportPoint.x <= 1f
            && viewportPoint.y >= 0f && viewportPoint.y <= 1f;
    }

    /// <summary>
    /// Whether the engine has destroyed the object, which then compares equal to null while the
    /// reference is still held.
    /// </summary>
    public static bool IsDestroyed(this Object obj)
    {
        return obj == null;
    }

    /// <summary>
    /// Whether every coordinate is a finite number.
    /// </summary>
    public static bool IsValid(this Vector3 vector)
    {
        return IsFinite(vector.x) && IsFinite(vector.y) && IsFinite(vector.z);
    }

    /// <summary>
    /// The point where the line through the origin along lineDirection meets the line through this
    /// point along projectionDirection; the nearest point of the first line when the two are parallel.
    /// </summary>
    public static Vector2 Project(this Vector2 point, Vector2 lineDirection, Vector2 projectionDirection)
    {
        float denominator = Cross(lineDirection, projectionDirection);
        if (System.Math.Abs(denominator) < 1e-6f)
        {
            float lengthSquared = lineDirection.x * lineDirection.x + lineDirection.y * lineDirection.y;
            float along = lengthSquared > 0f ? (point.x * lineDirection.x + point.y * lineDirection.y) / lengthSquared : 0f;
            return lineDirection * along;
        }

        return lineDirection * (Cross(point, projectionDirection) / denominator);
    }

    /// <summary>
    /// The plane through the point that holds both given directions.
    /// </summary>
    public static Plane CreatePlane(Vector3 point, Vector3 firstDirection, Vector3 secondDirection)
    {
        return new Plane(Vector3.Cross(firstDirection, secondDirection).normalized, point);
    }

    /// <summary>
    /// Puts the transform at the pivot: world position and rotation when isGlobal, else local ones.
    /// </summary>
    public static void SetPivot(this Transform transform, PivotInfo pivot, bool isGlobal = false)
    {
        if (isGlobal)
        {
            transform.position = pivot.Position;
            transform.rotation = pivot.Rotation;
        }
        else
        {
            transform.localPosition = pivot.Position;
            transform.localRotation = pivot.Rotation;
        }
    }

    /// <summary>
    /// Makes the transform a child of the parent, at the parent's origin.
    /// </summary>
    public static void Anchor(this Transform transform, Transform parent)
    {
        transform.Anchor(parent, PivotInfo.Origin);
    }

    /// <summary>
    /// Makes the transform a child of the parent, at the pivot given in the parent's space.
    /// </summary>
    public static void Anchor(this Transform transform, Transform parent, PivotInfo localPivot)
    {
        transform.SetParent(parent, false);
        transform.SetPivot(localPivot);
    }

    /// <summary>
    /// Back to the parent's origin: no local offset, rotation or scale.
    /// </summary>
    public static void Reset(this Transform transform)
    {
        transform.localPosition = Vector3.zero;
        transform.localRotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Back to the parent's origin (isLocal), or to the world's origin with no rotation; the scale
    /// is reset either way.
    /// </summary>
    public static void Reset(this Transform transform, bool isLocal)
    {
        if (isLocal)
        {
            transform.Reset();
            return;
        }

        transform.position = Vector3.zero;
        transform.rotation = Quaternion.identity;
        transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Puts the transform where the pivot transform is, in world space.
    /// </summary>
    public static void SetGlobalPivot(this Transform transform, Transform pivot)
    {
        transform.position = pivot.position;
        transform.rotation = pivot.rotation;
    }

    public static void SetLayerRecursively(this Transform transform, int layer)
    {
        transform.gameObject.layer = layer;
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).SetLayerRecursively(layer);
        }
    }

    /// <summary>
    /// The direct children, in order.
    /// </summary>
    public static Transform[] GetFirstGenerationChildren(this Transform transform)
    {
        var children = new Transform[transform.childCount];
        for (int i = 0; i < children.Length; i++)
        {
            children[i] = transform.GetChild(i);
        }

        return children;
    }

    /// <summary>
    /// The component of the first direct child that has one, or null.
    /// </summary>
    public static T GetFirstChildComponent<T>(this Transform transform) where T : Component
    {
        return transform.GetFirstGenerationChildren()
            .Select(child => child.GetComponent<T>())
            .FirstOrDefault(component => component != null);
    }

    public static void DestroyChildren(this Transform transform)
    {
        foreach (Transform child in transform.GetFirstGenerationChildren())
        {
            Object.Destroy(child.gameObject);
        }
    }

    private static bool IsFinite(float value)
    {
        return !float.IsNaN(value) && !float.IsInfinity(value);
    }

    private static float Cross(Vector2 first, Vector2 second)
    {
        return first.x * second.y - first.y * second.x;
    }
}
