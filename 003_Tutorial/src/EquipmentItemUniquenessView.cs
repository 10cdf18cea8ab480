using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// Shows what sets one equipment item apart from another: its icon, rarity, level and set.
/// </summary>
public sealed class EquipmentItemUniquenessView : MonoBehaviour
{
    [Tooltip("Sprite showing the icon of the equipment item.")]
    [SerializeField]
    private UISprite icon;

    [Tooltip("Background coloured after the rarity of the item.")]
    [SerializeField]
    private UISprite rarityBackground;

    [Tooltip("Label showing the level of the item; hidden for salvaged items.")]
    [SerializeField]
    private UILabel levelLabel;

    [Tooltip("Sprite showing the set the item belongs to.")]
    [SerializeField]
    private UISprite setIcon;

    [Tooltip("Color of the set icon.")]
    [SerializeField]
    private Color setIconColor = Color.white;

    [Tooltip("Color of the set icon when the item completes its set.")]
    [SerializeField]
    private Color highlightedSetIconColor = Color.white;

    /// <summary>
    /// Shows the item with its set icon not highlighted.
    /// </summary>
    public void Setup(EquipmentItem item)
    {
        icon.TrySetSpritePicture(EquipmentUtils.GetSpriteName(item.Name), true);
        rarityBackground.color = RarityUtils.GetColor(item.Rarity);

        // Levels are counted from 0, so the displayed level is one higher.
        bool isSalvaged = item.Level == EquipmentItem.SALVAGED_ITEM_LEVEL;
        levelLabel.gameObject.SetActive(!isSalvaged);
        levelLabel.text = SoldierSkillsLocUtils.GetLocalizedLevel(item.Level + 1);

        setIcon.TrySetSpritePicture(EquipmentUtils.GetEquipmentFilterSpriteName(item.SetName), true);
        setIcon.color = setIconColor;
    }

    public void HighlightSetIcon()
    {
        setIcon.color = highlightedSetIconColor;
    }
}
