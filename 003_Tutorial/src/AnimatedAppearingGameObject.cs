using UnityEngine;

/// <summary>
/// Base class for game objects which can be shown with an appearing animation and hidden.
/// </summary>
public abstract class AnimatedAppearingGameObject : MonoBehaviour
{
    public abstract bool IsVisible { get; }

    public abstract void Show(bool isAnimated);

    public abstract void Hide();
}
