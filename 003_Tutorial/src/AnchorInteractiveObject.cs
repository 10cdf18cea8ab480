/*
 * Turns a tap on a linked interactive object into an AnchorSelected event that carries the
 * configured camera anchor and the tap's world-space point. Awake subscribes to the tap, the tap
 * handler builds the event arguments, and OnAnchorSelected raises the event.
 */
using System;
using UnityEngine;

public sealed class AnchorInteractiveObject : MonoBehaviour
{

    [SerializeField]
    private CameraAnchor anchor;

    [SerializeField]
    private TapInteractiveObject interactiveObject;

    public event Action<CameraAnchorSelectedEventArgs> AnchorSelected;

    private void Awake()
    {
        interactiveObject.Tap += InteractiveObject_Tap;
    }

    private void OnAnchorSelected(CameraAnchorSelectedEventArgs e)
    {
        // Copying the delegate to a local before the null check means a listener that unsubscribes
        // between the check and the call cannot cause a null invocation; with no listeners nothing
        // happens.
        Action<CameraAnchorSelectedEventArgs> handler = AnchorSelected;
        if (handler != null) handler(e);
    }

    private void InteractiveObject_Tap(ObjectInteractionEventArgs e)
    {
        CameraAnchorSelectedEventArgs anchorArgs = new CameraAnchorSelectedEventArgs(anchor, e.GlobalInteractionPoint);
        OnAnchorSelected(anchorArgs);
    }

    /// <summary>
    /// Immutable payload: the anchor and point are set in the constructor and only read afterwards.
    /// </summary>
    public sealed class CameraAnchorSelectedEventArgs
    {

        public CameraAnchorSelectedEventArgs(CameraAnchor anchor, Vector3 point)
        {
            Anchor = anchor;
            InteractionPoint = point;
        }

        public CameraAnchor Anchor { get; private set; }

        public Vector3 InteractionPoint { get; private set; }
    }
}
