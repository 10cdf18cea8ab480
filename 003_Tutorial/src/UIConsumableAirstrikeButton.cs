/*
 * Adds airstrike target-picking visuals to the consumable button. Reset hides the glow, background
 * and label, selection shows glow and a tinted background, and locking recolors the background,
 * shows the label and hides the dynamic content.
 */
using UnityEngine;

public class UIConsumableAirstrikeButton : UIConsumableButton
{
    [SerializeField]
    private UISprite glowSprite; //surrounds button

    [SerializeField]
    private UISprite coloredBackground; //colored sprite underneath consumable button sprite

    [SerializeField]
    private Color targetSelectionColor;

    [SerializeField]
    private Color targetLockedColor;

    [SerializeField]
    private UILabel unsetLabel; //shown when locked an under coloredBackround

    public void ResetState()
    {
        glowSprite.gameObject.SetActive(false);
        coloredBackground.gameObject.SetActive(false);
        unsetLabel.gameObject.SetActive(false);

        SetDynamicContentActive(true);
    }

    public void SetTargetSelectionState()
    {
        glowSprite.gameObject.SetActive(true);
        coloredBackground.gameObject.SetActive(true);
        coloredBackground.color = targetSelectionColor;
    }

    public void SetTargetLockedState()
    {
        // The background is only recolored here, not activated, so it is visible only if target
        // selection turned it on first.
        coloredBackground.color = targetLockedColor;
        unsetLabel.gameObject.SetActive(true);
        SetDynamicContentActive(false);
    }
}
