/*
 * Shows the item's abilities in a fixed array of views, highlighting those the next upgrade
 * changes when the item can be upgraded now.
 */
using Dranera.Troopers.Common;


using UnityEngine;

public sealed class PopupEquipmentInfoAbilitiesView : MonoBehaviour
{
    [Tooltip("Array of views visualizing soldier ability.")]
    [SerializeField]
    private UpgradableEquipmentAbilityView[] abilityViews;

    public void Setup(EquipmentItemFittingRoom itemFittingRoom)
    {
        var itemAbilities = itemFittingRoom.Item.Abilities;
        var upgradableAbilities = itemFittingRoom.GetEquipmentItemUpgradableAbilities();

        // Views map to abilities by index. With 4 views and 2 abilities, views 0 and 1 are filled
        // and views 2 and 3 hidden; abilities beyond the array length are not shown.
        for (int i = 0; i < abilityViews.Length; i++)
        {
            var abilityView = abilityViews[i];

            if (i < itemAbilities.Count)
            {
                var ability = itemAbilities[i];
                bool abilityWillBeUpgraded = upgradableAbilities.Contains(ability.Name);

                abilityView.gameObject.SetActive(true);
                abilityView.Setup(ability, itemFittingRoom.IsItemForUpgrade && abilityWillBeUpgraded);
            }
            else
            {
                abilityView.gameObject.SetActive(false);
            }
        }
    }
}
