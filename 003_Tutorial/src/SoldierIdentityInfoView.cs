/*
 * Shows a soldier's identity from a passport: class icon, name, rarity text and a background
 * colored by rarity. Show only stores the passport and hands Redraw to the UIRedraw component. The
 * fields are written when that component invokes Redraw, and the stored passport carries the data
 * across to that callback.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public sealed class SoldierIdentityInfoView : MonoBehaviour
{
    [Tooltip("Label showing soldier's name.")]
    [SerializeField]
    private UILabel soldierNameLabel;

    [Tooltip("Sprite visualizing the soldier's class.")]
    [SerializeField]
    private UISprite soldierClassIcon;

    [Tooltip("Label showing soldier's rarity.")]
    [SerializeField]
    private UILabel soldierRarityLabel;

    [Tooltip("Background of this view.")]
    [SerializeField]
    private UISprite backgroundSprite;

    [Tooltip("Object responsible for animated redraw of the view.")]
    [SerializeField]
    private UIRedraw viewRedraw;

    /// <summary>
    /// Read by the Redraw callback; each Show call replaces it.
    /// </summary>
    private ISoldierPassport soldierPassport;

    public void Show(ISoldierPassport soldierPassport)
    {
        this.soldierPassport = soldierPassport;
        viewRedraw.Redraw(Redraw);
    }

    private void Redraw()
    {
        SetupClassInfo(soldierPassport.Class);
        SetSoldierNameLabel(soldierPassport.Name);
        // The name is always drawn white with a black effect color, whatever the passport holds.
        SetNameColor();
        soldierRarityLabel.text = RarityLocUtils.GetLocalizedName(soldierPassport.Rarity);
        // The rarity label and the background color both derive from the same rarity value, so
        // they always match.
        backgroundSprite.color = RarityUtils.GetColor(soldierPassport.Rarity);
    }

    private void SetupClassInfo(SoldierClass soldierClass)
    {
        string spriteName = SoldierUtils.GetSpriteName(soldierClass);
        soldierClassIcon.TrySetSpritePicture(spriteName, true);
    }

    private void SetSoldierNameLabel(string fullSoldierName)
    {
        soldierNameLabel.text = fullSoldierName;
    }

    private void SetNameColor()
    {
        soldierNameLabel.color = Constants.Colors.WHITE;
        soldierNameLabel.effectColor = Color.black;
    }
}
