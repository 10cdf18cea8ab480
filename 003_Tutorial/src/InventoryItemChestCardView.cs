/*
 * Card for an inventory-item reward. Setup fills a description label tinted by the card's rarity,
 * then runs the base card setup. The card uses the inventory count format and plays the reward bop
 * sound when collected.
 */
using Dranera.Troopers.Common;
using Dranera.Unity.Extension;
using UnityEngine;
using UnityEngine.Serialization;

public class InventoryItemChestCardView : ChestCardView
{
    [FormerlySerializedAs("rarityLabel")]
    [SerializeField]
    private UILabel descriptionLabel = null;

    [SerializeField]
    private Rarity rarity = Rarity.Common;

    public Rarity Rarity
    {
        get { return rarity; }
    }

    public void Setup(string iconName, string name, int count, string description)
    {
        descriptionLabel.text = description;
        descriptionLabel.color = RarityUtils.GetColor(Rarity);

        base.Setup(iconName, name, count);
    }

    public override void Hide()
    {
        base.Hide();
        // The description label's alpha is set to 0 along with the base hide; Setup here does not
        // change alpha back.
        descriptionLabel.alpha = 0;
    }

    protected override string GetCountFormat()
    {
        return InventoryLocUtils.GetItemsCountFormat();
    }

    protected override void PlayCollectSFX()
    {
        PersistentGenericSingleton<AudioController>.Instance.PlayUISfx(AudioKeys.UISfx.RewardBop);
    }
}
