/*
 * Base for components that respond to touches on their own collider as seen through a linked
 * camera. Hit tests go to a shared raycaster singleton. A touch counts only when this collider is
 * hit and, if blocking by UI is on, no object on a UI layer lies under the same screen point.
 */
using UnityEngine;

[RequireComponent(typeof(Collider))]
public abstract class InteractiveObject : MonoBehaviour
{
    [Tooltip("Value indicating whether the object is currently interactive.")]
    [SerializeField]
    private bool isInteractive = true;

    [Tooltip("Value indicating whether the interaction should not be handled if some UI object has been tapped at the moment of interaction.")]
    [SerializeField]
    private bool isBlockedByUI = true;

    [Tooltip("Value indicating whether the gesture should be recognized if collider of the game object is overlapped by another one.")]
    [SerializeField]
    private bool isEnabledOverlay;

    [Tooltip("Object responsible for linking the interactive object with the camera, which handles interaction.")]
    [SerializeField]
    private CameraLinker cameraLinker;

    private Collider myCollider;

    public bool IsInteractive
    {
        get
        {
            return isInteractive;
        }

        set
        {
            // Also toggles the collider, so a non-interactive object is no longer found by
            // raycasts.
            MyCollider.enabled = isInteractive = value;
        }
    }

    public bool IsBlockedByUI
    {
        get
        {
            return isBlockedByUI;
        }

        set
        {
            isBlockedByUI = value;
        }
    }

    public bool IsEnabledOverlay
    {
        get
        {
            return isEnabledOverlay;
        }

        set
        {
            isEnabledOverlay = value;
        }
    }

    /// <summary>
    /// False, with a logged warning, when no camera is linked, so subclasses ignore input instead
    /// of raycasting without a camera.
    /// </summary>
    protected bool IsCameraEnabled
    {
        get
        {
            if (InteractiveCamera)
            {
                return InteractiveCamera.enabled && InteractiveCamera.gameObject.activeInHierarchy;
            }
            else
            {
                Logger.LogWarning(string.Format("Interactive object \"{0}/{1}\" has no assigned interaction camera.", transform.parent.name, gameObject.name));
                return false;
            }
        }
    }

    private Collider MyCollider
    {
        get
        {
            if (myCollider == null)
            {
                myCollider = GetComponent<Collider>();
            }
            return myCollider;
        }
    }

    private Camera InteractiveCamera
    {
        get
        {
            return cameraLinker.Camera;
        }
    }

    private InteractiveObjectRaycaster Raycaster
    {
        get
        {
            return LazyPersistentSingleton<InteractiveObjectRaycaster>.Instance;
        }
    }

    /// <summary>
    /// With overlay enabled the object matches even behind other colliders; otherwise only as the
    /// nearest hit.
    /// </summary>
    protected bool IsInteractWithMe(Vector3 interactionPoint, out RaycastHit interactionInfo)
    {
        return Raycaster.IsInteractWith(InteractiveCamera, MyCollider, interactionPoint, out interactionInfo, isEnabledOverlay);
    }

    protected bool IsInteractWithUI(Vector2 gestureStartPosition)
    {
        return Raycaster.IsInteractWithUI(gestureStartPosition);
    }

    protected bool IsInteractWithMe(Vector2 gestureStartPosition)
    {
        RaycastHit hit;
        // The Vector2 converts to a Vector3 with z 0, selecting the raycasting overload.
        bool isSwiped = IsInteractWithMe(gestureStartPosition, out hit);
        // Short-circuit evaluation runs the UI raycast only when blocking by UI is on.
        bool isBlocked = isBlockedByUI && IsInteractWithUI(gestureStartPosition);
        return isSwiped && !isBlocked;
    }
}
