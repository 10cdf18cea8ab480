// Stand-in for NGUI: UIDragDropItem, an item that the player drags and drops (the drag-drop callbacks).
using UnityEngine;

/// <summary>
/// A draggable item. A drag that starts on it picks it up: its collider (or button) is switched off and
/// its scroll-view dragging paused, then OnDragDropStart; each drag moves it (OnDragDropMove); letting go
/// calls OnDragDropRelease with the object under the finger, which puts it under the drop container found
/// there, or back where it was, has its grid or table placed again, and ends with OnDragDropEnd.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
    public enum Restriction
    {
        None,
        Angle,
    }

    public Restriction restriction = Restriction.None;

    public bool interactable = true;

    protected Transform mTrans;
    protected Transform mParent;
    protected Collider mCollider;

    /// <summary>The item's 2D collider: the engine stand-in has no 2D physics, so there is none (null).</summary>
    protected Behaviour mCollider2D;

    protected UIButton mButton;
    protected UIDragScrollView mDragScrollView;
    protected UIGrid mGrid;
    protected UITable mTable;
    protected UICamera.MouseOrTouch mTouch;
    protected bool mDragging;

    protected virtual void Awake()
    {
        mTrans = transform;
        mCollider = GetComponent<Collider>();
        mButton = GetComponent<UIButton>();
        mDragScrollView = GetComponent<UIDragScrollView>();
    }

    /// <summary>Nothing to do each frame: the touch's messages drive the drag.</summary>
    protected virtual void Update()
    {
    }

    protected virtual void OnPress(bool isPressed)
    {
        if (!interactable)
        {
            return;
        }
        if (isPressed)
        {
            mTouch = UICamera.currentTouch;
        }
    }

    /// <summary>Picks the item up when the drag is the touch that pressed it (a restriction is the subclass's to apply).</summary>
    protected virtual void OnDragStart()
    {
        if (!interactable || !enabled || mTouch != UICamera.currentTouch)
        {
            return;
        }
        StartDragging();
    }

    public virtual void StartDragging()
    {
        if (!interactable || mDragging)
        {
            return;
        }
        mDragging = true;
        if (mDragScrollView != null)
        {
            mDragScrollView.enabled = false;
        }
        if (mButton != null)
        {
            mButton.isEnabled = false;
        }
        else if (mCollider != null)
        {
            mCollider.enabled = false;
        }
        else if (mCollider2D != null)
        {
            mCollider2D.enabled = false;
        }
        mParent = mTrans.parent;
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);
        OnDragDropStart();
    }

    protected virtual void OnDrag(Vector2 delta)
    {
        if (interactable && mDragging && enabled)
        {
            OnDragDropMove(delta);
        }
    }

    protected virtual void OnDragEnd()
    {
        if (interactable && mDragging && enabled)
        {
            OnDragDropRelease(UICamera.hoveredObject);
        }
    }

    protected virtual void OnDragDropStart()
    {
    }

    /// <summary>Moves the item with the finger.</summary>
    protected virtual void OnDragDropMove(Vector2 delta)
    {
        mTrans.localPosition += new Vector3(delta.x, delta.y);
    }

    /// <summary>Drops the item on the surface: into the drop container there, or back to where it came from.</summary>
    protected virtual void OnDragDropRelease(GameObject surface)
    {
        if (mButton != null)
        {
            mButton.isEnabled = true;
        }
        else if (mCollider != null)
        {
            mCollider.enabled = true;
        }
        else if (mCollider2D != null)
        {
            mCollider2D.enabled = true;
        }
        UIDragDropContainer container = surface != null ? NGUITools.FindInParents<UIDragDropContainer>(surface) : null;
        if (container != null)
        {
            mTrans.SetParent(container.reparentTarget != null ? container.reparentTarget : container.transform);
            Vector3 position = mTrans.localPosition;
            position.z = 0f;
            mTrans.localPosition = position;
        }
        else
        {
            mTrans.SetParent(mParent);
        }
        mParent = mTrans.parent;
        mGrid = NGUITools.FindInParents<UIGrid>(mParent);
        mTable = NGUITools.FindInParents<UITable>(mParent);
        if (mDragScrollView != null)
        {
            Invoke("EnableDragScrollView", 0.001f);
        }
        NGUITools.MarkParentAsChanged(gameObject);
        if (mTable != null)
        {
            mTable.repositionNow = true;
        }
        if (mGrid != null)
        {
            mGrid.repositionNow = true;
        }
        OnDragDropEnd();
    }

    protected virtual void OnDragDropEnd()
    {
        mDragging = false;
    }

    protected void EnableDragScrollView()
    {
        if (mDragScrollView != null)
        {
            mDragScrollView.enabled = true;
        }
    }
}
