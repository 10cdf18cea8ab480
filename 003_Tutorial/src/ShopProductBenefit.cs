/*
 * Immutable description of one shop product benefit: name, description, icon and an optional
 * compensation. The longer constructor chains to the shorter one and then sets the compensation.
 * With the shorter one, both compensation properties stay at their defaults, and an amount of 0
 * counts as no compensation in the benefit view.
 */
using UnityEngine;

public class ShopProductBenefit {
    public ShopProductBenefit(string name, string description, BenefitIcon benefitIcon, ShopProductContents compensationContents, int compensationAmount)
        : this(name, description, benefitIcon) {
        CompensationContents = compensationContents;
        CompensationAmount = compensationAmount;
    }

    public ShopProductBenefit(string name, string description, BenefitIcon benefitIcon) {
        Name = name;
        Description = description;
        BenefitIcon = benefitIcon;
    }

    public string Name { get; private set; }
    public string Description { get; private set; }
    public BenefitIcon BenefitIcon { get; private set; }
    public ShopProductContents CompensationContents { get; private set; }
    public int CompensationAmount { get; private set; }
}
