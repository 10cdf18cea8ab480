/*
 * Shows a draft card for sale and turns button clicks into card amounts. Show sets the picture,
 * holders and recruit chances, then sorts the offered amounts and gives the i-th button the price
 * of the i-th smallest amount. A click raises OptionSelected with that amount, taken from the list
 * that Show last filled.
 */
using System;
using System.Collections.Generic;
using Dranera.Troopers.Common;
using UnityEngine;

/// <summary>
/// A draft card for sale: its picture and holder, the recruits it may bring, and one price button
/// per number of cards that can be bought at once.
/// </summary>
public sealed class PremiumSummonView : MonoBehaviour
{
    [Tooltip("Texture showing the draft card's picture.")]
    [SerializeField]
    private UITexture draftCardPicture;

    [SerializeField]
    private UISprite topHolder;

    [SerializeField]
    private UISprite bottomHolder;

    [Tooltip("View showing the recruits that the draft card may bring.")]
    [SerializeField]
    private SummonSoldierChanceInfoView chanceInfoView;

    [Tooltip("One button per purchase option, in the order of the options.")]
    [SerializeField]
    private PriceButton[] optionButtons = new PriceButton[0];

    [Tooltip("Labels showing the number of cards of each option, beside its button.")]
    [SerializeField]
    private UILabel[] optionAmountLabels = new UILabel[0];

    private readonly IResourceHelper resourceHelper = new ResourcesHelper();
    /// <summary>
    /// Amounts of the shown options in ascending order; index i belongs to optionButtons[i] and
    /// optionAmountLabels[i].
    /// </summary>
    private readonly List<int> optionAmounts = new List<int>();

    /// <summary>
    /// Raised with the number of cards of the option that the player chose.
    /// </summary>
    public event Action<int> OptionSelected;

    private void Awake()
    {
        for (int i = 0; i < optionButtons.Length; i++)
        {
            // Each pass needs its own copy, because the lambda would otherwise capture the single
            // loop variable and every button would report optionButtons.Length.
            var index = i;
            optionButtons[i].Click += () => OptionButton_Click(index);
        }
    }

    public void Show(DraftCardName draftCardName, IDictionary<int, Price> priceOptions)
    {
        AssertUtils.NotNull(priceOptions, "priceOptions");
        // More options than buttons cannot all be shown, so the call is refused; fewer options
        // leave the extra buttons hidden.
        AssertUtils.IsValidArg(priceOptions.Count <= optionButtons.Length, "priceOptions", "There are more price options than buttons.");

        draftCardPicture.mainTexture = resourceHelper.LoadTexture(draftCardName.GetCreativeSpritePath());
        topHolder.TrySetSpritePicture(draftCardName.GetTopHolderSpriteName(), false);
        bottomHolder.TrySetSpritePicture(draftCardName.GetBottomHolderSpriteName(), false);
        chanceInfoView.Setup(draftCardName.GetDraftCardPresentationInfo());

        optionAmounts.Clear();
        optionAmounts.AddRange(priceOptions.Keys);
        // Sorted so the buttons run from the smallest amount up: options {10, 1} put x1 on the
        // first button and x10 on the second.
        optionAmounts.Sort();
        for (int i = 0; i < optionButtons.Length; i++)
        {
            var isUsed = i < optionAmounts.Count;
            optionButtons[i].gameObject.SetActive(isUsed);
            // The label array may be shorter than the button array, and buttons past its end get
            // no label.
            if (i < optionAmountLabels.Length)
            {
                optionAmountLabels[i].gameObject.SetActive(isUsed);
            }

            if (isUsed)
            {
                optionButtons[i].SetPrice(priceOptions[optionAmounts[i]]);
                if (i < optionAmountLabels.Length)
                {
                    optionAmountLabels[i].text = string.Format("x{0}", optionAmounts[i]);
                }
            }
        }
    }

    private void OptionButton_Click(int index)
    {
        var handler = OptionSelected;
        // An index past the current options raises nothing.
        if (handler != null && index < optionAmounts.Count)
        {
            handler(optionAmounts[index]);
        }
    }
}
