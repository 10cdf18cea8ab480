using UnityEngine;

/// <summary>
/// The class represents the red round icon with any single sliced number inside.
/// If counter is less or equals zero - it will be hidden.
/// </summary>
public sealed class UISlicedCounter : MonoBehaviour
{
    [SerializeField]
    private UILabel label;
    [SerializeField]
    private string counterPrefix = string.Empty;

    /// <summary>
    /// Updates the counter. If value is less or equals zero - the counter will be hidden.
    /// </summary>
    /// <param name="count">The new count value.</param>
    public void Show(int count)
    {
        // The prefix goes in front of the number; braces inside it would break the format.
        Show(count, counterPrefix + "{0}");
    }

    /// <summary>
    /// Updates the counter. If value is less or equals zero - the counter will be hidden.
    /// </summary>
    /// <param name="count">The new count value.</param>
    /// <param name="countFormat">String format pattern of the counter count value.
    /// For instance: "{0}"
    /// </param>
    public void Show(int count, string countFormat)
    {
        // A count of zero or less deactivates the whole counter object.
        if (count > 0)
        {
            gameObject.SetActive(true);
            label.text = string.Format(countFormat, count);
        }
        else
        {
            gameObject.SetActive(false);
        }
    }
}
