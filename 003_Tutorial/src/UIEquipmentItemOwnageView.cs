/*
 * Shows how much of one equipment item the player owns. The display includes the item icon, an
 * optional holder tinted by rarity, and either the trooper carrying the item or an unequipped
 * state. Setup stores the item and the equipped item, builds the views, and sets the count without
 * animation. UpdateCount then chooses the display: with an equipped item it shows upgrade progress
 * against that item's required upgrade count, and otherwise a plain count label, animated by
 * default. The root layout is repositioned after every update.
 */
using Dranera.Troopers.Common;
using Dranera.Utils.Unity.Editor;
using UnityEngine;

public sealed class UIEquipmentItemOwnageView : MonoBehaviour
{
    private const string EQUIPMENT_ITEM_UPGRADE_STATUS_TEXT_MASK = "{0}/";
    private const string COUNT_LABEL_TEXT_MASK = "{0}";

    [Tooltip("Trooper avatar.")]
    [SerializeField]
    private UITrooperCard trooperCard;

    [Tooltip("Equipment item view.")]
    [SerializeField]
    private EquipmentItemUniquenessView equipmentItemUniquenessView;

    [Tooltip("Current equipment item upgrade status.")]
    [SerializeField]
    private UIUpgradableProgressbar itemUpgradeStatus;

    [Tooltip("Label with count of salvaged items of this type the player has in inventory.")]
    [SerializeField]
    private UINumericValueView countLabel;

    [Tooltip("Shows info, if player has soldiers with equipped item of this type.")]
    [SerializeField]
    private Transform equippedRoot;

    [Tooltip("Shows info, if player has no soldiers with equipped item of this type.")]
    [SerializeField]
    private Transform unequippedRoot;

    [Tooltip("Layout of the view root.")]
    [SerializeField]
    private UILayout rootLayout;

    [Tooltip("Label showing text, which tells that the maximal level of equipement has already been acheaved.")]
    [SerializeField]
    private UILabel maxLeveLabel;

    [Tooltip("Upgrade progress bar arrow.")]
    [SerializeField]
    private UISprite progressBarArrow;

    [Tooltip("Holder sprite.")]
    [SerializeField]
    [OptionalProperty]
    private UISprite holderSprite;

    private EquipmentItem equippedItem;
    private EquipmentItem equipmentItem;

    public void Setup(EquipmentItem equipmentItem, int count, SoldierSignature soldier, EquipmentItem equippedItem)
    {
        // Stored before SetupItemTrooperView runs, because that method reads the item's rarity for
        // the holder color.
        this.equipmentItem = equipmentItem;
        this.equippedItem = equippedItem;

        SetupItemView(equipmentItem);
        SetupItemTrooperView(soldier);

        UpdateCount(count, false);        
    }

    public void UpdateCount(int count, bool animated = true)
    {
        // An equipped item switches the count display to the upgrade progress bar, and this path
        // ignores the animated flag.
        if (equippedItem != null)
        {
            SetupUpgradeStatus(equippedItem, count);
        }
        else if (animated)
        {
            countLabel.SetValueAnimated(count, COUNT_LABEL_TEXT_MASK);
        }
        else
        {
            countLabel.SetValue(count, COUNT_LABEL_TEXT_MASK);
        }

        rootLayout.Reposition();
    }

    private void SetupItemView(EquipmentItem equipmentItem)
    {
        equipmentItemUniquenessView.Setup(equipmentItem);
        equipmentItemUniquenessView.HighlightSetIcon();
    }

    private void SetupItemTrooperView(SoldierSignature soldier)
    {
        // The holder sprite is optional; UnityEngine's object bool conversion skips it when it is
        // unset.
        if (holderSprite)
        {
            holderSprite.color = RarityUtils.GetShopHolderColor(equipmentItem.Rarity);
        }

        // A null soldier means no trooper has this item equipped.
        if (soldier != null)
        {
            equippedRoot.gameObject.SetActive(true);
            unequippedRoot.gameObject.SetActive(false);

            trooperCard.Show(soldier, false);
        }
        else
        {
            equippedRoot.gameObject.SetActive(false);
            unequippedRoot.gameObject.SetActive(true);
        }
    }

    private void SetupUpgradeStatus(EquipmentItem equipmentItem, int count)
    {
        // Upgrade availability is visualized only below max level.
        itemUpgradeStatus.IsUpgradeAvailabilityVisualized = !equipmentItem.HasMaxLevel;
        itemUpgradeStatus.SetValue(count, equipmentItem.UpgradeItemsCount, GetItemUpgradeStatusTextMask(equipmentItem.UpgradeItemsCount));

        // At max level the label gets the localized max-level text and the arrow is hidden. Below
        // max level only the arrow is shown, and the label text is left unchanged.
        if (equipmentItem.HasMaxLevel)
        {
            maxLeveLabel.text = Loc.GetTranslation("Soldier", "MaxExperienceOrLevelText");
            progressBarArrow.gameObject.SetActive(false);
        }
        else
        {
            progressBarArrow.gameObject.SetActive(true);
        }
    }

    private string GetItemUpgradeStatusTextMask(int upgradeItemsCount)
    {
        // An upgrade count of 5 gives the mask "{0}/5".
        return EQUIPMENT_ITEM_UPGRADE_STATUS_TEXT_MASK + upgradeItemsCount.ToString();
    }
}
