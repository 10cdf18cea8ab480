/*
 * Popup for buying equipment items, either one at a time or all at once. Setup stores the product
 * and fills the caption, ownership view, item stack and items-left label. Refresh then chooses
 * between the purchase buttons and a sold-out view based on ItemsLeft. Each buy button pops the
 * stack, sets the acquiring type, calls Acquire, refreshes and animates the count, and the stack's
 * Completed event then updates the owned count. A successful login resets the stack and hides the
 * popup.
 */
using Dranera.Unity;
using UnityEngine;

using SoldierSignature = Dranera.Troopers.Common.SoldierSignature;
using EquipmentAcquiringType = EquipmentAcquiringFlow.EquipmentAcquiringType;

public sealed class PopupBuyEquipment : Popup
{
    /// <summary>
    /// The mask is a bare placeholder, so the items-left label shows only the number.
    /// </summary>
    private const string COUNT_LABEL_TEXT_MASK = "{0}";
    private const float DISABLED_ITEM_ALPHA = 0.4f;
    private const int START_DEPTH = 52;

    [Tooltip("Items left lfbel.")]
    [SerializeField]
    private UINumericValueView itemsLeftLabel;

    [Tooltip("Label for buying one item.")]
    [SerializeField]
    private UILabel buyOneLabel;

    [Tooltip("Price for one item.")]
    [SerializeField]
    private UIPriceConsumeConfirmation buyOnePrice;

    [Tooltip("Label for buying all items.")]
    [SerializeField]
    private UILabel buyAllLabel;

    [Tooltip("Price for buying all items.")]
    [SerializeField]
    private UIPriceConsumeConfirmation buyAllPrice;

    [Tooltip("View with equipment item presentation and its' status.")]
    [SerializeField]
    private UIEquipmentItemOwnageView equipmentItemOwnageView;

    [Tooltip("View with items stack.")]
    [SerializeField]
    private ItemsStackView itemsStackView;

    [Tooltip("Root with all buttons.")]
    [SerializeField]
    private GameObject buttonsRoot;

    [Tooltip("Root with sold out label.")]
    [SerializeField]
    private GameObject soldOutRoot;

    [Tooltip("Panel with equipment item view.")]
    [SerializeField]
    private UIPanel equipmentPanel;

    [Tooltip("Root layout.")]
    [SerializeField]
    private UILayout layout;

    private EquipmentProduct equipmentProduct;

    private void Start()
    {
        buyOnePrice.PriceConsumeConfirmed += BuyOneButton_Click;
        buyAllPrice.PriceConsumeConfirmed += BuyAllButton_Click;
        itemsStackView.Completed += ItemsStackView_Completed;

        // Subscribed in Start and removed in OnDestroy, so the login subscription lasts only as
        // long as this popup.
        GameContext.Game.AuthorizationController.LoginSucceeded += AuthorizationController_LoginSucceeded;
    }

    private void OnDestroy()
    {
        GameContext.Game.AuthorizationController.LoginSucceeded -= AuthorizationController_LoginSucceeded;
    }

    public void Setup(EquipmentProduct equipmentProduct, SoldierSignature soldierSignature, EquipmentItem equipmentItem)
    {
        this.equipmentProduct = equipmentProduct;
        // Restores full opacity in case an earlier sold-out view dimmed the panel to
        // DISABLED_ITEM_ALPHA.
        equipmentPanel.alpha = 1.0f;

        SetCaption(ShopLocUtils.GetLocalizedName(equipmentProduct));
        equipmentItemOwnageView.Setup(equipmentProduct.EquipmentItem, equipmentProduct.OwnedCount, soldierSignature, equipmentItem);
        // The stack is built from the current ItemsLeft, so the number of stacked items matches
        // the count label below.
        itemsStackView.Setup(equipmentProduct.ItemsLeft, START_DEPTH);

        itemsLeftLabel.SetValue(equipmentProduct.ItemsLeft, COUNT_LABEL_TEXT_MASK);

        Refresh();
    }

    private void Refresh()
    {
        // A count of zero or below shows the sold-out view, and any positive count shows the
        // purchase buttons.
        if (equipmentProduct.ItemsLeft > 0)
        {
            ShowAcquiringView();
        }
        else
        {
            ShowSoldOutView();
        }

        // Repositions after toggling the roots, so the layout follows whichever of buttonsRoot or
        // soldOutRoot is active.
        layout.Reposition();
    }

    private void ShowAcquiringView()
    {
        ShowAcquiringButtons();

        buttonsRoot.SetActive(true);
        soldOutRoot.SetActive(false);
        // The item panel shows at full alpha here; the sold-out view dims it to DISABLED_ITEM_ALPHA.
        equipmentPanel.gameObject.SetActive(true);
    }

    private void ShowSoldOutView()
    {
        buttonsRoot.SetActive(false);
        soldOutRoot.SetActive(true);

        equipmentPanel.gameObject.SetActive(true);
        equipmentPanel.alpha = DISABLED_ITEM_ALPHA;
    }

    private void ShowAcquiringButtons()
    {
        // The "buy one" label always uses 1, while the "buy all" label uses the current ItemsLeft,
        // for example 5.
        buyOneLabel.text = Loc.GetFormatedTranslation("Shop", "BuyOneEquipmentItemLabel", 1.ToString());
        buyAllLabel.text = Loc.GetFormatedTranslation("Shop", "BuyAllEquipmentItemsLabel", equipmentProduct.ItemsLeft.ToString());

        buyOnePrice.Show(equipmentProduct.Price, true);
        buyAllPrice.Show(equipmentProduct.PriceForAll, true);
    }

    private void AuthorizationController_LoginSucceeded(LoginSucceededEventArgs e)
    {
        itemsStackView.Reset();
        Hide();
    }

    private void ItemsStackView_Completed()
    {
        // The owned count is updated when the stack view reports Completed, not at the moment of
        // purchase.
        equipmentItemOwnageView.UpdateCount(equipmentProduct.OwnedCount);
    }

    private void BuyAllButton_Click()
    {
        // Pops the stack before Acquire. Refresh and the label then read ItemsLeft as it stands
        // after the purchase.
        itemsStackView.PopAll();

        equipmentProduct.SetAcquiringType(EquipmentAcquiringType.All);
        equipmentProduct.Acquire();

        Refresh();

        itemsLeftLabel.SetValueAnimated(equipmentProduct.ItemsLeft, COUNT_LABEL_TEXT_MASK);
    }

    private void BuyOneButton_Click()
    {
        // Removes a single item from the stack, matching the One acquiring type set next.
        itemsStackView.Pop();

        equipmentProduct.SetAcquiringType(EquipmentAcquiringType.One);
        equipmentProduct.Acquire();

        Refresh();

        itemsLeftLabel.SetValueAnimated(equipmentProduct.ItemsLeft, COUNT_LABEL_TEXT_MASK);
    }
}
