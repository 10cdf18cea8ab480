// Stand-in for NGUI: UIButton, here only whether the button takes clicks (its collider is on).
using UnityEngine;

/// <summary>
/// A button; whether it is enabled is whether its collider is, so a disabled button gets no clicks.
/// </summary>
public class UIButton : MonoBehaviour
{
    public bool isEnabled
    {
        get
        {
            Collider collider = GetComponent<Collider>();
            return enabled && collider != null && collider.enabled;
        }
        set
        {
            Collider collider = GetComponent<Collider>();
            if (collider != null)
            {
                collider.enabled = value;
            }
            else
            {
                enabled = value;
            }
        }
    }
}
