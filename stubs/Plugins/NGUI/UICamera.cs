// Stand-in for NGUI: UICamera, delivers the player's clicks and drags on UI objects as NGUI's messages.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI's event source. The engine has no screen to hit, so the host names the object that the
/// finger lands on: Tap and Drag send that object NGUI's messages (OnPress, OnSelect, OnClick, OnDragStart,
/// OnDrag, OnDrop, OnDragEnd) by SendMessage, with currentTouch, currentCamera and lastHit set as NGUI sets
/// them while an event is delivered. An object is reached only when it is active and has an enabled
/// collider.
/// </summary>
public class UICamera : MonoBehaviour
{
    /// <summary>One finger: how far it has moved since it came down.</summary>
    public class MouseOrTouch
    {
        public Vector2 totalDelta;
    }

    /// <summary>The enabled UI cameras.</summary>
    internal static readonly List<UICamera> list = new List<UICamera>();

    /// <summary>The touch whose event is delivered now.</summary>
    public static MouseOrTouch currentTouch;

    /// <summary>The hit of the last event.</summary>
    public static RaycastHit lastHit;

    /// <summary>The object under the finger.</summary>
    internal static GameObject hoveredObject;

    private static Camera mCurrentCamera;
    private static GameObject mSelected;

    /// <summary>The camera of the last event, or else the first enabled UI camera's.</summary>
    public static Camera currentCamera
    {
        get
        {
            if (mCurrentCamera != null)
            {
                return mCurrentCamera;
            }
            return list.Count > 0 ? list[0].cachedCamera : null;
        }
    }

    internal Camera cachedCamera
    {
        get { return GetComponent<Camera>(); }
    }

    /// <summary>
    /// The host's tap on the object: press, select, release and click, as NGUI delivers a touch that does
    /// not move. False (and nothing sent) when the object cannot be hit.
    /// </summary>
    public static bool Tap(GameObject go)
    {
        MouseOrTouch touch = Press(go);
        if (touch == null)
        {
            return false;
        }
        currentTouch = touch;
        Notify(go, "OnPress", false);
        Notify(go, "OnClick", null);
        currentTouch = null;
        return true;
    }

    /// <summary>
    /// The host's drag of the object by delta (screen pixels), let go over dropTarget (null: over nothing):
    /// press, OnDragStart, OnDrag, OnDrop on the target, OnDragEnd and release, with no click. False (and
    /// nothing sent) when the object cannot be hit.
    /// </summary>
    public static bool Drag(GameObject go, Vector2 delta, GameObject dropTarget)
    {
        MouseOrTouch touch = Press(go);
        if (touch == null)
        {
            return false;
        }
        currentTouch = touch;
        Notify(go, "OnDragStart", null);
        touch.totalDelta += delta;
        Notify(go, "OnDrag", delta);
        hoveredObject = dropTarget;
        if (dropTarget != null)
        {
            Collider collider = dropTarget.GetComponent<Collider>();
            if (collider != null)
            {
                lastHit = MakeHit(collider);
            }
            Notify(dropTarget, "OnDrop", go);
        }
        Notify(go, "OnDragEnd", null);
        Notify(go, "OnPress", false);
        currentTouch = null;
        return true;
    }

    protected virtual void OnEnable()
    {
        list.Add(this);
    }

    protected virtual void OnDisable()
    {
        list.Remove(this);
    }

    /// <summary>Sends the message (with the argument, when not null) to the object's scripts, if it is active.</summary>
    private static void Notify(GameObject go, string funcName, object obj)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return;
        }
        if (obj == null)
        {
            go.SendMessage(funcName, SendMessageOptions.DontRequireReceiver);
        }
        else
        {
            go.SendMessage(funcName, obj, SendMessageOptions.DontRequireReceiver);
        }
    }

    /// <summary>
    /// Starts a touch on the object: sets the statics, sends OnPress(true) and moves the selection to it
    /// (OnSelect(false) to the object that had it, OnSelect(true) to this one).
    /// </summary>
    private static MouseOrTouch Press(GameObject go)
    {
        if (go == null || !go.activeInHierarchy)
        {
            return null;
        }
        Collider collider = go.GetComponent<Collider>();
        if (collider == null || !collider.enabled)
        {
            return null;
        }
        Camera camera = NGUITools.FindCameraForLayer(go.layer);
        mCurrentCamera = camera != null ? camera : currentCamera;
        var touch = new MouseOrTouch();
        lastHit = MakeHit(collider);
        hoveredObject = go;
        currentTouch = touch;
        Notify(go, "OnPress", true);
        if (mSelected != go)
        {
            GameObject previous = mSelected;
            mSelected = go;
            Notify(previous, "OnSelect", false);
            Notify(go, "OnSelect", true);
        }
        return touch;
    }

    /// <summary>The hit of a ray straight into the screen (along +z) through the collider's centre.</summary>
    private static RaycastHit MakeHit(Collider collider)
    {
        Vector3 centre = collider.bounds.center;
        var ray = new Ray(centre - new Vector3(0f, 0f, 100000f), Vector3.forward);
        foreach (RaycastHit hit in Physics.RaycastAll(ray, Mathf.Infinity, 1 << collider.gameObject.layer))
        {
            if (hit.collider == collider)
            {
                return hit;
            }
        }
        return default(RaycastHit);
    }
}
