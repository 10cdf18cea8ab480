/*
 * Shows a price on one of two buttons, blue for Gold prices and green for every other type, and
 * forwards a click on either button as one Click event. SetPrice toggles the matching button and
 * price view, and Start subscribes both buttons.
 */
using System;

using Dranera.Troopers.Common;

using UnityEngine;

public sealed class PriceButton : MonoBehaviour
{
    [SerializeField]
    private UIEventButton blueButton;

    [SerializeField]
    private UIEventButton greenButton;

    [SerializeField]
    private PriceView blueButtonPriceView;

    [SerializeField]
    private PriceView greenButtonPriceView;

    public event Action Click;

    private void Start()
    {
        // Subscribed in Start, so clicks before Start are not forwarded; these handlers are not
        // removed here.
        greenButton.Click += GreenButton_Click;
        blueButton.Click += BlueButton_Click;
    }

    public void SetPrice(Price price)
    {
        // Every price type other than Gold, including any added later, gets the green button.
        var isBlue = price.Type == PriceType.Gold;

        blueButton.gameObject.SetActive(isBlue);
        greenButton.gameObject.SetActive(!isBlue);

        blueButtonPriceView.gameObject.SetActive(isBlue);
        greenButtonPriceView.gameObject.SetActive(!isBlue);

        if (isBlue)
        {
            blueButtonPriceView.ShowPrice(price);
        }
        else
        {
            greenButtonPriceView.ShowPrice(price);
        }
    }

    private void BlueButton_Click()
    {
        OnClick();
    }

    private void GreenButton_Click()
    {
        OnClick();
    }

    private void OnClick()
    {
        var handler = Click;
        if (handler != null)
            handler();
    }
}
