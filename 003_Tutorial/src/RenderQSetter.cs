/*
 * Gives this object's renderer its own copy of the shared material with a chosen render queue, and
 * destroys that copy along with the component.
 */
using UnityEngine;

public sealed class RenderQSetter : MonoBehaviour
{
    private Material mat;

    [SerializeField]
    private int renderQueue = 3000;

    void Start()
    {
        var r = GetComponent<Renderer>();

        if (r == null)
        {
            ParticleSystem s = GetComponent<ParticleSystem>();
            if (s != null)
            {
                r = s.GetComponent<Renderer>();
            }
        }

        if (r != null)
        {
            // Copying keeps the queue change off the shared material used by other renderers.
            mat = new Material(r.sharedMaterial);
            mat.renderQueue = renderQueue;
            r.material = mat;
        }
    }

    private void OnDestroy()
    {
        if (mat != null)
        {
            Destroy(mat);
        }
    }
}
