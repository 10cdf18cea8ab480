/*
 * Shows one price button and one label per option and reports which option's price was confirmed.
 * Awake wraps each button in a UIOptionEventButton that remembers its array index and turns the
 * button's confirmation into OptionClicked with that index; the group then re-raises it as its own
 * OptionClicked. SetOptionLabels and SetPrices show the first N labels or buttons for N entries
 * and hide the rest, so entry i matches reported index i.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

public class UIPriceOptionButtonsGroup : MonoBehaviour
{
    [SerializeField]
    private UIPriceConsumeConfirmation[] buttons;
    [SerializeField]
    private UILabel[] buttonLabels;
    [SerializeField] 
    private UILayout buttonsLayout;

    public event Action<int> OptionClicked;

    private void Awake()
    {
        for (var i = 0; i < buttons.Length; i++)
        {
            var button = buttons[i];
            // The wrapper is not stored; the delegate held by the button's event keeps it alive.
            new UIOptionEventButton(button, i).OptionClicked += OptionButton_OptionClicked;
        }
    }

    public void SetOptionLabels(IList<string> options)
    {
        AssertUtils.NotNull(options, "options");
        // More options than labels aborts with a logged error and changes nothing. Fewer options
        // leave the trailing labels hidden.
        if (buttonLabels.Length < options.Count)
        {
            Logger.LogError("The count of options in button group not equal to the count of buttons.", "ErrorMessages");
            return;
        }

        foreach (var label in buttonLabels)
        {
            label.gameObject.SetActive(false);
        }

        for (var i = 0; i < options.Count; i++)
        {
            buttonLabels[i].gameObject.SetActive(true);
            buttonLabels[i].text = options[i];
        }

        buttonsLayout.Reposition();
    }

    public void SetPrices(IList<Price> prices)
    {
        if (buttons.Length < prices.Count)
        {
            Logger.LogError("The count of price options in button group not equal to the count of buttons.", "ErrorMessages");
            return;
        }

        foreach (var button in buttons)
        {
            button.gameObject.SetActive(false);
        }

        for (var i = 0; i < prices.Count; i++)
        {
            buttons[i].gameObject.SetActive(true);
            buttons[i].Show(prices[i], true); 
        }

        buttonsLayout.Reposition();
    }

    private void OptionButton_OptionClicked(int option)
    {
        OnOptionClicked(option);
    }

    private void OnOptionClicked(int option)
    {
        // The handler is copied to a local, so a subscriber removed between the null check and the
        // call cannot cause a null invocation.
        var handler = OptionClicked;
        if (handler != null)
        {
            handler(option);
        }
    }

    private class UIOptionEventButton
    {
        public UIOptionEventButton(UIPriceConsumeConfirmation button, int optionNumber)
        {
            Button = button;
            OptionNumber = optionNumber;
            Button.PriceConsumeConfirmed += Button_Click;
        }

        public event Action<int> OptionClicked;

        private UIPriceConsumeConfirmation Button { get; set; }

        private int OptionNumber { get; set; }

        private void Button_Click()
        {
            OnOptionClicked();
        }

        private void OnOptionClicked()
        {
            var handler = OptionClicked;
            if (handler != null)
            {
                handler(OptionNumber);
            }
        }
    }
}
