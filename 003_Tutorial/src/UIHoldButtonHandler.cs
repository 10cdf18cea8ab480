/*
 * Turns a held event button into repeated Pressed events, and also raises Released and
 * StrongPress. A press records its time. Update then fires Pressed once the hold exceeds 0.2 s,
 * and again each time more than 0.1 s has passed since the last fire. A horizontal drag beyond 10
 * units stops the repetition and makes the next release silent, and a strong press ends the hold
 * and suppresses Released.
 */
using UnityEngine;

public class UIHoldButtonHandler : MonoBehaviour
{
    [Tooltip("Targe ui button.")]
    [SerializeField]
    private UIEventButton targetButton;

    public event System.Action Pressed;
    public event System.Action Released;
    public event System.Action StrongPress;

    private bool isButtonPressed;
    private float lastPressTime;
    private float lastEventFireTime;
    private float dragDelta;
    private bool isDragging;
    private bool wasStrongPressed;

    private float HORIZONTAL_DRAG_THRESHOLD = 10f;
    private float pressTimeThreshold = 0.2f;
    private float eventFireInterval = 0.1f;

    private void Awake()
    {
        targetButton.Pressed += TargetButton_Pressed;
        targetButton.StrongPress += TargetButton_StrongPress;
    }

    private void OnDisable()
    {
        isButtonPressed = false;
        isDragging = false;
    }

    private void Update()
    {
        // Real time is used, so the timing ignores time scale. For a press at 5.0 s, the first
        // fire comes on the first frame after 5.2 s.
        if (isButtonPressed
            && !isDragging
            && Time.realtimeSinceStartup - lastPressTime > pressTimeThreshold
            && Time.realtimeSinceStartup - lastEventFireTime > eventFireInterval)
        {
            lastEventFireTime = Time.realtimeSinceStartup;
            OnPressed();
        }
    }

    private void TargetButton_Pressed(bool isPressed)
    {
        isButtonPressed = isPressed;

        // The release that ends a drag only clears the drag flag and raises no Released.
        if (isDragging)
        {
            isDragging = false;
            return;
        }

        if (isButtonPressed)
        {
            wasStrongPressed = false;
            lastPressTime = Time.realtimeSinceStartup;
        }
        else if (!wasStrongPressed)
        {
            OnReleased();
        }
    }

    private void TargetButton_StrongPress()
    {
        isButtonPressed = false;
        wasStrongPressed = true;

        OnStrongPress();
    }

    private void OnDrag(Vector2 delta)
    {
        // Only the horizontal component accumulates, and it resets to zero only when the threshold
        // is crossed.
        dragDelta += delta.x;
        if (Mathf.Abs(dragDelta) > HORIZONTAL_DRAG_THRESHOLD)
        {
            isDragging = true;
            dragDelta = 0;
        }
    }

    private void OnPressed()
    {
        var handler = Pressed;
        if (handler != null) handler();
    }

    private void OnReleased()
    {
        var handler = Released;
        if (handler != null) handler();
    }

    private void OnStrongPress()
    {
        var handler = StrongPress;
        if (handler != null) handler();
    }
}
