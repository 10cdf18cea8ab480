using System;
using UnityEngine;

public sealed class UISwipeControl : MonoBehaviour, ISwipeTracker
{
    [Tooltip("Value indicating whether the object is currently interactive.")]
    [SerializeField]
    private bool isInteractive = true;
    [SerializeField]
    private float swipeDelta = 1f;
    /// <summary>
    /// Only the last drag delta is kept, so the swipe reflects the final frame of motion, not the
    /// whole distance.
    /// </summary>
    private Vector2 lastSwipeDelta;

    /// <summary>
    /// Event occures when swipe maked. 
    /// Passes length of the swipe as Vector2 structure.
    /// </summary>
    public event Action<Vector2> Swipe;

    /// <summary>
    /// Value indicating whether this object is currently interactive.
    /// </summary>
    public bool IsInteractive
    {
        get
        {
            return isInteractive;
        }

        set
        {
            isInteractive = value;
        }
    }

    private void OnDrag(Vector2 delta)
    {
        if (isInteractive)
        {
            lastSwipeDelta = delta;
        }
    }

    private void OnPress(bool isDown)
    {
        if (IsInteractive)
        {
            if (isDown)
            {
                // Reset on press so that a stale delta from an earlier drag cannot fire.
                lastSwipeDelta = Vector2.zero;
            }
            else if (lastSwipeDelta.sqrMagnitude > swipeDelta)
            {
                OnSwipe(lastSwipeDelta);
            }
        }
    }

    private void OnSwipe(Vector2 delta)
    {
        if (Swipe != null)
        {
            Swipe(delta);
        }
    }
}
