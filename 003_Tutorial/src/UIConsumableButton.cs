/*
 * Displays a consumable item's icon, name, and either its quantity or its refill price, and turns
 * button clicks into a Clicked event that carries the item name. Initialize must run before any
 * click, because clicks query the refilling service it supplies. When a refill is needed, a click
 * first opens a gold price confirmation. After confirmation the refill is requested, and Clicked
 * is raised through the callback passed with that request.
 */
using Dranera.Troopers.Common;
using UnityEngine;

[RequireComponent(typeof(UIEventButton))]
public class UIConsumableButton : MonoBehaviour
{
    [SerializeField]
    private UILabel titleLabel;

    [SerializeField]
    private UISprite iconSprite;

    [SerializeField]
    private GameObject dynamicContentRoot;

    [SerializeField]
    private UILabel quantityLabel;

    [SerializeField]
    private PriceView priceView;

    public event System.Action<ConsumableItemName> Clicked;

    private ConsumableItemName consumableItemName;

    private UIEventButton button;
    private IConsumableRefilling consumableRefilling;

    public ConsumableItemName ConsumableName
    {
        get { return consumableItemName; }
    }

    private void Awake()
    {
        button = GetComponent<UIEventButton>();
        button.Click += Button_Click;
    }

    public void Initialize(ConsumableItemName consumableName, int count, int limit, IConsumableRefilling consumableRefilling)
    {
        this.consumableRefilling = consumableRefilling;

        consumableItemName = consumableName;
        
        var refillPriceGold = consumableRefilling.GetRefillPriceGold(ConsumableName);
        var isRefillNeeded = consumableRefilling.IsRefillNeeded(ConsumableName);

        SetStaticContent();
        SetDynamicContent(count, limit, refillPriceGold, isRefillNeeded);
    }

    /// <summary>
    /// Lets derived buttons hide or show the quantity and price area.
    /// </summary>
    protected void SetDynamicContentActive(bool isActive)
    {
        dynamicContentRoot.SetActive(isActive);
    }

    private void SetStaticContent()
    {
        var spriteName = ConsumableUtils.GetSpriteName(ConsumableName);
        iconSprite.TrySetSpritePicture(spriteName, true);
        titleLabel.text = ConsumableUtils.GetLocalizedName(ConsumableName);
    }

    private void SetDynamicContent(int count, int limit, int refillPriceGold, bool isRefillNeeded)
    {
        // Exactly one of the price view and the quantity label is active.
        priceView.gameObject.SetActive(isRefillNeeded);
        quantityLabel.gameObject.SetActive(!isRefillNeeded);

        if (isRefillNeeded)
        {
            priceView.ShowPrice(new Price(PriceType.Gold, refillPriceGold));
        }
        else
        {
            // A count of 3 and a limit of 5 show as "3/5".
            string quantityString = string.Format("{0}/{1}", count, limit);
            quantityLabel.text = quantityString;
        }
    }

    private void ShowConsumableBuyingConfirmDialog()
    {
        string title = Loc.GetTranslation("Shop", "BuyConsumableProductConfirmationTitle");
        string providedInfo = Loc.GetTranslation("Shop", "BuyConsumableProductConfirmationMessage");
        // The price is read again here, so the dialog shows the current refill price rather than
        // the one from Initialize.
        var price = new Price(PriceType.Gold, consumableRefilling.GetRefillPriceGold(ConsumableName));

        PopupManager.ShowPriceConfirmationDialog(title, providedInfo, price, OnBuyConsumableRefillConfirmed);
    }

    private void OnClicked()
    {
        var clickHandler = Clicked;
        if (clickHandler != null)
        {
            clickHandler(ConsumableName);
        }
    }

    private void Button_Click()
    {
        // Each click checks again whether a refill is needed, instead of reusing the result from
        // Initialize.
        var isRefillNeeded = consumableRefilling.IsRefillNeeded(ConsumableName);

        if (isRefillNeeded)
        {
            ShowConsumableBuyingConfirmDialog();
        }
        else
        {
            OnClicked();
        }
    }

    private void OnBuyConsumableRefillConfirmed()
    {
        // OnClicked is passed as the completion callback, so on this path Clicked fires only
        // through the refilling service.
        consumableRefilling.RefillConsumable(ConsumableName, OnClicked);
    }
}
