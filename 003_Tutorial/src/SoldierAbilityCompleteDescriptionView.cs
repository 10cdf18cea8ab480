/*
 * Fills a full ability entry with the icon, localized name and localized description of one
 * soldier ability. When a layout is assigned, it then re-lays out the elements.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierAbilityCompleteDescriptionView : SoldierAbilityView
{
    [Tooltip("Icon visualizing the soldier ability.")]
    [SerializeField]
    private UISprite iconSprite;

    [Tooltip("Label showing name of the ability.")]
    [SerializeField]
    private UILabel abilityNameLabel;

    [Tooltip("Label showing description of the ability.")]
    [SerializeField]
    private UILabel abilityDescriptionLabel;

    [Tooltip("Object responsible for layout of the view elements.")]
    [Dranera.Utils.Unity.Editor.OptionalProperty]
    [SerializeField]
    private UILayout layout;

    public override void Setup(SoldierAbility ability)
    {
        iconSprite.TrySetSpritePicture(SoldierAbilitiesUtils.GetSpriteName(ability.Name), true);
        abilityDescriptionLabel.text = SoldierAbilitiesLocUtils.GetLocalizedDescription(ability);
        abilityNameLabel.text = SoldierAbilitiesLocUtils.GetLocalizedName(ability.Name);
        // The layout is an optional reference, so leaving it empty just skips repositioning.
        // Repositioning comes after the labels are set, so it works with their new texts.
        if (layout)
        {
            layout.Reposition();
        }
    }
}
