/*
 * Tints the game object to follow an event button's state, tweening toward a color set for each
 * state. Handlers are attached in OnEnable and detached in OnDisable, and enabling snaps straight
 * to the normal or disabled color. Hover and press events change the color only while the button
 * is enabled, and ending either one returns to the normal color.
 */
using UnityEngine;

public sealed class UIButtonColorBehaviour : MonoBehaviour
{
    [SerializeField]
    private UIEventButton targetButton;

    [SerializeField]
    private Color32 defaultColor = Constants.Colors.WHITE;

    [SerializeField]
    private Color32 hoverColor = Constants.Colors.WHITE;

    [SerializeField]
    private Color32 pressedColor = Constants.Colors.WHITE;

    [SerializeField]
    private Color32 disabledColor = Constants.Colors.WHITE;

    [SerializeField]
    private float duration = 0.2f;

    private void OnEnable()
    {
        AddEventHandlers();

        var state = targetButton.IsEnabled ? State.Normal : State.Disabled;
        UpdateColor(state, true);
    }

    private void OnDisable()
    {
        RemoveEventHandlers();
    }

    private void AddEventHandlers()
    {
        targetButton.Pressed += Button_Pressed;
        targetButton.Hover += Button_Hover;
        targetButton.ActiveStateChanged += Button_ActiveStateChanged;
    }

    private void RemoveEventHandlers()
    {
        targetButton.Pressed -= Button_Pressed;
        targetButton.Hover -= Button_Hover;
        targetButton.ActiveStateChanged -= Button_ActiveStateChanged;
    }

    private void UpdateColor(State buttonState, bool instant)
    {
        TweenColor tweenColor;

        switch (buttonState)
        {
            case State.Hover:
                tweenColor = TweenColor.Begin(gameObject, duration, hoverColor);
                break;
            case State.Pressed:
                tweenColor = TweenColor.Begin(gameObject, duration, pressedColor);
                break;
            case State.Disabled:
                tweenColor = TweenColor.Begin(gameObject, duration, disabledColor);
                break;
            // Normal and any other state use the default color.
            default:
                tweenColor = TweenColor.Begin(gameObject, duration, defaultColor);
                break;
        }

        // An instant change jumps the tween to its target color and disables it, so no transition
        // plays.
        if (instant && tweenColor != null)
        {
            tweenColor.value = tweenColor.to;
            tweenColor.enabled = false;
        }
    }

    private void Button_ActiveStateChanged()
    {
        var state = targetButton.IsEnabled ? State.Normal : State.Disabled;
        UpdateColor(state, false);
    }

    private void Button_Hover(bool isOver)
    {
        // While the button is disabled, hover and press are ignored so the disabled color stays.
        if (targetButton.IsEnabled)
        {
            var state = isOver ? State.Hover : State.Normal;
            UpdateColor(state, false);
        }
    }

    private void Button_Pressed(bool isPressed)
    {
        if (targetButton.IsEnabled)
        {
            var state = isPressed ? State.Pressed : State.Normal;
            UpdateColor(state, false);
        }
    }

    enum State
    {
        Normal,
        Hover,
        Pressed,
        Disabled
    }
}
