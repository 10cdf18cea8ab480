/*
 * Raises Swipe with the finger's total displacement when a recognised swipe started on this
 * object. The swipe gesture and the finger lift can arrive in either order, so each handler checks
 * the other's flag. If the swipe comes first, the finger lift raises the event; if the lift comes
 * first, the swipe handler raises it with the stored delta.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(BoxCollider))]
public sealed class SwipeInteractiveObject : InteractiveObject, ISwipeTracker
{
    private Vector2 swipeStartPosition;
    private Vector2 swipeDelta;
    private bool isSwiped;
    private bool isFingerUp = true;

    public event Action<Vector2> Swipe;

    private void OnEnable()
    {
        FingerGestures.OnSwipe += FingerGestures_OnSwipe;
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
    }

    private void OnDisable()
    {
        FingerGestures.OnSwipe -= FingerGestures_OnSwipe;
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
    }

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        swipeStartPosition = fingerPos;
        isSwiped = false;
        isFingerUp = false;
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Displacement since the last finger down: down at (100, 200) and up at (300, 210) gives
        // (200, 10); finger indices are not compared.
        swipeDelta = fingerPos - swipeStartPosition;
        isFingerUp = true;
        if (isSwiped)
        {
            OnSwipe(swipeDelta);
        }
    }

    private void FingerGestures_OnSwipe(Vector2 startPos, FingerGestures.SwipeDirection direction, float velocity)
    {
        if (IsCameraEnabled)
        {
            ProcessSwipe(startPos);
        }
    }

    private void ProcessSwipe(Vector2 startPos)
    {
        if (IsInteractWithMe(startPos))
        {
            isSwiped = true;
            if (isFingerUp)
            {
                OnSwipe(swipeDelta);
            }
        }
    }

    private void OnSwipe(Vector2 delta)
    {
        Action<Vector2> handler = Swipe;
        if (handler != null)
        {
            handler(delta);
        }
    }
}
