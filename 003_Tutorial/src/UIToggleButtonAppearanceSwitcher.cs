/*
 * Switches a control between two child objects: activeAppearance shows when IsActive is true and
 * inactiveAppearance when it is false. MatchToggleState copies the linked UIToggle's value. The
 * objects change only when IsActive is set, not at startup.
 */
using UnityEngine;

public class UIToggleButtonAppearanceSwitcher : UIControlAppearanceSwitcher
{
    [SerializeField]
    private GameObject activeAppearance;

    [SerializeField]
    private GameObject inactiveAppearance;

    [SerializeField]
    private UIToggle toggle;

    private bool isActive = true;

    public override bool IsActive
    {
        get
        {
            return this.isActive;
        }
        set
        {
            this.isActive = value;
            UpdateState();
        }
    }

    public void MatchToggleState()
    {
        this.IsActive = this.toggle.value;
    }

    private void UpdateState()
    {
        this.activeAppearance.SetActive(this.isActive);
        this.inactiveAppearance.SetActive(!this.isActive);
    }
}
