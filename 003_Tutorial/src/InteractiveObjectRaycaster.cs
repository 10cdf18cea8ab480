/*
 * Answers whether a screen point hits a given collider or a UI object, caching results per frame.
 * The first query for a camera in a frame raycasts through its point, sorts the hits by distance
 * and stores them. Later queries for that camera in the same frame reuse that list, whatever point
 * they pass. End-of-frame coroutines clear this cache and, in the same way, a single cached UI
 * answer.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public sealed class InteractiveObjectRaycaster : LazyPersistentSingleton<InteractiveObjectRaycaster>
{
    /// <summary>
    /// Hits per camera for the current frame only, keyed by camera and not by point.
    /// </summary>
    private Dictionary<Camera, List<RaycastHit>> frameRaycastInfo = new Dictionary<Camera, List<RaycastHit>>();
    private List<int> uiLayers = new List<int>();

    private bool isUIInteractionChecked;
    private bool isRaycastInfosResetRequested;
    private bool isInteractedWithUI;

    private void Awake()
    {
        // NameToLayer gives -1 for an unknown name, which is still added and matches no object
        // layer.
        RegisterUILayers("UI", "NGUI_UI", "Tutorial", "CommonPopup");
        // Keeps the helper object out of the hierarchy window.
        gameObject.hideFlags = HideFlags.HideInHierarchy;
    }

    public bool IsInteractWith(Camera interactionCamera, Collider interactiveObject, Vector3 interactionPoint, out RaycastHit interactionInfo, bool isEnabledOverlay)
    {
        interactionInfo = default(RaycastHit);

        List<RaycastHit> hits = GetSortedHitsList(interactionCamera, interactionPoint);

        // With overlay, any hit along the ray counts; without it, only the nearest.
        if (isEnabledOverlay)
        {
            foreach (RaycastHit hit in hits)
            {
                if (ReferenceEquals(hit.collider, interactiveObject))
                {
                    interactionInfo = hit;
                    return true;
                }
            }
        }
        else if (hits.Count > 0)
        {
            RaycastHit hit = hits[0];
            if (ReferenceEquals(hit.collider, interactiveObject))
            {
                interactionInfo = hit;
                return true;
            }
        }

        return false;
    }

    public bool IsInteractWithUI(Vector2 gestureStartPosition)
    {
        // Only the first call in a frame raycasts; later calls return its answer even for another
        // position until the end-of-frame reset.
        if (!isUIInteractionChecked)
        {
            isInteractedWithUI = false;
            RaycastHit uiHit = UICameraRaycast(gestureStartPosition);
            Collider uiCollider = uiHit.collider;
            // With no hit the default RaycastHit has a null collider, which reads as false and
            // leaves the result false.
            if (uiCollider)
            { 
                int objectLayer = uiCollider.gameObject.layer;
                isInteractedWithUI = IsUILayer(objectLayer);
            }
            isUIInteractionChecked = true;
            StartCoroutine(WaitAndResetUIInteraction());
        }

        return isInteractedWithUI;
    }

    public void RegisterUILayers(params string[] layers)
    {
        if (layers.Length == 0)
        {
            return;
        }

        foreach (string layerName in layers)
        {
            int layerIndex = LayerMask.NameToLayer(layerName);
            uiLayers.Add(layerIndex);
        }
    }

    static List<RaycastHit> GetRaycastedSortedHits(Camera interactionCamera, Vector3 gestureStartPosition)
    {
        Ray ray = interactionCamera.ScreenPointToRay(gestureStartPosition);
        RaycastHit[] raycastHits = Physics.RaycastAll(ray, Mathf.Infinity);
        List<RaycastHit> hits = new List<RaycastHit>(raycastHits);

        if (raycastHits.Length > 0)
        {
            // Ascending distance puts the nearest hit at index 0, which the non-overlay check
            // relies on.
            hits.Sort((RaycastHit hit1, RaycastHit hit2) => hit1.distance.CompareTo(hit2.distance));
        }

        return hits;
    }

    private static RaycastHit UICameraRaycast(Vector2 gestureStartPosition)
    {
        Ray ray = UICamera.currentCamera.ScreenPointToRay(gestureStartPosition);
        RaycastHit uiHit;
        Physics.Raycast(ray, out uiHit, Mathf.Infinity);
        return uiHit;
    }

    private bool IsUILayer(int layerIndex)
    {
        return uiLayers.Contains(layerIndex);
    }

    private List<RaycastHit> GetSortedHitsList(Camera interactionCamera, Vector3 interactionPoint)
    {
        List<RaycastHit> hits;
        if (!frameRaycastInfo.TryGetValue(interactionCamera, out hits))
        {
            hits = GetRaycastedSortedHits(interactionCamera, interactionPoint);
            frameRaycastInfo.Add(interactionCamera, hits);
            // The flag keeps one clearing coroutine per frame, however many cameras are queried.
            if (!isRaycastInfosResetRequested)
            {
                isRaycastInfosResetRequested = true;
                StartCoroutine(WaitAndResetRaycastInfos());
            }
        }
        return hits;
    }

    IEnumerator WaitAndResetUIInteraction()
    {
        yield return new WaitForEndOfFrame();
        isUIInteractionChecked = false;
    }

    IEnumerator WaitAndResetRaycastInfos()
    {
        yield return new WaitForEndOfFrame();
        isRaycastInfosResetRequested = false;
        frameRaycastInfo.Clear();
    }
}
