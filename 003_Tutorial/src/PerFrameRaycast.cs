/*
 * Each frame casts a ray forward from this object and keeps the nearest hit whose layer is not in
 * the ignore list; GetHitInfo returns it, or a default RaycastHit with no collider when nothing
 * valid was hit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PerFrameRaycast : MonoBehaviour
{
    private RaycastHit hitInfo;
    private Transform myTransform;
    private List<int> aimIgnoreLayers;

    private void Awake()
    {
        myTransform = transform;
    }

    private void Update()
    {
        Raycast();
    }

    public void SetIgnoreLayers(params string[] ignoreLayers)
    {
        // Unknown layer names map to -1 through NameToLayer and so never match a real layer.
        aimIgnoreLayers = new List<int>(ignoreLayers.Length);
        for (int i = 0; i < ignoreLayers.Length; i++)
        {
            var layerName = ignoreLayers[i];
            var layer = LayerMask.NameToLayer(layerName);
            aimIgnoreLayers.Add(layer);
        }
    }

    public RaycastHit GetHitInfo()
    {
        return hitInfo;
    }

    private void Raycast()
    {
        hitInfo = new RaycastHit();

        // RaycastAll returns hits in no guaranteed order, hence the sort by distance below.
        var hits = Physics.RaycastAll(myTransform.position, myTransform.forward, Mathf.Infinity);
        var validHits = new List<RaycastHit>(hits);

        if (aimIgnoreLayers != null && aimIgnoreLayers.Count > 0)
        {
            for (int i = 0; i < validHits.Count; i++)
            {
                var hit = validHits[i];
                var ignoreLayer = hit.transform.gameObject.layer;
                if (aimIgnoreLayers.Contains(ignoreLayer))
                {
                    validHits.Remove(hit);
                    // Steps back so the element shifted into this index is checked too.
                    i--;
                }
            }
        }

        if (validHits.Count > 0)
        {
            validHits.Sort((RaycastHit hit1, RaycastHit hit2) =>
            {
                return hit1.distance.CompareTo(hit2.distance);
            });
            hitInfo = validHits[0];
        }
    }
}
