/*
 * Draws a targeting arrow by bending its mesh. SetPositions places the arrow at the start point,
 * stretches it to stop short of the target, and curves the vertices ahead of the pivot toward the
 * target direction. IsHighlighted swaps the material colour; both rely on objects taken in Awake.
 */
using UnityEngine;

public sealed class TacticArrow : MonoBehaviour
{
    private const float TARGET_OFFSET = 0.8f;

    [SerializeField]
    private Color highlighColor = Color.green;
    [SerializeField]
    private Color defaultColor = Color.white;

    private bool isHighlighted;

    private Mesh mesh;
    private Material material;

    public bool IsHighlighted
    {
        get
        {
            return isHighlighted;
        }
        set
        {
            isHighlighted = value;
            material.color = isHighlighted ? highlighColor : defaultColor;
        }
    }

    private void Awake()
    {
        mesh = GetComponent<MeshFilter>().mesh;
        material = GetComponent<Renderer>().material;
    }
    
    public void SetPositions(Vector3 start, Vector3 end)
    {
        transform.position = start;

        var targetRay = end - start;
        var magnitude = targetRay.magnitude - TARGET_OFFSET;
        
        // Atan2 gives the full angle of the target direction in the xz plane.
        var angle = Mathf.Atan2(targetRay.z, targetRay.x);
        var cos = Mathf.Cos(angle);
        var sin = Mathf.Sin(angle);

        // Because x is the vertex's x times coef, t below equals that vertex's fraction of the
        // mesh's original length, so the base stays straight and the tip is fully turned.
        var coef = magnitude / mesh.bounds.max.x;

        var vertices = mesh.vertices;

        for (int i = 0; i < vertices.Length; i++)
        {
            if (vertices[i].x > 0)
            {
                var x = vertices[i].x * coef;

                var t = x / magnitude;

                var x0 = Mathf.Lerp(x, cos * x - sin * vertices[i].z, t);
                // Example: with start at the origin and end at (0,0,3.8), magnitude is 3 and the
                // angle is 90 degrees. The tip (3,0) maps to (0,3), and a vertex at (1.5,0) maps
                // to (0.75,0.75), which gives a curve.
                var z0 = Mathf.Lerp(vertices[i].z, sin * x + cos * vertices[i].z, t);

                vertices[i] = new Vector3(x0, vertices[i].y, z0);
            }
        }

        mesh.vertices = vertices;
    }
}
