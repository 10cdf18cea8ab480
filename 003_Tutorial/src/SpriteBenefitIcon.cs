/// <summary>
/// Benefit icon of the Sprite type, carrying the sprite name that BenefitIconView shows.
/// </summary>
public sealed class SpriteBenefitIcon : BenefitIcon {
    public SpriteBenefitIcon(string spriteName)
        : base(BenefitIconType.Sprite) {
        SpriteName = spriteName;
    }

    public string SpriteName { get; private set; }
}
