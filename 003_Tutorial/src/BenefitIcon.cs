/// <summary>
/// Base of benefit icon descriptions, holding only the icon type fixed at construction, which views
/// switch on before casting to a subtype.
/// </summary>
public abstract class BenefitIcon {
    protected BenefitIcon(BenefitIconType benefitIconType) {
        BenefitIconType = benefitIconType;
    }

    public BenefitIconType BenefitIconType { get; private set; }
}
