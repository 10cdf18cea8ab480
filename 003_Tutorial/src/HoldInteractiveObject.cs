/*
 * Raises HoldStarted when a finger touching this object stays down for holdDelay seconds, and
 * HoldFinished when that finger lifts or leaves the object. A finger down schedules
 * StartHoldTracking by name; a finger up or an early drag cancels the pending call. Once holding,
 * a coroutine polls the tracked finger every 0.3 s and ends the hold as soon as that finger is up
 * or no longer over the object.
 */
using System;
using System.Collections;
using UnityEngine;

public sealed class HoldInteractiveObject : InteractiveObject
{
    [Tooltip("Delay to start holding")]
    [SerializeField]
    private float holdDelay;

    [Tooltip("Finger move distance while holding to cancel")]
    [SerializeField]
    private float fingerErrorDistance = 0.1f;

    /// <summary>
    /// Index of the latest finger that touched down while the camera was enabled; the poll and the
    /// finger-up check follow only this finger.
    /// </summary>
    private int currentGestureFingerIndex;
    private bool isHeldDown;

    public event Action HoldStarted;
    public event Action HoldFinished;

    private bool IsPopupBlockInput
    {
        get
        {
            return PopupManager.IsActiveAtLeastOne || CommonPopupManager.Instance.IsActiveAtLeastOne();
        }
    }

    private void OnEnable()
    {
        FingerGestures.OnFingerUp += FingerGestures_OnFingerUp;
        FingerGestures.OnFingerDown += FingerGestures_OnFingerDown;
        FingerGestures.OnFingerDragMove += FingerGestures_OnFingerDragBegin;
    }

    private void OnDisable()
    {
        FingerGestures.OnFingerUp -= FingerGestures_OnFingerUp;
        FingerGestures.OnFingerDown -= FingerGestures_OnFingerDown;
        FingerGestures.OnFingerDragMove -= FingerGestures_OnFingerDragBegin;
    }

    // Common Methods

    private void ProcessFingerDown(Vector2 fingerPos)
    {
        if (IsInteractWithMe(fingerPos) && !IsPopupBlockInput)
        {
            // Invoke finds the method by its name string, so renaming StartHoldTracking means
            // changing this string and both CancelInvoke calls.
            Invoke("StartHoldTracking", holdDelay);
        }
    }

    private void StartHoldTracking()
    {
        StartCoroutine(PingFingerPositionCoroutine());
        isHeldDown = true;
        OnHoldStarted();
    }

    private void FinishHoldTracking()
    {
        if (isHeldDown)
        {
            // StopAllCoroutines ends the polling coroutine and any other coroutine on this
            // component; the isHeldDown guard makes HoldFinished fire once per hold.
            StopAllCoroutines();
            isHeldDown = false;
            OnHoldFinished();
        }
    }

    private IEnumerator PingFingerPositionCoroutine(float pingInterval = 0.3f)
    {
        while (true)
        {
            yield return new WaitForSeconds(pingInterval);
            FingerGestures.Finger finger = FingerGestures.GetFinger(currentGestureFingerIndex);
            if (!finger.IsDown || !IsInteractWithMe(finger.Position))
            {
                FinishHoldTracking();
                yield break;
            }
        }
    }

    // Events

    private void FingerGestures_OnFingerDown(int fingerIndex, Vector2 fingerPos)
    {
        if (IsCameraEnabled)
        {
            currentGestureFingerIndex = fingerIndex;
            ProcessFingerDown(fingerPos);
        }
    }

    private void FingerGestures_OnFingerUp(int fingerIndex, Vector2 fingerPos, float timeHeldDown)
    {
        // Any finger lift cancels a pending start, whichever finger it is.
        CancelInvoke("StartHoldTracking");

        if (isHeldDown && fingerIndex == currentGestureFingerIndex)
        {
            FinishHoldTracking();
        }
    }

    private void FingerGestures_OnFingerDragBegin(int fingerIndex, Vector2 fingerPos, Vector2 startPos)
    {
        // Before a hold begins, the pending start is cancelled once the reported start position's
        // magnitude exceeds fingerErrorDistance.
        if (!isHeldDown && startPos.magnitude > fingerErrorDistance)
        {
            CancelInvoke("StartHoldTracking");
        }
    }

    // Event Handlers

    private void OnHoldStarted()
    {
        Action handler = HoldStarted;
        if (handler != null)
        {
            handler();
        }
    }

    private void OnHoldFinished()
    {
        Action handler = HoldFinished;
        if (handler != null)
        {
            handler();
        }
    }
}
