/*
 * Draws a line in immediate-mode GUI by stretching and rotating a shared 1×1 texture. GUI matrix
 * and color are saved and restored, so any OnGUI caller gets its state back.
 */
using UnityEngine;

public static class UnityGUIUtils
{
    private static Texture2D lineTex;

    public static void DrawLine(Vector2 pointA, Vector2 pointB, Color color, float width = 4f)
    {
        Matrix4x4 matrix = GUI.matrix;
        if (lineTex == null)
        {
            lineTex = new Texture2D(1, 1);
        }
        Color currColor = GUI.color;

        GUI.color = color;

        // Vector3.Angle gives 0 to 180 degrees. GUI y grows downward, so the sign is flipped when
        // B lies above A. For example, A(0,0) to B(10,10) rotates +45° and the length is about
        // 14.14.
        float angle = Vector3.Angle(pointB - pointA, Vector2.right);

        if (pointA.y > pointB.y)
        {
            angle = -angle;
        }

        GUIUtility.ScaleAroundPivot(new Vector2((pointB - pointA).magnitude, width), new Vector2(pointA.x, pointA.y + 0.5f));
        GUIUtility.RotateAroundPivot(angle, pointA);
        GUI.DrawTexture(new Rect(pointA.x, pointA.y, 1, 1), lineTex);

        GUI.matrix = matrix;
        GUI.color = currColor;
    }
}
