/// <summary>
/// Easing curve kinds numbered from 1: Linear is 1 and each later member counts up, to Quatro at 6.
/// </summary>
public enum Easing
{
    Linear = 1,
    OutSine,
    InOutSine,
    Quadric,
    Cubic,
    Quatro,
}
