using UnityEngine;

/// <summary>
/// Helpers over the engine's vector types.
/// </summary>
public static class UnityExtension
{
    public static Vector3 AddX(Vector3 vector, float x)
    {
        return new Vector3(vector.x + x, vector.y, vector.z);
    }

    /// <summary>
    /// The plane through the point that holds both given directions.
    /// </summary>
    public static Plane CreatePlane(Vector3 point, Vector3 firstDirection, Vector3 secondDirection)
    {
        return new Plane(Vector3.Cross(firstDirection, secondDirection).normalized, point);
    }
}
