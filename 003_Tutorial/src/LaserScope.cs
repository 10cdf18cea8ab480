using UnityEngine;

/// <summary>
/// A laser sight's beam: each frame it reaches forward to the first thing in its way (or its full
/// length), passing through the layers it is told to ignore. The beam is stretched along its own
/// forward axis.
/// </summary>
public sealed class LaserScope : MonoBehaviour
{
    [Tooltip("The beam's length when nothing is in its way.")]
    [SerializeField]
    private float maxLength = 30f;

    private int hitLayerMask = ~0;

    public void SetIgnoreLayers(params string[] layerNames)
    {
        int ignoredMask = 0;
        foreach (var layerName in layerNames)
        {
            int layer = LayerMask.NameToLayer(layerName);
            if (layer >= 0)
            {
                ignoredMask |= 1 << layer;
            }
        }

        hitLayerMask = ~ignoredMask;
    }

    private void Update()
    {
        RaycastHit hit;
        float length = Physics.Raycast(transform.position, transform.forward, out hit, maxLength, hitLayerMask)
            ? hit.distance
            : maxLength;

        var scale = transform.localScale;
        transform.localScale = new Vector3(scale.x, scale.y, length);
    }
}
