/// <summary>
/// Icon kinds for a benefit; Sprite is explicitly 1, so no member holds the default 0.
/// </summary>
public enum BenefitIconType
{
    Sprite = 1,
}
