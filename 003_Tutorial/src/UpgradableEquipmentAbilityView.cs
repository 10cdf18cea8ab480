/*
 * Draws one equipment ability and marks whether the next upgrade will change it, by playing an
 * animation and switching the background to a highlight color.
 */
using Dranera.Troopers.Common;


using UnityEngine;
using Dranera.Utils.Unity;

public sealed class UpgradableEquipmentAbilityView : MonoBehaviour
{
    [Tooltip("Object responsible for visualization of the soldier ability.")]
    [SerializeField]
    private SoldierAbilityView abilityView;

    [Tooltip("Animation which must play to indicate that the ability will be upgraded together with the equipment item.")]
    [SerializeField]
    private UIControlAnimation upgradableAnimation;

    [Tooltip("Background widget of the view.")]
    [SerializeField]
    private UIWidget backgroundWidget;

    /// <summary>
    /// Both colors default to white, so the highlight shows no color change until they are set in
    /// the inspector.
    /// </summary>
    [Tooltip("Color of the background if the ability will not be upgraded together with the equipment item.")]
    [SerializeField]
    private Color defaultBackgroundColor = Color.white;

    [Tooltip("Color of the background if the ability will be upgraded together with the equipment item.")]
    [SerializeField]
    private Color upgradableAbilityBackgroundColor = Color.white;

    public void Setup(SoldierAbility ability, bool willBeUpgraded)
    {
        abilityView.Setup(ability);

        if (willBeUpgraded)
        {
            upgradableAnimation.Play();
            backgroundWidget.color = upgradableAbilityBackgroundColor;
        }
        else
        {
            // The animation is stopped and the default color restored explicitly because the same
            // view is set up again, for example after an upgrade, and would otherwise keep the
            // previous highlight.
            upgradableAnimation.Stop();
            backgroundWidget.color = defaultBackgroundColor;
        }
    }
}
