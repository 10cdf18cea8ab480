using UnityEngine;

/// <summary>
/// A progress bar of the items gathered for an upgrade; once there are enough it can show that the
/// upgrade is available.
/// </summary>
public sealed class UIUpgradableProgressbar : MonoBehaviour
{
    [Tooltip("Bar showing the gathered items as a part of the required ones.")]
    [SerializeField]
    private UIProgressBar progressBar;

    [Tooltip("Label showing the gathered items through the text mask.")]
    [SerializeField]
    private UILabel valueLabel;

    [Tooltip("Object shown while the upgrade is available.")]
    [SerializeField]
    private GameObject upgradeAvailableMark;

    private bool isUpgradeAvailabilityVisualized = true;
    private int value;
    private int maxValue;

    /// <summary>
    /// Sets whether an available upgrade is shown; an item that cannot be upgraded any more does
    /// not show it.
    /// </summary>
    public bool IsUpgradeAvailabilityVisualized
    {
        set
        {
            isUpgradeAvailabilityVisualized = value;
            UpdateUpgradeAvailableMark();
        }
    }

    /// <summary>
    /// Shows the value out of the maximum; the label's only format item is the value, e.g. "{0}/5".
    /// </summary>
    public void SetValue(int value, int maxValue, string textMask)
    {
        this.value = value;
        this.maxValue = maxValue;

        progressBar.value = maxValue > 0 ? Mathf.Clamp01((float)value / maxValue) : 1f;
        valueLabel.text = string.Format(textMask, value);
        UpdateUpgradeAvailableMark();
    }

    private void UpdateUpgradeAvailableMark()
    {
        upgradeAvailableMark.SetActive(isUpgradeAvailabilityVisualized && value >= maxValue);
    }
}
