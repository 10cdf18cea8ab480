/*
 * Fills a compact ability entry with the localized short description and the ability's icon. The
 * icon is then scaled by iconScale, which is 0.7 unless changed in the inspector.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierAbilityShortDescriptionView : SoldierAbilityView
{
    [Tooltip("Icon visualizing the soldier ability.")]
    [SerializeField]
    private UISprite iconSprite;

    [Tooltip("Label showing description of the ability.")]
    [SerializeField]
    private UILabel abilityDescriptionLabel;

    [Tooltip("Scale of the icon of an ability.")]
    [SerializeField]
    private float iconScale = 0.7f;

    public override void Setup(SoldierAbility ability)
    {
        var description = SoldierAbilitiesLocUtils.GetLocalizedShortDescription(ability);
        abilityDescriptionLabel.text = description;

        iconSprite.TrySetSpritePicture(SoldierAbilitiesUtils.GetSpriteName(ability.Name), true);
        // The scale is applied after the sprite picture is set, on every Setup call.
        iconSprite.SetWidgetScale(iconScale);
    }
}
