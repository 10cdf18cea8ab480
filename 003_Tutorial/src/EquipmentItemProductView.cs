/*
 * Shows a soldier equipment product with rarity colors, ownership info and either a price or a
 * sold-out state. base.Initialize already runs the overridden UpdateView, which refreshes the
 * ownage view and the price state before the rarity colors are set. UpdateView also caches the
 * soldier and the equipped item that the buy popup later receives, so the popup sees the values
 * from the latest refresh.
 */
using Dranera.Troopers.Common;
using UnityEngine;

public class EquipmentItemProductView : ShopProductView
{
    [Tooltip("View's background sprite.")]
    [SerializeField]
    private UISprite background;

    [Tooltip("Price holder's sprite.")]
    [SerializeField]
    private UISprite priceHolder;

    [Tooltip("Glow sprite.")]
    [SerializeField]
    private UISprite glowSprite;

    [Tooltip("View representing information about equipment items and it's status in inventory.")]
    [SerializeField]
    private UIEquipmentItemOwnageView equipmentItemOwnageView;

    [Tooltip("Root of the game object with price view.")]
    [SerializeField]
    private Transform priceRoot;

    [Tooltip("Root of the game object with 'Sold Out' label.")]
    [SerializeField]
    private Transform soldOutRoot;

    private SoldierSignature soldierSignature;
    private EquipmentItem equippedItem;

    /// <summary>
    /// CanShow checks only Contents, so this cast throws InvalidCastException if a product with
    /// equipment contents is not an EquipmentProduct.
    /// </summary>
    private EquipmentProduct EquipmentProduct { get { return (EquipmentProduct)Product; } }

    public override void Initialize(ShopProduct product)
    {
        base.Initialize(product);

        SetupRarityColors();
    }

    public override void UpdateView()
    {
        base.UpdateView();

        SetupEquipmentItem();
        SetupPrice();
    }

    public override bool CanShow(ShopProduct product)
    {
        return product.Contents == ShopProductContents.SoldierEquipment;
    }

    protected override void OnAcquiringAvailable()
    {
        PopupManager.ShowEquipmentBuyPopup(EquipmentProduct, soldierSignature, equippedItem);
    }

    void SetupEquipmentItem()
    {   
        soldierSignature = EquipmentProduct.SoldierWithItemEquipped;
        equippedItem = EquipmentProduct.EquippedItemOnBestSoldier;

        equipmentItemOwnageView.Setup(EquipmentProduct.EquipmentItem, EquipmentProduct.OwnedCount, 
            soldierSignature, equippedItem);
    }

    /// <summary>
    /// These colors are set only in Initialize, so later UpdateView calls don't refresh them.
    /// </summary>
    void SetupRarityColors()
    {
        background.color = RarityUtils.GetColor(EquipmentProduct.EquipmentItem.Rarity);
        priceHolder.color = RarityUtils.GetShopColorDark(EquipmentProduct.EquipmentItem.Rarity);
        glowSprite.color = RarityUtils.GetShopGlowColor(EquipmentProduct.EquipmentItem.Rarity);
    }

    void SetupPrice()
    {
        // One or more items left shows the price; zero or fewer shows the sold-out label instead,
        // and the two are never shown together.
        if (EquipmentProduct.ItemsLeft > 0)
        {
            priceRoot.gameObject.SetActive(true);
            soldOutRoot.gameObject.SetActive(false);
        }
        else
        {
            priceRoot.gameObject.SetActive(false);
            soldOutRoot.gameObject.SetActive(true);
        }
    }
}
