/*
 * Draws one training badge stack: its icon, formatted count and rarity-colored backgrounds. It
 * also remembers the badge and count it last showed. TrainingBadgeSlot reads these to decide on
 * redraws and count animations. ResetBadge clears them without changing the visuals.
 */
using Dranera.Utils.Unity.Editor;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class TrainingBadgeStackView : MonoBehaviour
{
    [Tooltip("Sprite showing the badge.")]
    [SerializeField]
    private UISprite badgeSprite;

    [Tooltip("Label visualizing the count of the item.")]
    [SerializeField]
    private UILabel countLabel;

    [Tooltip("Background widget of the group view.")]
    [SerializeField]
    private UIWidget background;

    [Tooltip("Background widget of the information about group.")]
    [OptionalProperty]
    [SerializeField]
    private UIWidget infoBackground;

    [Tooltip("Determinate background behavior for item with common rarity.")]
    [SerializeField]
    private bool showBackgroundForCommonRarity = true;

    public TrainingBadge Badge { get; private set; }
    public int BadgesCount { get; private set; }

    public void SetBadgeStackView(InventoryItemStack<TrainingBadge> badgeStack)
    {
        Badge = badgeStack.Item;

        SetIcon(Badge);
        ShowQuantity(badgeStack.Count);
        SetupBackground(badgeStack.Item);
    }

    public void ResetBadge()
    {
        Badge = null;
        BadgesCount = 0;
    }

    private void SetIcon(TrainingBadge badge)
    {
        // The sprite name comes from TrainingUtils for this badge.
        badgeSprite.TrySetSpritePicture(TrainingUtils.GetSpriteName(badge), true);
    }

    private void SetupBackground(TrainingBadge badge)
    {
        background.color = RarityUtils.GetColor(badge.Rarity);
        // Common badges get a background only when showBackgroundForCommonRarity is set. Every
        // other rarity always shows it, tinted by rarity.
        background.enabled = ((badge.Rarity != Rarity.Common) || (showBackgroundForCommonRarity));

        // infoBackground is optional, so it is tinted only when assigned.
        if (infoBackground) 
        {
            infoBackground.color = RarityUtils.GetInventoryColorDark(badge.Rarity);
        }
    }

    private void ShowQuantity(int quantity)
    {
        // Stored so the slot can compare an incoming count with the one currently shown.
        BadgesCount = quantity;
        countLabel.text = InventoryLocUtils.GetItemsCountFormatted(quantity);
    }
}
