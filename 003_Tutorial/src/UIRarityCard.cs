using System;
using Dranera.Troopers.Common;
using UnityEngine;

public class UIRarityCard : MonoBehaviour
{
    /// <summary>Description of rarity.</summary>
    [SerializeField]
    private UILabel rarityLabel;

    /// <summary>Color of background of card.</summary>
    [SerializeField]
    private UISprite background;

    /// <summary>
    /// Method sets as description as color of card by rarity.
    /// </summary>
    /// <param name="rarity">Type of rarity.</param> 
    public void Setup(Rarity rarity)
    {
        // Text and background are both chosen by rarity alone.
        rarityLabel.text = RarityLocUtils.GetLocalizedName(rarity);
        background.color = RarityUtils.GetColor(rarity);
    }
}
