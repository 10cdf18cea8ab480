/*
 * Shows a price next to a confirm button and raises PriceConsumeConfirmed when the player accepts
 * it. Show stores the price and enables the button. On a click, an enabled button confirms at once
 * if the player can cover the price. Otherwise it opens a cannot-cover dialog, which may confirm
 * later. A click on a disabled button raises PriceConsumeConfirmationDisabled instead.
 */
using System;
using UnityEngine;
using Dranera.Troopers.Common;

public sealed class UIPriceConsumeConfirmation : MonoBehaviour
{
    [Tooltip("Button handling the input.")]
    [SerializeField]
    private UIEventButton button;

    [Tooltip("View visualizing the price.")]
    [SerializeField]
    private PriceView priceView;

    private IPriceCollector PriceCollector
    {
        // The player is looked up on every access rather than cached.
        get { return GameContext.Game.Player; }
    }

    private Price price;

    public event Action PriceConsumeConfirmed;
    public event Action PriceConsumeConfirmationDisabled;

    private void Awake()
    {
        button.Click += Button_Click;
    }

    public void Show(Price price, bool showZeroPrice = true)
    {
        this.price = price;

        ShowPrice(price, showZeroPrice);
        button.gameObject.SetActive(true);
        SetState(UIEventButton.UIEventButtonState.Enabled);
    }

    public void Hide()
    {
        priceView.Hide();
        button.gameObject.SetActive(false);
    }

    public void SetState(UIEventButton.UIEventButtonState state)
    {
        button.SetState(state);
    }

    private void ShowPrice(Price price, bool showZeroPrice)
    {
        // A zero price is hidden only when showZeroPrice is false.
        if (price.IsZero && !showZeroPrice)
        {
            priceView.Hide();
        }
        else
        {
            priceView.ShowPrice(price);
        }
    }

    private void Button_Click()
    {
        if (button.IsEnabled)
        {
            if (PriceCollector.CanCoverPrice(price))
            {
                OnPriceConsumeConfirmed();
            }
            else
            {
                // OnPriceConsumeConfirmed is handed to the dialog as its callback.
                PopupManager.ShowCannotCoverPriceDialog(price, OnPriceConsumeConfirmed);
            }
        }
        else
        {
            OnPriceConsumeConfirmationDisabled();
        }
    }

    private void OnPriceConsumeConfirmed()
    {
        var handler = PriceConsumeConfirmed;

        if (handler != null)
        {
            handler();
        }
    }

    private void OnPriceConsumeConfirmationDisabled()
    {
        var handler = PriceConsumeConfirmationDisabled;
        
        if (handler != null)
        {
            handler();
        }
    }
}
