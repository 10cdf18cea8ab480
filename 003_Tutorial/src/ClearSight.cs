/*
 * Each frame casts a ray forward from this object and makes every renderer it hits on the
 * transparent-environment layer fade out. It adds an AutoTransparent component on the first hit,
 * and refreshes that component's settings and BeTransparent request on every frame, because the
 * request lapses after one frame.
 */
using UnityEngine;

public sealed class ClearSight : MonoBehaviour
{
    private const string LAYER_NAME = "TransparentEnvironment";

    [SerializeField]
    private float distanceToClear = 5f;

    [SerializeField]
    private float fadeInTimeout = 0.6f;

    [SerializeField]
    private float fadeOutTimeout = 0.2f;

    [SerializeField]
    private float targetTransparency = 0.3f;

    private int layer;

    private void Start()
    {
        // NameToLayer gives a layer number, and the shift turns it into the single-bit mask that
        // RaycastAll expects.
        layer = 1 << LayerMask.NameToLayer(LAYER_NAME);
    }

    private void Update()
    {
        RaycastHit[] hits = Physics.RaycastAll(transform.position, transform.forward, distanceToClear, layer);

        foreach (RaycastHit hit in hits)
        {
            Renderer rend = hit.collider.GetComponent<Renderer>();
            if (rend == null)
            {
                continue;
            }

            AutoTransparent sight = rend.GetComponent<AutoTransparent>();
            if (sight == null)
            {
                sight = rend.gameObject.AddComponent<AutoTransparent>();
            }

            sight.FadeInTimeout = fadeInTimeout;
            sight.FadeOutTimeout = fadeOutTimeout;
            sight.TargetTransparency = targetTransparency;
            sight.BeTransparent();
        }
    }
}
