using System;
using UnityEngine;

/// <summary>
/// Simple event button which doesn't has ability to change sprites.
/// If Collider of the component is null, the component itself 
/// becomes a receiver of input while the collider is being disabled.
/// </summary>
[AddComponentMenu("Dranera/UI/Controls/UITransparentImageButton")]
public class UITransparentEventButton : UISprite, IUIEventControl
{
    private float colliderEnlargeCoeff = 1.3f;
    private float colliderCenterZOffset = -5f;

    private Vector3 colliderSize;
    private Vector3 colliderCenter;

    /// <summary>
    /// The event occurs with bool true value on press and with false on release.
    /// </summary>
    public event Action<bool> Pressed;

    /// <summary>
    /// The hover event transmits on.
    /// </summary>
    public event Action<bool> Hover;

    /// <summary>
    /// The click event or tap on the control if it wasn't powered.
    /// </summary>
    public event Action Click;

    /// <summary>
    /// Gets or sets a value indicating whether the button is enabled.
    /// </summary>
    /// <value>
    /// If it is true - button switched on.
    /// If it is false - the button look or act disabled.
    /// </value>
    public bool IsEnabled
    {
        get
        {
            // Enabled only when the component is enabled and a collider exists and is enabled.
            return !enabled ? false : 
                (GetComponent<Collider>() != null ? GetComponent<Collider>().enabled : false);
        }

        set
        {
            // Without a collider, the component's enabled flag is toggled instead.
            if (GetComponent<Collider>() != null)
            {
                GetComponent<Collider>().enabled = value;
            }
            else
            {
                enabled = value;
            }
        }
    }

    private void OnPress(bool isPressed)
    {
        if (Pressed != null)
        {
            Pressed(isPressed);
        }

        if (isPressed && GetComponent<Collider>() != null)
        {
            var boxCollider = GetComponent<Collider>() as BoxCollider;
            if (boxCollider != null)
            {
                // The size is saved on each press and restored on release, as with UIEventButton.
                colliderSize = boxCollider.size;
                boxCollider.size = new Vector3(
                    colliderSize.x * colliderEnlargeCoeff,
                    colliderSize.y * colliderEnlargeCoeff,
                    colliderSize.z);

                colliderCenter = boxCollider.center;
                boxCollider.center = new Vector3(
                    colliderCenter.x,
                    colliderCenter.y,
                    colliderCenter.z + colliderCenterZOffset);
            }
        }

        if (!isPressed && GetComponent<Collider>() != null)
        {
            var boxCollider = GetComponent<Collider>() as BoxCollider;
            if (boxCollider != null)
            {
                boxCollider.size = colliderSize;
                boxCollider.center = colliderCenter;
            }
        }
    }

    /// <summary>
    /// Raises the click fired event.
    /// </summary>
    protected virtual void OnClickFired()
    {
        // Click is raised both here and from OnClick, so a subclass calling both would fire it
        // twice.
        if (Click != null)
        {
            Click();
        }
    }

    protected virtual void OnHover(bool isOver)
    {
        if (Hover != null)
        {
            Hover(isOver);
        }
    }

    protected virtual void OnClick()
    {
        if (Click != null)
        {
            Click();
        }
    }
}
